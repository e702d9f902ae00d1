// Stand-in for the Unity Input System's action containers (UnityEngine.InputSystem): InputActionMap
// (a named set of actions), InputActionAsset (the maps of a .inputactions file, with the binding
// overrides a player saves as JSON) and InputActionReference (an asset pointing at one action).
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace UnityEngine.InputSystem
{
    [Serializable]
    public sealed class InputActionMap : IEnumerable<InputAction>
    {
        [SerializeField]
        internal string m_Name;

        internal Guid m_Id = Guid.NewGuid();

        internal InputActionAsset m_Asset;

        internal readonly List<InputAction> m_Actions = new List<InputAction>();

        public InputActionMap(string name = null)
        {
            m_Name = name;
        }

        public string name
        {
            get { return m_Name; }
        }

        public Guid id
        {
            get { return m_Id; }
        }

        /// <summary>True when every action of the map is enabled.</summary>
        public bool enabled
        {
            // Unity's InputActionMap.enabled is true as soon as any one of its actions is enabled;
            // this stub needs every action to be enabled, and it counts an empty map as disabled.
            get
            {
                if (m_Actions.Count == 0)
                {
                    return false;
                }
                foreach (InputAction a in m_Actions)
                {
                    if (!a.enabled)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            foreach (InputAction a in m_Actions)
            {
                if (string.Equals(a.name, actionNameOrId, StringComparison.OrdinalIgnoreCase) || a.id.ToString() == actionNameOrId)
                {
                    return a;
                }
            }
            if (throwIfNotFound)
            {
                throw new ArgumentException("No action '" + actionNameOrId + "' in map '" + m_Name + "'");
            }
            return null;
        }

        /// <summary>Adds an action (Unity has this as an extension method).</summary>
        public InputAction AddAction(string name, InputActionType type = InputActionType.Value, string binding = null, string interactions = null, string processors = null, string groups = null, string expectedControlLayout = null)
        {
            // Unity's AddAction throws on an empty name or on a name the map already holds; this
            // stub adds the action with no such check, so duplicates are kept and FindAction
            // returns the first one added.
            InputAction action = new InputAction(name, type, null, null, null, expectedControlLayout);
            action.m_ActionMap = this;
            if (binding != null)
            {
                action.AddBinding(binding, interactions, processors, groups);
            }
            m_Actions.Add(action);
            return action;
        }

        public void Enable()
        {
            bool was = enabled;
            foreach (InputAction a in m_Actions)
            {
                a.Enable();
            }
            if (!was)
            {
                InputSystem.NotifyChange(this, InputActionChange.ActionMapEnabled);
            }
        }

        public void Disable()
        {
            bool any = false;
            foreach (InputAction a in m_Actions)
            {
                any |= a.enabled;
                a.Disable();
            }
            if (any)
            {
                InputSystem.NotifyChange(this, InputActionChange.ActionMapDisabled);
            }
        }

        public IEnumerator<InputAction> GetEnumerator()
        {
            return ((IEnumerable<InputAction>)m_Actions.ToArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return m_Asset != null ? m_Asset.name + ":" + m_Name : m_Name;
        }
    }

    public class InputActionAsset : ScriptableObject, IEnumerable<InputAction>
    {
        private static InputActionAsset s_StandInDefault;

        internal readonly List<InputActionMap> m_ActionMaps = new List<InputActionMap>();

        public bool enabled
        {
            // This stub counts the asset as enabled only when it has maps and each of them is
            // enabled, whereas Unity's asset reports enabled as soon as any one map is.
            get
            {
                foreach (InputActionMap m in m_ActionMaps)
                {
                    if (!m.enabled)
                    {
                        return false;
                    }
                }
                return m_ActionMaps.Count > 0;
            }
        }

        /// <summary>The action named ("Cancel" or "Map/Action"); throws KeyNotFoundException if none.</summary>
        public InputAction this[string actionNameOrId]
        {
            get
            {
                InputAction action = FindAction(actionNameOrId);
                if (action == null)
                {
                    throw new KeyNotFoundException("Cannot find action '" + actionNameOrId + "' in '" + this + "'");
                }
                return action;
            }
        }

        /// <summary>
        /// The action of a name or id, or "map/action". A name with slashes is first looked up whole
        /// (action names may hold slashes), then split at its first slash into map and action.
        /// </summary>
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            if (actionNameOrId == null)
            {
                throw new ArgumentNullException(nameof(actionNameOrId));
            }
            foreach (InputActionMap m in m_ActionMaps)
            {
                InputAction a = m.FindAction(actionNameOrId);
                if (a != null)
                {
                    return a;
                }
            }
            int slash = actionNameOrId.IndexOf('/');
            if (slash > 0)
            {
                InputActionMap map = FindActionMap(actionNameOrId.Substring(0, slash));
                InputAction a = map?.FindAction(actionNameOrId.Substring(slash + 1));
                if (a != null)
                {
                    return a;
                }
            }
            if (throwIfNotFound)
            {
                throw new ArgumentException("No action '" + actionNameOrId + "' in '" + this + "'");
            }
            return null;
        }

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            foreach (InputActionMap m in m_ActionMaps)
            {
                if (string.Equals(m.name, nameOrId, StringComparison.OrdinalIgnoreCase) || m.id.ToString() == nameOrId)
                {
                    return m;
                }
            }
            if (throwIfNotFound)
            {
                throw new ArgumentException("No action map '" + nameOrId + "' in '" + this + "'");
            }
            return null;
        }

        /// <summary>Adds a map (Unity has this as an extension method).</summary>
        public InputActionMap AddActionMap(string name)
        {
            // Unity's AddActionMap throws on an empty name or on a name the asset already has;
            // here any name is added, duplicates too, and FindActionMap returns the first match.
            InputActionMap map = new InputActionMap(name);
            map.m_Asset = this;
            m_ActionMaps.Add(map);
            return map;
        }

        public void Enable()
        {
            foreach (InputActionMap m in m_ActionMaps)
            {
                m.Enable();
            }
        }

        public void Disable()
        {
            foreach (InputActionMap m in m_ActionMaps)
            {
                m.Disable();
            }
        }

        public IEnumerator<InputAction> GetEnumerator()
        {
            List<InputAction> all = new List<InputAction>();
            foreach (InputActionMap m in m_ActionMaps)
            {
                all.AddRange(m.m_Actions);
            }
            return all.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        // ---- Binding overrides (Unity has these as InputActionRebindingExtensions) -------------------

        /// <summary>Takes every binding override off.</summary>
        public void RemoveAllBindingOverrides()
        {
            foreach (InputAction a in this)
            {
                a.RemoveAllBindingOverrides();
            }
        }

        /// <summary>
        /// The overrides as Unity writes them:
        /// {"bindings":[{"action":"Map/Action","id":"guid","path":"&lt;Keyboard&gt;/q","interactions":"","processors":""}]}.
        /// </summary>
        public string SaveBindingOverridesAsJson()
        {
            JArray list = new JArray();
            foreach (InputAction a in this)
            {
                foreach (InputBinding b in a.m_Bindings)
                {
                    if (b.overridePath == null)
                    {
                        continue;
                    }
                    // Interactions and processors are always written empty, and the loader never
                    // reads them back, unlike Unity, which saves each binding's override
                    // interactions and processors with its path.
                    list.Add(new JObject
                    {
                        ["action"] = a.ToString(),
                        ["id"] = b.id.ToString(),
                        ["path"] = b.overridePath,
                        ["interactions"] = "",
                        ["processors"] = "",
                    });
                }
            }
            return new JObject { ["bindings"] = list }.ToString(Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Applies overrides saved by SaveBindingOverridesAsJson, each found by binding id (or, failing
        /// that, the first binding of the named action). removeExisting takes the old overrides off first.
        /// </summary>
        public void LoadBindingOverridesFromJson(string json, bool removeExisting = true)
        {
            if (removeExisting)
            {
                RemoveAllBindingOverrides();
            }
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            JObject root = JObject.Parse(json);
            JArray list = root["bindings"] as JArray;
            if (list == null)
            {
                return;
            }
            foreach (JToken entry in list)
            {
                string id = (string)entry["id"];
                string actionName = (string)entry["action"];
                string path = (string)entry["path"];
                if (!ApplyOverrideById(id, path) && !string.IsNullOrEmpty(actionName))
                {
                    InputAction action = FindAction(actionName);
                    if (action != null && action.m_Bindings.Count > 0)
                    {
                        action.ApplyBindingOverride(0, path);
                    }
                }
            }
        }

        private bool ApplyOverrideById(string id, string path)
        {
            Guid guid;
            if (string.IsNullOrEmpty(id) || !Guid.TryParse(id, out guid))
            {
                return false;
            }
            foreach (InputAction a in this)
            {
                for (int i = 0; i < a.m_Bindings.Count; i++)
                {
                    if (a.m_Bindings[i].id == guid)
                    {
                        a.ApplyBindingOverride(i, path);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Stand-in only: the game's actions with their default keys (see StandInActions), one shared
        /// asset, standing in for the .inputactions file the scene's PlayerInput and UI module use.
        /// </summary>
        public static InputActionAsset standInDefault
        {
            get
            {
                if (s_StandInDefault == null)
                {
                    s_StandInDefault = StandInActions.Create();
                }
                return s_StandInDefault;
            }
        }

        internal static void ForgetStandInDefault()
        {
            s_StandInDefault = null;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class InputActionReference : ScriptableObject
    {
        [SerializeField]
        internal InputActionAsset m_Asset;

        [SerializeField]
        internal string m_ActionId;

        private InputAction m_Action;

        /// <summary>
        /// The action referred to. Stand-in: a reference made as a placeholder for a missing asset
        /// (nothing set) gives an action of its name in the stand-in asset, or a new unbound action.
        /// </summary>
        public InputAction action
        {
            get
            {
                if (m_Action == null)
                {
                    if (m_Asset != null && !string.IsNullOrEmpty(m_ActionId))
                    {
                        m_Action = m_Asset.FindAction(m_ActionId);
                    }
                    if (m_Action == null && !string.IsNullOrEmpty(name))
                    {
                        m_Action = InputActionAsset.standInDefault.FindAction(name);
                    }
                    if (m_Action == null)
                    {
                        m_Action = new InputAction(name, InputActionType.Button);
                    }
                }
                return m_Action;
            }
        }

        public override string ToString()
        {
            return m_Action != null ? m_Action.ToString() : base.ToString();
        }
    }
}
