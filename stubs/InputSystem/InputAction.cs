// Stand-in for the Unity Input System's InputAction (UnityEngine.InputSystem): a named action with
// bindings to control paths ("<Keyboard>/escape"). While enabled, a change of a bound control runs
// the action's phases as Unity does: a Button action starts and performs when pressed and cancels
// when released; a Value action starts, performs on each change and cancels back at rest; a
// PassThrough action performs on every change. Each phase goes first to InputSystem.onActionChange,
// then to the action's started/performed/canceled callbacks.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button,
        PassThrough,
    }

    public enum InputActionPhase
    {
        Disabled,
        Waiting,
        Started,
        Performed,
        Canceled,
    }

    [Serializable]
    public struct InputBinding
    {
        public string name;
        public string path;
        public string overridePath;
        public string interactions;
        public string processors;
        public string groups;
        public string action;
        public bool isComposite;
        public bool isPartOfComposite;
        internal Guid m_Id;

        public InputBinding(string path, string action = null, string groups = null, string processors = null, string interactions = null, string name = null)
        {
            this.path = path;
            this.action = action;
            this.groups = groups;
            this.processors = processors;
            this.interactions = interactions;
            this.name = name;
            overridePath = null;
            isComposite = false;
            isPartOfComposite = false;
            m_Id = Guid.Empty;
        }

        public Guid id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        /// <summary>The path in force: the override if there is one.</summary>
        public string effectivePath
        {
            get { return overridePath ?? path; }
        }

        public override string ToString()
        {
            return (action != null ? action + ":" : "") + effectivePath;
        }
    }

    [Serializable]
    public sealed class InputAction
    {
        /// <summary>What an action callback receives.</summary>
        public struct CallbackContext
        {
            internal InputAction m_Action;
            internal InputControl m_Control;
            internal InputActionPhase m_Phase;
            internal object m_Value;
            internal double m_Time;
            internal double m_StartTime;

            public InputAction action
            {
                get { return m_Action; }
            }

            public InputControl control
            {
                get { return m_Control; }
            }

            public TValue ReadValue<TValue>() where TValue : struct
            {
                return ConvertValue<TValue>(m_Value);
            }

            public override string ToString()
            {
                return "{ action=" + m_Action + " phase=" + m_Phase + " time=" + m_Time + " control=" + m_Control + " value=" + m_Value + " }";
            }
        }

        [SerializeField]
        internal string m_Name;

        [SerializeField]
        internal InputActionType m_Type;

        [SerializeField]
        internal string m_ExpectedControlType;

        internal Guid m_Id = Guid.NewGuid();

        internal readonly List<InputBinding> m_Bindings = new List<InputBinding>();

        internal InputActionMap m_ActionMap;

        internal bool m_Enabled;

        private InputActionPhase m_Phase = InputActionPhase.Waiting;
        private InputControl m_ActiveControl;
        private object m_Value;
        private bool m_Pressed;
        private double m_StartTime;
        private int m_PerformedFrame = -1;
        private int m_PressedFrame = -1;
        private int m_ReleasedFrame = -1;

        public event Action<CallbackContext> started;

        public event Action<CallbackContext> performed;

        public event Action<CallbackContext> canceled;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null, string interactions = null, string processors = null, string expectedControlType = null)
        {
            m_Name = name;
            m_Type = type;
            m_ExpectedControlType = expectedControlType;
            if (binding != null)
            {
                AddBinding(binding, interactions, processors);
            }
        }

        public string name
        {
            get { return m_Name; }
        }

        public Guid id
        {
            get { return m_Id; }
        }

        public IReadOnlyList<InputBinding> bindings
        {
            // Returns a fresh copied array typed as IReadOnlyList, so changing it leaves the
            // action's bindings untouched; Unity's property is a ReadOnlyArray<InputBinding>.
            get { return m_Bindings.ToArray(); }
        }

        public bool enabled
        {
            get { return m_Enabled; }
        }

        /// <summary>The control that drove the action's last start or perform (null while waiting).</summary>
        public InputControl activeControl
        {
            get { return m_ActiveControl; }
        }

        /// <summary>The controls the bindings resolve to on the devices.</summary>
        public IReadOnlyList<InputControl> controls
        {
            get
            {
                List<InputControl> all = new List<InputControl>();
                foreach (InputBinding b in m_Bindings)
                {
                    if (b.isComposite)
                    {
                        continue;
                    }
                    foreach (InputControl c in InputSystem.FindControls(b.effectivePath))
                    {
                        if (!all.Contains(c))
                        {
                            all.Add(c);
                        }
                    }
                }
                return all;
            }
        }

        public void Enable()
        {
            if (m_Enabled)
            {
                return;
            }
            m_Enabled = true;
            m_Phase = InputActionPhase.Waiting;
            InputSystem.AddEnabled(this);
            InputSystem.NotifyChange(this, InputActionChange.ActionEnabled);
        }

        public void Disable()
        {
            if (!m_Enabled)
            {
                return;
            }
            if (m_Phase == InputActionPhase.Started || m_Phase == InputActionPhase.Performed)
            {
                m_Pressed = false;
                Trigger(InputActionPhase.Canceled, m_ActiveControl, null);
            }
            m_Enabled = false;
            ResetState();
            InputSystem.RemoveEnabled(this);
            InputSystem.NotifyChange(this, InputActionChange.ActionDisabled);
        }

        internal void ResetState()
        {
            m_Phase = InputActionPhase.Waiting;
            m_ActiveControl = null;
            m_Value = null;
            m_Pressed = false;
        }

        public TValue ReadValue<TValue>() where TValue : struct
        {
            return ConvertValue<TValue>(m_Value);
        }

        public bool WasPerformedThisFrame()
        {
            return m_PerformedFrame == Time.frameCount;
        }

        /// <summary>Adds a binding to a control path (Unity has this as an extension method).</summary>
        public void AddBinding(string path, string interactions = null, string processors = null, string groups = null)
        {
            InputBinding b = new InputBinding(path, m_Name, groups, processors, interactions);
            m_Bindings.Add(b);
        }

        /// <summary>Adds a 2D vector composite from four part paths (up, down, left, right).</summary>
        internal void AddVector2Composite(string up, string down, string left, string right)
        {
            InputBinding composite = new InputBinding("2DVector", m_Name, null, null, null, "2DVector");
            composite.isComposite = true;
            m_Bindings.Add(composite);
            AddPart("up", up);
            AddPart("down", down);
            AddPart("left", left);
            AddPart("right", right);
        }

        private void AddPart(string partName, string path)
        {
            InputBinding part = new InputBinding(path, m_Name, null, null, null, partName);
            part.isPartOfComposite = true;
            m_Bindings.Add(part);
        }

        internal void SetBinding(int index, InputBinding binding)
        {
            m_Bindings[index] = binding;
        }

        internal bool IsBoundTo(InputControl control)
        {
            foreach (InputBinding b in m_Bindings)
            {
                if (b.isComposite)
                {
                    continue;
                }
                if (InputSystem.FindControls(b.effectivePath).Contains(control))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>A bound control changed: read the bindings again and move through the phases.</summary>
        internal void OnBoundControlChanged(InputControl changed)
        {
            float bestMagnitude = 0f;
            object bestValue = null;
            InputControl bestControl = null;
            // The value of the binding the changed control belongs to (a composite gives its vector).
            object changedValue = changed.ReadValueAsObject();
            for (int i = 0; i < m_Bindings.Count; i++)
            {
                InputBinding b = m_Bindings[i];
                if (b.isPartOfComposite)
                {
                    continue;
                }
                if (b.isComposite)
                {
                    Vector2 v = Vector2.zero;
                    InputControl driver = null;
                    bool holdsChanged = false;
                    for (int j = i + 1; j < m_Bindings.Count && m_Bindings[j].isPartOfComposite; j++)
                    {
                        foreach (InputControl c in InputSystem.FindControls(m_Bindings[j].effectivePath))
                        {
                            holdsChanged |= c == changed;
                            if (c.EvaluateMagnitude() < ButtonControl.pressPoint)
                            {
                                continue;
                            }
                            switch (m_Bindings[j].name)
                            {
                                case "up":
                                    v.y += 1f;
                                    break;
                                case "down":
                                    v.y -= 1f;
                                    break;
                                case "left":
                                    v.x -= 1f;
                                    break;
                                case "right":
                                    v.x += 1f;
                                    break;
                            }
                            if (driver == null || c == changed)
                            {
                                driver = c;
                            }
                        }
                    }
                    if (holdsChanged)
                    {
                        changedValue = v;
                    }
                    // Opposite parts cancel, but two perpendicular parts add up. For example, up
                    // plus right gives (1, 1), with magnitude about 1.41. Unity's 2D vector
                    // composite normalizes that diagonal in its default mode.
                    Consider(v.magnitude, v, driver ?? changed, changed, ref bestMagnitude, ref bestValue, ref bestControl);
                    continue;
                }
                foreach (InputControl c in InputSystem.FindControls(b.effectivePath))
                {
                    Consider(c.EvaluateMagnitude(), c.ReadValueAsObject(), c, changed, ref bestMagnitude, ref bestValue, ref bestControl);
                }
            }

            switch (m_Type)
            {
                case InputActionType.Button:
                {
                    // Press and release both use pressPoint here. Unity releases a Button action
                    // only once the value drops below pressPoint times
                    // InputSettings.buttonReleaseThreshold.
                    bool pressed = bestMagnitude >= ButtonControl.pressPoint;
                    if (pressed && !m_Pressed)
                    {
                        m_Pressed = true;
                        m_PressedFrame = Time.frameCount;
                        m_StartTime = Time.realtimeSinceStartupAsDouble;
                        Trigger(InputActionPhase.Started, bestControl, bestValue);
                        Trigger(InputActionPhase.Performed, bestControl, bestValue);
                    }
                    else if (!pressed && m_Pressed)
                    {
                        m_Pressed = false;
                        m_ReleasedFrame = Time.frameCount;
                        Trigger(InputActionPhase.Canceled, changed, bestValue);
                        m_Phase = InputActionPhase.Waiting;
                        m_ActiveControl = null;
                    }
                    break;
                }
                case InputActionType.Value:
                {
                    if (bestMagnitude > 0f)
                    {
                        if (m_Phase == InputActionPhase.Waiting)
                        {
                            m_Pressed = true;
                            m_PressedFrame = Time.frameCount;
                            m_StartTime = Time.realtimeSinceStartupAsDouble;
                            Trigger(InputActionPhase.Started, bestControl, bestValue);
                        }
                        Trigger(InputActionPhase.Performed, bestControl, bestValue);
                    }
                    else if (m_Phase != InputActionPhase.Waiting)
                    {
                        m_Pressed = false;
                        m_ReleasedFrame = Time.frameCount;
                        Trigger(InputActionPhase.Canceled, changed, bestValue);
                        m_Phase = InputActionPhase.Waiting;
                        m_ActiveControl = null;
                    }
                    break;
                }
                default:
                {
                    // Pass-through: every change performs, with the value of the control that changed.
                    bool pressed = Magnitude(changedValue) >= ButtonControl.pressPoint;
                    if (pressed && !m_Pressed)
                    {
                        m_PressedFrame = Time.frameCount;
                    }
                    else if (!pressed && m_Pressed)
                    {
                        m_ReleasedFrame = Time.frameCount;
                    }
                    m_Pressed = pressed;
                    m_StartTime = Time.realtimeSinceStartupAsDouble;
                    Trigger(InputActionPhase.Performed, changed, changedValue);
                    break;
                }
            }
        }

        private static void Consider(float magnitude, object value, InputControl control, InputControl changed,
            ref float bestMagnitude, ref object bestValue, ref InputControl bestControl)
        {
            if (bestControl == null || magnitude > bestMagnitude || (magnitude == bestMagnitude && control == changed))
            {
                bestMagnitude = magnitude;
                bestValue = value;
                bestControl = control;
            }
        }

        private void Trigger(InputActionPhase phase, InputControl control, object value)
        {
            m_Phase = phase;
            m_ActiveControl = control;
            m_Value = value;
            InputActionChange change;
            Action<CallbackContext> callbacks;
            switch (phase)
            {
                case InputActionPhase.Started:
                    change = InputActionChange.ActionStarted;
                    callbacks = started;
                    break;
                case InputActionPhase.Performed:
                    m_PerformedFrame = Time.frameCount;
                    change = InputActionChange.ActionPerformed;
                    callbacks = performed;
                    break;
                default:
                    change = InputActionChange.ActionCanceled;
                    callbacks = canceled;
                    break;
            }
            InputSystem.NotifyChange(this, change);
            if (callbacks == null)
            {
                return;
            }
            CallbackContext context = new CallbackContext
            {
                m_Action = this,
                m_Control = control,
                m_Phase = phase,
                m_Value = value,
                m_Time = Time.realtimeSinceStartupAsDouble,
                m_StartTime = m_StartTime,
            };
            foreach (Delegate d in callbacks.GetInvocationList())
            {
                try
                {
                    ((Action<CallbackContext>)d)(context);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static float Magnitude(object value)
        {
            if (value is float f)
            {
                return Mathf.Abs(f);
            }
            if (value is Vector2 v)
            {
                return v.magnitude;
            }
            if (value is bool b)
            {
                return b ? 1f : 0f;
            }
            return 0f;
        }

        internal static TValue ConvertValue<TValue>(object value) where TValue : struct
        {
            if (value is TValue t)
            {
                return t;
            }
            if (value == null)
            {
                return default(TValue);
            }
            // When the stored value has another type, this converts it through Magnitude: a
            // Vector2 read as float gives its length, and as bool it tests against pressPoint. Any
            // other target type gives its default. Unity's ReadValue throws
            // InvalidOperationException on such a type mismatch instead.
            object converted = null;
            if (typeof(TValue) == typeof(float))
            {
                converted = Magnitude(value);
            }
            else if (typeof(TValue) == typeof(bool))
            {
                converted = Magnitude(value) >= ButtonControl.pressPoint;
            }
            else if (typeof(TValue) == typeof(int))
            {
                converted = (int)Magnitude(value);
            }
            else if (typeof(TValue) == typeof(double))
            {
                converted = (double)Magnitude(value);
            }
            return converted != null ? (TValue)converted : default(TValue);
        }

        public override string ToString()
        {
            string n = m_Name ?? "<Unnamed>";
            return m_ActionMap != null ? m_ActionMap.name + "/" + n : n;
        }
    }
}
