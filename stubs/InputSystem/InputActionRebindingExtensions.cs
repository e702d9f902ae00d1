// Stand-in for the Unity Input System's InputActionRebindingExtensions (UnityEngine.InputSystem):
// overriding a binding's path, showing a binding as text, and the interactive rebinding operation,
// which takes the next key pressed on the keyboard.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.InputSystem
{
    public static class InputActionRebindingExtensions
    {
        /// <summary>Waits for a key: the next key pressed becomes the override of the action's keyboard binding.</summary>
        public sealed class RebindingOperation : IDisposable
        {
            /// <summary>The started operation the keyboard's next press goes to.</summary>
            internal static RebindingOperation s_Waiting;

            private readonly InputAction m_Action;
            private Action<RebindingOperation> m_OnComplete;
            private Action<RebindingOperation> m_OnCancel;

            internal RebindingOperation(InputAction action)
            {
                m_Action = action;
            }

            public RebindingOperation OnComplete(Action<RebindingOperation> callback)
            {
                m_OnComplete = callback;
                return this;
            }

            public RebindingOperation OnCancel(Action<RebindingOperation> callback)
            {
                m_OnCancel = callback;
                return this;
            }

            public RebindingOperation Start()
            {
                // This stub keeps one static waiting slot that only keyboard presses reach, so a
                // second Start replaces the first operation without calling its cancel callback;
                // Unity's operation listens to the controls of every device on its own.
                s_Waiting = this;
                return this;
            }

            public void Cancel()
            {
                if (s_Waiting == this)
                {
                    s_Waiting = null;
                    m_OnCancel?.Invoke(this);
                }
            }

            public void Dispose()
            {
                if (s_Waiting == this)
                {
                    s_Waiting = null;
                }
            }

            internal void Complete(string controlPath)
            {
                s_Waiting = null;
                int index = 0;
                for (int i = 0; i < m_Action.m_Bindings.Count; i++)
                {
                    InputBinding b = m_Action.m_Bindings[i];
                    if (!b.isComposite && b.effectivePath != null && b.effectivePath.StartsWith("<Keyboard>"))
                    {
                        index = i;
                        break;
                    }
                }
                m_Action.ApplyBindingOverride(index, controlPath);
                m_OnComplete?.Invoke(this);
            }
        }

        public static RebindingOperation PerformInteractiveRebinding(this InputAction action)
        {
            return new RebindingOperation(action);
        }

        public static void ApplyBindingOverride(this InputAction action, int bindingIndex, string path)
        {
            InputBinding b = action.m_Bindings[bindingIndex];
            b.overridePath = path;
            action.SetBinding(bindingIndex, b);
        }

        public static void RemoveAllBindingOverrides(this InputAction action)
        {
            for (int i = 0; i < action.m_Bindings.Count; i++)
            {
                if (action.m_Bindings[i].overridePath != null)
                {
                    action.ApplyBindingOverride(i, (string)null);
                }
            }
        }

        /// <summary>The key or button of one binding as shown to a player ("Esc", "Left Button").</summary>
        public static string GetBindingDisplayString(this InputAction action, int bindingIndex)
        {
            InputBinding b = action.m_Bindings[bindingIndex];
            if (b.isComposite)
            {
                List<string> parts = new List<string>();
                for (int j = bindingIndex + 1; j < action.m_Bindings.Count && action.m_Bindings[j].isPartOfComposite; j++)
                {
                    parts.Add(DisplayOf(action.m_Bindings[j].effectivePath));
                }
                return string.Join("/", parts);
            }
            return DisplayOf(b.effectivePath);
        }

        /// <summary>Every binding of the action (of the group, if given) as shown to a player, joined by " | ".</summary>
        public static string GetBindingDisplayString(this InputAction action, string group = null)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < action.m_Bindings.Count; i++)
            {
                InputBinding b = action.m_Bindings[i];
                // Groups are compared here as one whole string; Unity splits a binding's
                // semicolon-separated groups and matches any of them, so a binding in
                // "Keyboard&Mouse;Gamepad" matches neither group in this stub.
                if (b.isPartOfComposite || (group != null && b.groups != group))
                {
                    continue;
                }
                string s = action.GetBindingDisplayString(i);
                if (string.IsNullOrEmpty(s))
                {
                    continue;
                }
                if (sb.Length > 0)
                {
                    sb.Append(" | ");
                }
                sb.Append(s);
            }
            return sb.ToString();
        }

        private static string DisplayOf(string path)
        {
            List<InputControl> controls = InputSystem.FindControls(path);
            if (controls.Count > 0)
            {
                return controls[0].displayName;
            }
            if (string.IsNullOrEmpty(path))
            {
                return "";
            }
            int slash = path.LastIndexOf('/');
            return slash >= 0 ? path.Substring(slash + 1) : path;
        }
    }
}
