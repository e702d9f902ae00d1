// Stand-in for the Unity engine: what Object.Instantiate does. Clones a GameObject hierarchy (or a
// component's GameObject, or a ScriptableObject): names get "(Clone)", fields are copied as Unity
// serializes them and references into the original hierarchy are pointed at the clone's objects;
// Awake/OnEnable run once the whole clone is built and parented.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        /// <summary>
        /// Past ten nested levels, CopyValue gives the clone the original's own object, shared by
        /// reference. Unity's serializer also stops at a depth of ten, but values below that depth
        /// are not carried over at all.
        /// </summary>
        private const int MaxDepth = 10;

        private static readonly Dictionary<Type, FieldInfo[]> s_FieldCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is ScriptableObject so)
            {
                return CloneScriptableObject(so);
            }
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                return CloneAsset(original);
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject cloneRoot = CloneTree(sourceRoot, map, true);
            cloneRoot.name = sourceRoot.name + "(Clone)";

            // Fields second, once every object of the clone exists, so references can be remapped.
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component sourceComponent && !(pair.Key is Transform))
                {
                    CopyFields(sourceComponent, pair.Value, map, 0);
                }
            }

            Transform t = cloneRoot.m_Transform;
            if (parent != null)
            {
                if (setPose)
                {
                    t.SetParent(parent, false);
                    t.position = position;
                    t.rotation = rotation;
                }
                else
                {
                    // Unity: the original's local values are kept under the new parent unless worldPositionStays.
                    Vector3 worldPos = sourceRoot.m_Transform.position;
                    Quaternion worldRot = sourceRoot.m_Transform.rotation;
                    Vector3 worldScale = sourceRoot.m_Transform.lossyScale;
                    t.SetParent(parent, false);
                    if (worldPositionStays)
                    {
                        t.position = worldPos;
                        t.rotation = worldRot;
                        Vector3 ps = parent.lossyScale;
                        t.localScale = new Vector3(ps.x == 0f ? 0f : worldScale.x / ps.x, ps.y == 0f ? 0f : worldScale.y / ps.y, ps.z == 0f ? 0f : worldScale.z / ps.z);
                    }
                }
            }
            else if (setPose)
            {
                t.localPosition = position;
                t.localRotation = rotation;
            }
            else if (sourceRoot.m_Transform.m_Parent != null)
            {
                // A child cloned without a parent lands at the scene root with its world pose.
                t.localPosition = sourceRoot.m_Transform.position;
                t.localRotation = sourceRoot.m_Transform.rotation;
                t.localScale = sourceRoot.m_Transform.lossyScale;
            }

            // Built: it joins the scene now; Awake/OnEnable run if it is active in the hierarchy.
            cloneRoot.m_IsPrefabAsset = false;
            EngineLoop.ActivateTree(cloneRoot);

            if (original is GameObject)
            {
                return cloneRoot;
            }
            return map.TryGetValue(original, out Object clonedComponent) ? clonedComponent : null;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, bool isRoot)
        {
            GameObject clone = new GameObject(source.name, isRoot);
            clone.m_ActiveSelf = source.m_ActiveSelf;
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.hideFlags = source.hideFlags;
            clone.isStatic = source.isStatic;
            clone.isPrefabPlaceholder = source.isPrefabPlaceholder;
            map[source] = clone;

            RectTransform st = source.m_Transform;
            RectTransform ct = clone.m_Transform;
            ct.m_LocalPosition = st.m_LocalPosition;
            ct.m_LocalRotation = st.m_LocalRotation;
            ct.m_LocalScale = st.m_LocalScale;
            ct.m_AnchorMin = st.m_AnchorMin;
            ct.m_AnchorMax = st.m_AnchorMax;
            ct.m_SizeDelta = st.m_SizeDelta;
            ct.m_Pivot = st.m_Pivot;
            map[st] = ct;

            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component cc = EngineLoop.CreateComponentInstance(c.GetType());
                cc.m_GameObject = clone;
                cc.hideFlags = c.hideFlags;
                if (c is Behaviour b)
                {
                    ((Behaviour)cc).m_Enabled = b.m_Enabled;
                }
                clone.m_Components.Add(cc);
                EngineLoop.RegisterComponent(cc);
                map[c] = cc;
            }

            foreach (Transform child in source.m_Transform.m_Children)
            {
                if (child.m_Destroyed)
                {
                    continue;
                }
                GameObject childClone = CloneTree(child.m_GameObject, map, false);
                childClone.m_Transform.m_Parent = ct;
                ct.m_Children.Add(childClone.m_Transform);
            }
            return clone;
        }

        private static Object CloneScriptableObject(ScriptableObject source)
        {
            ScriptableObject clone = (ScriptableObject)Activator.CreateInstance(source.GetType(), true);
            CopyFields(source, clone, null, 0);
            clone.name = source.name + "(Clone)";
            ScriptableObject.SendMessage(clone, "Awake");
            ScriptableObject.SendMessage(clone, "OnEnable");
            return clone;
        }

        private static Object CloneAsset(Object source)
        {
            Object clone;
            try
            {
                clone = (Object)Activator.CreateInstance(source.GetType(), true);
            }
            catch (MissingMethodException)
            {
                clone = (Object)RuntimeHelpers.GetUninitializedObject(source.GetType());
            }
            CopyFields(source, clone, null, 0);
            clone.name = source.name + "(Clone)";
            return clone;
        }

        /// <summary>
        /// The fields copied for a type: in the game's own types the ones Unity serializes (public or
        /// [SerializeField], not [NonSerialized], not static/readonly/const, of a serializable type);
        /// in the engine's stand-ins every instance field but the engine bookkeeping of Object,
        /// Component, Behaviour and MonoBehaviour.
        /// </summary>
        private static FieldInfo[] FieldsOf(Type type)
        {
            lock (s_FieldCache)
            {
                if (s_FieldCache.TryGetValue(type, out FieldInfo[] cached))
                {
                    return cached;
                }
                List<FieldInfo> fields = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                    && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                {
                    bool engineType = t.Assembly == s_EngineAssembly;
                    foreach (FieldInfo f in t.GetFields(Flags))
                    {
                        if (f.IsLiteral || f.IsStatic)
                        {
                            continue;
                        }
                        if (engineType || IsSerialized(f))
                        {
                            fields.Add(f);
                        }
                    }
                }
                cached = fields.ToArray();
                s_FieldCache[type] = cached;
                return cached;
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
            {
                return false;
            }
            return IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                // A jagged array such as int[][] passes this test, and List<List<int>> passes the
                // List test below. Unity does not serialize nested containers, so such fields are
                // copied here but left out by Unity's Instantiate.
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer)
            {
                return false;
            }
            if (t.Assembly == s_EngineAssembly)
            {
                // The stand-ins' own values (Vector3, Color, Gradient, UnityEvent...) are built-in
                // serializable types in Unity.
                return true;
            }
            if (t.IsGenericType && !t.IsValueType && t.GetGenericTypeDefinition() != typeof(List<>) && t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal))
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in FieldsOf(source.GetType()))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
            }
        }

        /// <summary>
        /// A field's value for the clone: engine objects remapped into the clone, lists and arrays
        /// copied (new containers), serializable plain objects deep-copied, UnityEvents made anew
        /// (runtime listeners are not copied, as in Unity); anything else (dictionaries...) shared.
        /// </summary>
        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                if (map != null && map.TryGetValue(o, out Object mapped))
                {
                    return mapped;
                }
                return o;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate || depth >= MaxDepth)
            {
                return value;
            }
            if (IsUnityEvent(type))
            {
                try
                {
                    UnityEngine.Events.UnityEventBase fresh = (UnityEngine.Events.UnityEventBase)Activator.CreateInstance(type, true);
                    fresh.CopyPersistentCalls((UnityEngine.Events.UnityEventBase)value, o => (Object)CopyValue(o, map, depth + 1));
                    return fresh;
                }
                catch (MissingMethodException)
                {
                    return value;
                }
            }
            if (value is Array array)
            {
                if (array.Rank != 1)
                {
                    return value;
                }
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(type, list.Count);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            bool engineType = type.Assembly == s_EngineAssembly;
            if (type.IsValueType)
            {
                if (!HasReferenceFields(type) || !(engineType || IsSerializableType(type)))
                {
                    return value;
                }
                object boxed = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, boxed, map, depth + 1);
                return boxed;
            }
            if (engineType || IsSerializableType(type))
            {
                object copy;
                try
                {
                    copy = Activator.CreateInstance(type, true);
                }
                catch (MissingMethodException)
                {
                    copy = RuntimeHelpers.GetUninitializedObject(type);
                }
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }

        private static bool IsUnityEvent(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t.Name == "UnityEventBase" && t.Namespace == "UnityEngine.Events")
                {
                    return true;
                }
            }
            return false;
        }

        private static bool HasReferenceFields(Type valueType)
        {
            foreach (FieldInfo f in valueType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
