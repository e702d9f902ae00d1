// Stand-in for the Unity engine (UnityEngine.Object): the base of every engine object; a destroyed
// object compares equal to null and converts to false, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61,
    }

    public class Object
    {
        private static int s_NextInstanceID;

        private readonly int m_InstanceID;
        private string m_Name = "";

        /// <summary>Set once the object is destroyed: from then on it equals null.</summary>
        internal bool m_Destroyed;

        /// <summary>Set when Destroy was asked and the object waits for the end of the frame.</summary>
        internal bool m_DestroyPending;

        /// <summary>Set while OnDisable/OnDestroy run for a destruction in progress.</summary>
        internal bool m_Destroying;

        internal bool m_DontDestroyOnLoad;

        public Object()
        {
            m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextInstanceID);
        }

        public string name
        {
            get => GetObjectName();
            set => SetObjectName(value);
        }

        public HideFlags hideFlags { get; set; }

        internal virtual string GetObjectName() => m_Name;

        internal virtual void SetObjectName(string value)
        {
            m_Name = value ?? "";
        }

        public override int GetHashCode() => m_InstanceID;

        public override bool Equals(object other)
        {
            if (other is Object o)
            {
                return this == o;
            }
            if (other == null)
            {
                return m_Destroyed;
            }
            return false;
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        private static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o.m_Destroyed;

        public static implicit operator bool(Object exists) => IsAlive(exists);

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null);
            bool yNull = ReferenceEquals(y, null);
            if (xNull && yNull)
            {
                return true;
            }
            if (yNull)
            {
                return !IsAlive(x);
            }
            if (xNull)
            {
                return !IsAlive(y);
            }
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            return false;
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        // ---- Destroy -------------------------------------------------------------------------

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);

        /// <summary>
        /// The allowDestroyingAssets flag is ignored in this stub, so an asset is destroyed like
        /// any other object, unlike Unity, which refuses to destroy an asset unless the flag is
        /// true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (!IsAlive(target))
            {
                return;
            }
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                // This stub marks the root of the object's hierarchy even when the target is a
                // child, unlike Unity, which only applies DontDestroyOnLoad to root GameObjects
                // (or components on them) and warns for a child.
                Transform root = go.transform.root;
                root.gameObject.m_DontDestroyOnLoad = true;
            }
            target.m_DontDestroyOnLoad = true;
        }

        // ---- Instantiate ---------------------------------------------------------------------

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, false, default, default);

        public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false, false, default, default);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

        // ---- Find ----------------------------------------------------------------------------

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T), false);

        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            foreach (Object o in EngineLoop.FindSceneObjects(type, includeInactive))
            {
                return o;
            }
            return null;
        }
    }
}
