// Stand-in for the Unity Input System's controls (UnityEngine.InputSystem.InputControl and
// UnityEngine.InputSystem.Controls): the keys, buttons and axes of a device. A button remembers the
// frame it went down and up, for wasPressedThisFrame/wasReleasedThisFrame; a change of value is
// handed to the actions bound to the control (see InputSystem).
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public abstract class InputControl
    {
        internal string m_Name;
        internal string m_DisplayName;
        internal InputDevice m_Device;
        internal InputControl m_Parent;
        internal readonly List<InputControl> m_Children = new List<InputControl>();

        /// <summary>The control's name, e.g. "escape" or "leftButton".</summary>
        public string name
        {
            get { return m_Name; }
        }

        public string displayName
        {
            get { return m_DisplayName ?? m_Name; }
        }

        /// <summary>The control's path, e.g. "/Keyboard/escape".</summary>
        public string path
        {
            get
            {
                if (m_Parent == null)
                {
                    return "/" + m_Name;
                }
                return m_Parent.path + "/" + m_Name;
            }
        }

        public InputDevice device
        {
            get { return m_Device; }
        }

        public string layout
        {
            get { return GetType().Name.Replace("Control", ""); }
        }

        public abstract object ReadValueAsObject();

        /// <summary>How far the control is actuated: 0 at rest, 1 for a pressed button.</summary>
        public abstract float EvaluateMagnitude();

        /// <summary>The path under the device, e.g. "scroll/up" (lowercase, for binding lookups).</summary>
        internal string RelativePath
        {
            get
            {
                if (m_Parent == null || m_Parent is InputDevice)
                {
                    return m_Name;
                }
                return m_Parent.RelativePath + "/" + m_Name;
            }
        }

        internal T AddChild<T>(T child, string name, string displayName) where T : InputControl
        {
            child.m_Name = name;
            child.m_DisplayName = displayName;
            child.m_Parent = this;
            m_Children.Add(child);
            return child;
        }

        internal void SetDevice(InputDevice device)
        {
            m_Device = device;
            foreach (InputControl c in m_Children)
            {
                c.SetDevice(device);
            }
        }

        public override string ToString()
        {
            return layout + ":" + path;
        }
    }

    public abstract class InputControl<TValue> : InputControl where TValue : struct
    {
        public abstract TValue ReadValue();

        public override object ReadValueAsObject()
        {
            return ReadValue();
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class AxisControl : InputControl<float>
    {
        internal float m_Value;

        /// <summary>
        /// Unity's AxisControl applies its clamp, invert, normalize and scale parameters and any
        /// processors to the stored state before returning it; this stub returns the value exactly
        /// as it was set.
        /// </summary>
        public override float ReadValue()
        {
            return m_Value;
        }

        public override float EvaluateMagnitude()
        {
            return Mathf.Abs(m_Value);
        }
    }

    public class ButtonControl : AxisControl
    {
        /// <summary>
        /// Unity's ButtonControl has an instance pressPoint field that can be set per button and
        /// that falls back to the input settings' default press point; here every button uses a
        /// fixed 0.5.
        /// </summary>
        public const float pressPoint = 0.5f;

        internal int m_PressFrame = -1;
        internal int m_ReleaseFrame = -1;

        public bool isPressed
        {
            get { return m_Value >= pressPoint; }
        }

        public bool wasPressedThisFrame
        {
            get { return m_PressFrame == Time.frameCount; }
        }

        public bool wasReleasedThisFrame
        {
            get { return m_ReleaseFrame == Time.frameCount; }
        }

        /// <summary>Stand-in: puts the button down or up (this frame) and informs the bound actions.</summary>
        internal void SetPressed(bool pressed)
        {
            if (pressed == isPressed)
            {
                return;
            }
            m_Value = pressed ? 1f : 0f;
            if (pressed)
            {
                m_PressFrame = Time.frameCount;
            }
            else
            {
                m_ReleaseFrame = Time.frameCount;
            }
            InputSystem.ControlChanged(this);
        }
    }

    public class KeyControl : ButtonControl
    {
    }

    public class Vector2Control : InputControl<Vector2>
    {
        internal Vector2 m_Value;

        public override Vector2 ReadValue()
        {
            return m_Value;
        }

        public override float EvaluateMagnitude()
        {
            return m_Value.magnitude;
        }

        /// <summary>Stand-in: sets the value and informs the bound actions.</summary>
        internal virtual void SetValue(Vector2 value)
        {
            if (m_Value == value)
            {
                return;
            }
            m_Value = value;
            InputSystem.ControlChanged(this);
        }
    }

    /// <summary>A 2D delta (the mouse wheel) with its four half-axes as child controls.</summary>
    public class DeltaControl : Vector2Control
    {
        public AxisControl up { get; }
        public AxisControl down { get; }
        public AxisControl left { get; }
        public AxisControl right { get; }

        public DeltaControl()
        {
            up = AddChild(new AxisControl(), "up", "Up");
            down = AddChild(new AxisControl(), "down", "Down");
            left = AddChild(new AxisControl(), "left", "Left");
            right = AddChild(new AxisControl(), "right", "Right");
        }

        internal override void SetValue(Vector2 value)
        {
            if (m_Value == value)
            {
                return;
            }
            m_Value = value;
            up.m_Value = Mathf.Max(value.y, 0f);
            down.m_Value = Mathf.Max(-value.y, 0f);
            right.m_Value = Mathf.Max(value.x, 0f);
            left.m_Value = Mathf.Max(-value.x, 0f);
            InputSystem.ControlChanged(this);
            InputSystem.ControlChanged(up);
            InputSystem.ControlChanged(down);
            InputSystem.ControlChanged(left);
            InputSystem.ControlChanged(right);
        }
    }

    /// <summary>One touch of a touchscreen (never actuated here: no touchscreen exists).</summary>
    public class TouchControl : InputControl<LowLevel.TouchState>
    {
        public Vector2Control position { get; }
        public Vector2Control delta { get; }
        public ButtonControl press { get; }

        public TouchControl()
        {
            position = AddChild(new Vector2Control(), "position", "Position");
            delta = AddChild(new Vector2Control(), "delta", "Delta");
            press = AddChild(new ButtonControl(), "press", "Press");
        }

        /// <summary>
        /// Unity decides this from the touch phase (began, moved or stationary); this stub uses the
        /// press button instead.
        /// </summary>
        public bool isInProgress
        {
            get { return press.isPressed; }
        }

        public override LowLevel.TouchState ReadValue()
        {
            return new LowLevel.TouchState
            {
                position = position.ReadValue(),
                delta = delta.ReadValue(),
            };
        }

        public override float EvaluateMagnitude()
        {
            return press.EvaluateMagnitude();
        }
    }
}

namespace UnityEngine.InputSystem.LowLevel
{
    /// <summary>The state of one touch.</summary>
    public struct TouchState
    {
        /// <summary>
        /// Unity's TouchState holds more fields, such as the touch id, phase and pressure; this
        /// stub keeps only position and delta.
        /// </summary>
        public Vector2 position;
        public Vector2 delta;
    }
}
