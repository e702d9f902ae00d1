// Stand-in for the Unity engine (UnityEngine.GameObject): holds components and a transform (always a
// RectTransform here), active state, name, tag and layer; placeholder prefabs make up what is asked.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a game object's components in a list whose first entry is its RectTransform, and
    /// registers the object and each added component with EngineLoop. Adding a MonoBehaviour to an
    /// object active in the hierarchy hands it to EngineLoop.AwakeAndEnable, and SetActive calls
    /// ActivateTree or DeactivateTree when that state changes. Component lookups walk the list and
    /// the transform's children or parents, skipping destroyed components and, unless told
    /// otherwise, inactive objects. On a placeholder a failed lookup for a concrete type adds the
    /// component, with its RequireComponent types first, and fills it through PrefabWiring. Find
    /// matches names and slash paths among live active objects, roots first.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal RectTransform m_Transform;
        internal bool m_ActiveSelf = true;

        /// <summary>
        /// A prefab asset (from Resources.Load): not in the scene, never updated, its Awake does not run
        /// until it is instantiated. Also set on a clone's root while the clone is being built.
        /// </summary>
        internal bool m_IsPrefabAsset;

        /// <summary>
        /// Stands in for missing art: GetComponent of a concrete component type adds it, and
        /// Transform.Find/GetChild add empty children. Clones and made-up children keep the flag.
        /// </summary>
        internal bool isPrefabPlaceholder;

        /// <summary>How many field-made children (PrefabWiring) lie between this object and its placeholder root.</summary>
        internal int wiringDepth;

        private string m_Tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool prefabAsset)
        {
            this.name = name;
            m_IsPrefabAsset = prefabAsset;
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            EngineLoop.RegisterGameObject(this);
        }

        public GameObject gameObject => this;

        public Transform transform => m_Transform;

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf || m_IsPrefabAsset)
                {
                    return false;
                }
                Transform parent = m_Transform.m_Parent;
                return parent == null || parent.m_GameObject.activeInHierarchy;
            }
        }

        /// <summary>In the scene: not a prefab asset nor under one (active or not).</summary>
        internal bool IsInScene
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (t.m_GameObject.m_IsPrefabAsset)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public string tag
        {
            get => m_Tag;
            // Any tag is stored here, and null or empty becomes "Untagged"; Unity throws a
            // UnityException for a tag not defined in the project's tag list.
            set => m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value;
        }

        /// <summary>
        /// Any int is stored here, while Unity only takes layers 0 to 31 and logs an error for
        /// others.
        /// </summary>
        public int layer { get; set; }

        public bool isStatic { get; set; }

        public bool CompareTag(string tag) => m_Tag == tag;

        public void SetActive(bool value)
        {
            // A destroyed object is ignored here without a word, where Unity throws a
            // MissingReferenceException for use of a destroyed object.
            if (m_Destroyed || m_ActiveSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            bool isActive = activeInHierarchy;
            if (!wasActive && isActive)
            {
                EngineLoop.ActivateTree(this);
            }
            else if (wasActive && !isActive)
            {
                EngineLoop.DeactivateTree(this);
            }
        }

        // ---- Components ----------------------------------------------------------------------

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType) => AddComponent(componentType, false);

        /// <summary>
        /// madeUp: the component is one a placeholder makes up for an ask (the missing prefab held
        /// it), so it gets the prefab's wiring; one the code adds itself gets none, as in Unity.
        /// </summary>
        private Component AddComponent(Type componentType, bool madeUp)
        {
            if (m_Destroyed)
            {
                throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            }
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType.IsInterface)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                // Every object has its (Rect)Transform already.
                return m_Transform;
            }
            AddRequiredComponents(componentType, madeUp);
            Component c = EngineLoop.CreateComponentInstance(componentType);
            c.m_GameObject = this;
            m_Components.Add(c);
            EngineLoop.RegisterComponent(c);
            if (isPrefabPlaceholder && madeUp)
            {
                PrefabWiring.Fill(c);
            }
            if (c is MonoBehaviour mb && activeInHierarchy)
            {
                EngineLoop.AwakeAndEnable(mb);
            }
            return c;
        }

        private void AddRequiredComponents(Type componentType, bool madeUp)
        {
            foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent rc = (RequireComponent)a;
                foreach (Type t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                {
                    if (t != null && !t.IsAbstract && !t.IsInterface && FindComponent(t) == null)
                    {
                        AddComponent(t, madeUp);
                    }
                }
            }
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>The component of the type, or on a placeholder (missing prefab) one added for the ask.</summary>
        internal Component FindOrMakeComponent(Type type)
        {
            Component c = FindComponent(type);
            // Unlike Unity, where a missing component gives a null result, a placeholder adds one
            // here; GetComponentInChildren does the same.
            if (c == null && isPrefabPlaceholder && !m_Destroyed && CanMakeUp(type))
            {
                c = AddComponent(type, true);
            }
            return c;
        }

        internal static bool CanMakeUp(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters
                && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && !typeof(Transform).IsAssignableFrom(type);
        }

        public T GetComponent<T>() => (T)(object)FindOrMakeComponent(typeof(T));

        public Component GetComponent(Type type) => FindOrMakeComponent(type);

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            GetComponents(result);
            return result.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && c is T t)
                {
                    results.Add(t);
                }
            }
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component found = FindInChildren(this, type, includeInactive);
            if (found == null && isPrefabPlaceholder && !m_Destroyed && CanMakeUp(type))
            {
                found = AddComponent(type, true);
            }
            return found;
        }

        private static Component FindInChildren(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.IsActiveForSearch())
            {
                return null;
            }
            Component c = go.FindComponent(type);
            if (c != null)
            {
                return c;
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                c = FindInChildren(child.m_GameObject, type, includeInactive);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>Searches without includeInactive skip inactive objects; prefab assets count as active.</summary>
        internal bool IsActiveForSearch()
        {
            if (m_Destroyed || !m_ActiveSelf)
            {
                return false;
            }
            Transform parent = m_Transform.m_Parent;
            return parent == null || parent.m_GameObject.IsActiveForSearch();
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            GetComponentsInChildren(includeInactive, result);
            return result.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            CollectInChildren(this, includeInactive, results);
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> results)
        {
            if (!includeInactive && !go.IsActiveForSearch())
            {
                return;
            }
            foreach (Component c in go.m_Components)
            {
                if (!c.m_Destroyed && c is T t)
                {
                    results.Add(t);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                CollectInChildren(child.m_GameObject, includeInactive, results);
            }
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            Transform t = m_Transform;
            while (t != null)
            {
                GameObject go = t.m_GameObject;
                if (includeInactive || go.IsActiveForSearch())
                {
                    Component c = go.FindComponent(type);
                    if (c != null)
                    {
                        return c;
                    }
                }
                t = t.m_Parent;
            }
            return null;
        }

        // ---- Static finders ------------------------------------------------------------------

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string path = name.TrimStart('/');
            string[] parts = path.Split('/');
            foreach (GameObject go in EngineLoop.LiveGameObjects())
            {
                if (go.m_Transform.m_Parent != null || !go.activeInHierarchy || go.name != parts[0])
                {
                    continue;
                }
                if (parts.Length == 1)
                {
                    return go;
                }
                Transform t = go.m_Transform.FindNoMakeUp(path.Substring(parts[0].Length + 1));
                if (t != null && t.m_GameObject.activeInHierarchy)
                {
                    return t.m_GameObject;
                }
            }
            if (parts.Length == 1 && !name.StartsWith("/", StringComparison.Ordinal))
            {
                foreach (GameObject go in EngineLoop.LiveGameObjects())
                {
                    if (go.activeInHierarchy && go.name == name)
                    {
                        return go;
                    }
                }
            }
            else if (parts.Length > 1 && !name.StartsWith("/", StringComparison.Ordinal))
            {
                // A relative path: match it under any object.
                foreach (GameObject go in EngineLoop.LiveGameObjects())
                {
                    if (go.activeInHierarchy && go.name == parts[0])
                    {
                        Transform t = go.m_Transform.FindNoMakeUp(path.Substring(parts[0].Length + 1));
                        if (t != null && t.m_GameObject.activeInHierarchy)
                        {
                            return t.m_GameObject;
                        }
                    }
                }
            }
            return null;
        }
    }

    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException()
        {
        }

        public MissingReferenceException(string message) : base(message)
        {
        }
    }
}
