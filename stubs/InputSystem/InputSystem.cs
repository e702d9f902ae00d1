// Stand-in for the Unity Input System's static InputSystem class (UnityEngine.InputSystem): the
// devices (a keyboard and a mouse) and onActionChange, which reports every action that starts,
// performs or cancels. A control that changes (InputControl) is handed here and goes to every enabled
// action with a binding to it.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputActionChange
    {
        ActionEnabled,
        ActionDisabled,
        ActionMapEnabled,
        ActionMapDisabled,
        ActionStarted,
        ActionPerformed,
        ActionCanceled,
        BoundControlsAboutToChange,
        BoundControlsChanged,
    }

    public static class InputSystem
    {
        private static readonly List<InputDevice> s_Devices = new List<InputDevice>();
        private static readonly List<InputAction> s_EnabledActions = new List<InputAction>();
        private static bool s_Setup;

        /// <summary>
        /// Raised when an action (or map) changes: the object is the InputAction (or InputActionMap).
        /// Called before the action's own started/performed/canceled callbacks.
        /// </summary>
        public static event Action<object, InputActionChange> onActionChange;

        public static IReadOnlyList<InputDevice> devices
        {
            get
            {
                EnsureDevices();
                return s_Devices;
            }
        }

        internal static void EnsureDevices()
        {
            if (s_Setup)
            {
                return;
            }
            s_Setup = true;
            Keyboard keyboard = new Keyboard();
            keyboard.m_DeviceId = 1;
            Mouse mouse = new Mouse();
            mouse.m_DeviceId = 2;
            s_Devices.Add(keyboard);
            s_Devices.Add(mouse);
            Keyboard.MakeCurrent(keyboard);
            Mouse.MakeCurrent(mouse);
            EngineLoop.Resetting += OnEngineReset;
        }

        /// <summary>After EngineLoop.Reset: fresh devices at rest, no action enabled.</summary>
        private static void OnEngineReset()
        {
            EngineLoop.Resetting -= OnEngineReset;
            s_Devices.Clear();
            foreach (InputAction action in s_EnabledActions.ToArray())
            {
                action.m_Enabled = false;
                action.ResetState();
            }
            s_EnabledActions.Clear();
            s_Setup = false;
            InputActionAsset.ForgetStandInDefault();
        }

        internal static void NotifyChange(object obj, InputActionChange change)
        {
            Action<object, InputActionChange> handlers = onActionChange;
            if (handlers == null)
            {
                return;
            }
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try
                {
                    ((Action<object, InputActionChange>)d)(obj, change);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void AddEnabled(InputAction action)
        {
            if (!s_EnabledActions.Contains(action))
            {
                s_EnabledActions.Add(action);
            }
        }

        internal static void RemoveEnabled(InputAction action)
        {
            s_EnabledActions.Remove(action);
        }

        /// <summary>A control's value changed: every enabled action bound to it re-reads its controls.</summary>
        internal static void ControlChanged(InputControl control)
        {
            foreach (InputAction action in s_EnabledActions.ToArray())
            {
                if (action.m_Enabled && action.IsBoundTo(control))
                {
                    action.OnBoundControlChanged(control);
                }
            }
        }

        /// <summary>Every control of the devices that a binding path ("&lt;Keyboard&gt;/escape") names.</summary>
        internal static List<InputControl> FindControls(string bindingPath)
        {
            List<InputControl> found = new List<InputControl>();
            if (string.IsNullOrEmpty(bindingPath))
            {
                return found;
            }
            EnsureDevices();
            string path = bindingPath.Trim();
            string layout = "*";
            string rest = path;
            if (path.StartsWith("<"))
            {
                int close = path.IndexOf('>');
                if (close < 0)
                {
                    return found;
                }
                layout = path.Substring(1, close - 1);
                rest = path.Substring(close + 1);
            }
            else if (path.StartsWith("*/"))
            {
                rest = path.Substring(1);
            }
            foreach (InputDevice device in s_Devices)
            {
                if (!device.MatchesLayout(layout))
                {
                    continue;
                }
                InputControl c = device.TryGetChildControl(rest);
                if (c != null)
                {
                    found.Add(c);
                }
            }
            return found;
        }

        /// <summary>Stand-in: the enabled actions, in the order they were enabled.</summary>
        public static IReadOnlyList<InputAction> enabledActions
        {
            get { return s_EnabledActions.ToArray(); }
        }
    }
}
