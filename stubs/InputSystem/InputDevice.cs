// Stand-in for the Unity Input System's devices (UnityEngine.InputSystem): a keyboard and a mouse
// exist; Gamepad.current and Touchscreen.current are null, as on a desktop without a gamepad. The
// stand-in-only Press/Release/Scroll/Move methods drive them; HostInput and PointerSimulator use them.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public class InputDevice : InputControl
    {
        private readonly Dictionary<string, InputControl> m_ByPath = new Dictionary<string, InputControl>(StringComparer.OrdinalIgnoreCase);

        internal int m_DeviceId;

        public IReadOnlyList<InputControl> allControls
        {
            get
            {
                List<InputControl> all = new List<InputControl>();
                Collect(this, all);
                return all;
            }
        }

        private static void Collect(InputControl control, List<InputControl> into)
        {
            foreach (InputControl c in control.m_Children)
            {
                into.Add(c);
                Collect(c, into);
            }
        }

        protected InputDevice(string layoutName)
        {
            m_Name = layoutName;
            m_DisplayName = layoutName;
        }

        public override object ReadValueAsObject()
        {
            return null;
        }

        public override float EvaluateMagnitude()
        {
            return 0f;
        }

        /// <summary>Call after the controls are added: sets their device and indexes their paths.</summary>
        internal void FinishSetup()
        {
            SetDevice(this);
            m_ByPath.Clear();
            foreach (InputControl c in allControls)
            {
                m_ByPath[c.RelativePath] = c;
            }
        }

        /// <summary>The control at a path under the device ("escape", "scroll/up"), or null.</summary>
        public InputControl TryGetChildControl(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            InputControl c;
            return m_ByPath.TryGetValue(path.Trim('/'), out c) ? c : null;
        }

        /// <summary>Whether a binding's device part ("Keyboard", "Pointer", "*") names this device.</summary>
        internal bool MatchesLayout(string layoutName)
        {
            if (layoutName == "*")
            {
                return true;
            }
            for (Type t = GetType(); t != null && t != typeof(InputControl); t = t.BaseType)
            {
                if (string.Equals(t.Name, layoutName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class Keyboard : InputDevice
    {
        // Unity's control names for the keys, each with the label a US layout shows.
        private static readonly string[,] s_Keys =
        {
            { "escape", "Esc" }, { "space", "Space" }, { "enter", "Enter" }, { "tab", "Tab" },
            { "backquote", "`" }, { "quote", "'" }, { "semicolon", ";" }, { "comma", "," }, { "period", "." },
            { "slash", "/" }, { "backslash", "\\" }, { "leftBracket", "[" }, { "rightBracket", "]" },
            { "minus", "-" }, { "equals", "=" }, { "backspace", "Backspace" }, { "delete", "Delete" },
            { "insert", "Insert" }, { "home", "Home" }, { "end", "End" }, { "pageUp", "Page Up" }, { "pageDown", "Page Down" },
            { "upArrow", "Up Arrow" }, { "downArrow", "Down Arrow" }, { "leftArrow", "Left Arrow" }, { "rightArrow", "Right Arrow" },
            { "leftShift", "Left Shift" }, { "rightShift", "Right Shift" }, { "leftCtrl", "Left Control" }, { "rightCtrl", "Right Control" },
            { "leftAlt", "Left Alt" }, { "rightAlt", "Right Alt" }, { "capsLock", "Caps Lock" }, { "numpadEnter", "Numpad Enter" },
            { "f1", "F1" }, { "f2", "F2" }, { "f3", "F3" }, { "f4", "F4" }, { "f5", "F5" }, { "f6", "F6" },
            { "f7", "F7" }, { "f8", "F8" }, { "f9", "F9" }, { "f10", "F10" }, { "f11", "F11" }, { "f12", "F12" },
        };

        // Other names a person may type for a key.
        private static readonly Dictionary<string, string> s_Aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "esc", "escape" }, { "return", "enter" }, { "up", "upArrow" }, { "down", "downArrow" },
            { "left", "leftArrow" }, { "right", "rightArrow" }, { "del", "delete" }, { "ctrl", "leftCtrl" },
            { "shift", "leftShift" }, { "alt", "leftAlt" }, { "pageup", "pageUp" }, { "pagedown", "pageDown" },
            { "pgup", "pageUp" }, { "pgdn", "pageDown" }, { "kpenter", "numpadEnter" }, { "keypadenter", "numpadEnter" },
        };

        private static Keyboard s_Current;

        private readonly Dictionary<string, KeyControl> m_Keys = new Dictionary<string, KeyControl>(StringComparer.OrdinalIgnoreCase);

        public static Keyboard current
        {
            get
            {
                InputSystem.EnsureDevices();
                return s_Current;
            }
        }

        internal Keyboard() : base("Keyboard")
        {
            for (int i = 0; i < s_Keys.GetLength(0); i++)
            {
                AddKey(s_Keys[i, 0], s_Keys[i, 1]);
            }
            for (char c = 'a'; c <= 'z'; c++)
            {
                AddKey(c.ToString(), char.ToUpperInvariant(c).ToString());
            }
            for (char c = '0'; c <= '9'; c++)
            {
                AddKey(c.ToString(), c.ToString());
                AddKey("numpad" + c, "Numpad " + c);
            }
            anyKey = AddChild(new ButtonControl(), "anyKey", "Any Key");
            FinishSetup();
        }

        internal static void MakeCurrent(Keyboard keyboard)
        {
            s_Current = keyboard;
        }

        private void AddKey(string name, string displayName)
        {
            KeyControl key = AddChild(new KeyControl(), name, displayName);
            m_Keys[name] = key;
        }

        public ButtonControl anyKey { get; }

        /// <summary>Raised for each character typed (the focused text field takes them).</summary>
        public event Action<char> onTextInput;

        /// <summary>Stand-in: types the characters as a keyboard's text input would, without key presses.</summary>
        public void TypeText(string characters)
        {
            if (string.IsNullOrEmpty(characters))
            {
                return;
            }
            foreach (char c in characters)
            {
                RaiseTextInput(c);
            }
        }

        private void RaiseTextInput(char c)
        {
            Action<char> handlers = onTextInput;
            if (handlers == null)
            {
                return;
            }
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try
                {
                    ((Action<char>)d)(c);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // The character a key types on a US layout (shifted, unshifted), or none.
        private static readonly Dictionary<string, string> s_Typed = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "space", "  " }, { "backquote", "`~" }, { "quote", "'\"" }, { "semicolon", ";:" }, { "comma", ",<" },
            { "period", ".>" }, { "slash", "/?" }, { "backslash", "\\|" }, { "leftBracket", "[{" }, { "rightBracket", "]}" },
            { "minus", "-_" }, { "equals", "=+" }, { "1", "1!" }, { "2", "2@" }, { "3", "3#" }, { "4", "4$" }, { "5", "5%" },
            { "6", "6^" }, { "7", "7&" }, { "8", "8*" }, { "9", "9(" }, { "0", "0)" },
        };

        private char TypedChar(KeyControl key)
        {
            bool shift = m_Keys["leftShift"].isPressed || m_Keys["rightShift"].isPressed;
            string n = key.name;
            if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z')
            {
                return shift ? char.ToUpperInvariant(n[0]) : n[0];
            }
            if (n.StartsWith("numpad") && n.Length == 7)
            {
                return n[6];
            }
            string pair;
            if (s_Typed.TryGetValue(n, out pair))
            {
                return shift ? pair[1] : pair[0];
            }
            return '\0';
        }

        public KeyControl escapeKey
        {
            get { return m_Keys["escape"]; }
        }

        public KeyControl enterKey
        {
            get { return m_Keys["enter"]; }
        }

        /// <summary>
        /// Stand-in: the key of a name as Unity names the controls ("escape", "enter", "a", "1",
        /// "upArrow") or as a person says it ("esc", "return", "up"), or its path ("&lt;Keyboard&gt;/escape");
        /// null if there is none.
        /// </summary>
        public KeyControl FindKey(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string n = name.Trim();
            const string prefix = "<Keyboard>/";
            if (n.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                n = n.Substring(prefix.Length);
            }
            string alias;
            if (s_Aliases.TryGetValue(n, out alias))
            {
                n = alias;
            }
            KeyControl key;
            return m_Keys.TryGetValue(n, out key) ? key : null;
        }

        /// <summary>
        /// Stand-in: puts the key down now. Every enabled action bound to it (e.g. "&lt;Keyboard&gt;/escape")
        /// starts and performs, and InputSystem.onActionChange reports it. False if there is no such key.
        /// </summary>
        public bool Press(string key)
        {
            KeyControl control = FindKey(key);
            if (control == null)
            {
                return false;
            }
            if (InputActionRebindingExtensions.RebindingOperation.s_Waiting != null)
            {
                InputActionRebindingExtensions.RebindingOperation.s_Waiting.Complete("<Keyboard>/" + control.name);
                return true;
            }
            bool wasUp = !control.isPressed;
            control.SetPressed(true);
            anyKey.SetPressed(true);
            char typed = TypedChar(control);
            if (wasUp && typed != '\0')
            {
                RaiseTextInput(typed);
            }
            return true;
        }

        /// <summary>Stand-in: lets the key up now (its Button actions cancel).</summary>
        public bool Release(string key)
        {
            KeyControl control = FindKey(key);
            if (control == null)
            {
                return false;
            }
            control.SetPressed(false);
            bool anyDown = false;
            foreach (KeyControl k in m_Keys.Values)
            {
                anyDown |= k.isPressed;
            }
            if (!anyDown)
            {
                anyKey.SetPressed(false);
            }
            return true;
        }
    }

    public class Pointer : InputDevice
    {
        public Vector2Control position { get; }

        public Vector2Control delta { get; }

        public ButtonControl press { get; }

        protected Pointer(string layoutName) : base(layoutName)
        {
            position = AddChild(new Vector2Control(), "position", "Position");
            delta = AddChild(new Vector2Control(), "delta", "Delta");
            press = AddChild(new ButtonControl(), "press", "Press");
        }

        /// <summary>The pointer last used: the mouse here.</summary>
        public static Pointer current
        {
            get { return Mouse.current; }
        }
    }

    public class Mouse : Pointer
    {
        private static Mouse s_Current;

        public ButtonControl leftButton { get; }

        public ButtonControl rightButton { get; }

        public ButtonControl middleButton { get; }

        public DeltaControl scroll { get; }

        public static new Mouse current
        {
            get
            {
                InputSystem.EnsureDevices();
                return s_Current;
            }
        }

        internal Mouse() : base("Mouse")
        {
            leftButton = AddChild(new ButtonControl(), "leftButton", "Left Button");
            rightButton = AddChild(new ButtonControl(), "rightButton", "Right Button");
            middleButton = AddChild(new ButtonControl(), "middleButton", "Middle Button");
            scroll = AddChild(new DeltaControl(), "scroll", "Scroll");
            FinishSetup();
        }

        internal static void MakeCurrent(Mouse mouse)
        {
            s_Current = mouse;
        }

        /// <summary>Stand-in: moves the pointer to a screen position (the "Point" actions perform).</summary>
        public void MoveTo(Vector2 screenPosition)
        {
            Vector2 old = position.ReadValue();
            delta.SetValue(screenPosition - old);
            position.SetValue(screenPosition);
        }

        /// <summary>Stand-in: puts a button down or up now (the bound actions run).</summary>
        public void SetButton(ButtonControl button, bool pressed)
        {
            button.SetPressed(pressed);
            bool any = leftButton.isPressed || rightButton.isPressed || middleButton.isPressed;
            press.SetPressed(any);
        }

        /// <summary>Stand-in: turns the wheel by one notch up (positive) or down (negative), back to rest at once.</summary>
        public void Scroll(float notches)
        {
            scroll.SetValue(new Vector2(0f, 120f * notches));
            scroll.SetValue(Vector2.zero);
        }
    }

    /// <summary>No gamepad is connected: current is null.</summary>
    public class Gamepad : InputDevice
    {
        protected Gamepad() : base("Gamepad")
        {
        }

        public static Gamepad current
        {
            get { return null; }
        }
    }

    /// <summary>No touchscreen exists: current is null.</summary>
    public class Touchscreen : Pointer
    {
        public TouchControl primaryTouch { get; }

        public TouchControl[] touches { get; }

        protected Touchscreen() : base("Touchscreen")
        {
            primaryTouch = AddChild(new TouchControl(), "primaryTouch", "Primary Touch");
            touches = new TouchControl[] { AddChild(new TouchControl(), "touch0", "Touch #0") };
            FinishSetup();
        }

        public static new Touchscreen current
        {
            get { return null; }
        }
    }
}
