// Stand-in for the Unity engine: finds script messages (Awake, Update, ...) by name on a MonoBehaviour's
// type and its base types, any visibility, cached per type, and calls them; an exception thrown
// inside is logged with Debug.LogException and does not stop the caller, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal enum Message
    {
        Awake,
        OnEnable,
        Start,
        FixedUpdate,
        Update,
        LateUpdate,
        OnDisable,
        OnDestroy,
        OnApplicationQuit,
        OnApplicationFocus,
        OnApplicationPause,
        OnTransformParentChanged,
        OnTransformChildrenChanged,
        Count,
    }

    internal static class ScriptMessages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, MethodInfo[]> s_Cache = new Dictionary<Type, MethodInfo[]>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_ByName = new Dictionary<(Type, string), MethodInfo>();

        private static MethodInfo[] GetMethods(Type type)
        {
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue(type, out MethodInfo[] methods))
                {
                    return methods;
                }
                methods = new MethodInfo[(int)Message.Count];
                for (int i = 0; i < (int)Message.Count; i++)
                {
                    string name = ((Message)i).ToString();
                    bool takesBool = (Message)i == Message.OnApplicationFocus || (Message)i == Message.OnApplicationPause;
                    methods[i] = FindMethod(type, name, takesBool ? new[] { typeof(bool) } : Type.EmptyTypes);
                }
                s_Cache[type] = methods;
                return methods;
            }
        }

        /// <summary>The most derived method of that name and parameters, up to (not into) the engine's own classes.</summary>
        internal static MethodInfo FindMethod(Type type, string name, Type[] parameters)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, Flags, null, parameters, null);
                if (m != null && !m.IsGenericMethodDefinition)
                {
                    return m;
                }
            }
            return null;
        }

        /// <summary>Calls the message if the script has it. Exceptions are logged, not thrown.</summary>
        internal static void Call(MonoBehaviour mb, Message message, object argument = null)
        {
            MethodInfo m = GetMethods(mb.GetType())[(int)message];
            if (m == null)
            {
                return;
            }
            object result = Invoke(mb, m, m.GetParameters().Length == 0 ? null : new[] { argument });
            // An IEnumerator Awake is also started as a coroutine here, while Unity does not run
            // Awake as one.
            if (result is IEnumerator routine && (message == Message.Start || message == Message.OnEnable || message == Message.Awake))
            {
                // Unity runs an IEnumerator Start (or OnEnable) as a coroutine.
                if (mb.gameObject.activeInHierarchy)
                {
                    EngineLoop.StartCoroutine(mb, routine, null);
                }
            }
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target as Object);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target as Object);
            }
            return null;
        }

        private static MethodInfo FindByName(Type type, string name, bool withArgument)
        {
            lock (s_ByName)
            {
                if (s_ByName.TryGetValue((type, name + (withArgument ? "/1" : "/0")), out MethodInfo m))
                {
                    return m;
                }
                m = null;
                for (Type t = type; t != null && t != typeof(object) && m == null; t = t.BaseType)
                {
                    foreach (MethodInfo candidate in t.GetMethods(Flags))
                    {
                        if (candidate.Name != name || candidate.IsGenericMethodDefinition)
                        {
                            continue;
                        }
                        int count = candidate.GetParameters().Length;
                        if (count == 0 || (withArgument && count == 1))
                        {
                            m = candidate;
                            if (count == (withArgument ? 1 : 0))
                            {
                                break;
                            }
                        }
                    }
                }
                s_ByName[(type, name + (withArgument ? "/1" : "/0"))] = m;
                return m;
            }
        }

        /// <summary>Invoke / SendMessage: a method by name (no parameters, or one when a value is sent).</summary>
        internal static bool CallByName(MonoBehaviour mb, string methodName, object value)
        {
            MethodInfo m = FindByName(mb.GetType(), methodName, value != null);
            if (m == null)
            {
                return false;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            Invoke(mb, m, args);
            return true;
        }

        internal static bool HasMethod(MonoBehaviour mb, string methodName) => FindByName(mb.GetType(), methodName, true) != null;
    }
}
