// Stand-in for Unity's UnityEngine.Events.UnityEvent family: the persistent calls a prefab gives it
// (a target object and a method name, kept by Instantiate), then the runtime listeners in the order
// they were added. Invoke works on a snapshot, so a listener may add or remove listeners
// while the event runs (the change takes effect on the next Invoke, as in Unity). An exception in a
// listener goes to the caller, as in Unity (the event system catches and logs it there).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    /// <summary>Common part of the UnityEvent classes: the listener list.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are not serialized in Unity, so a cloned object starts without them.
        [NonSerialized]
        private List<Delegate> m_Calls;

        private List<Delegate> listeners
        {
            get
            {
                if (m_Calls == null)
                {
                    m_Calls = new List<Delegate>();
                }
                return m_Calls;
            }
        }

        /// <summary>A call set up in the prefab: a method of the target (or of a component of a target GameObject).</summary>
        [Serializable]
        internal sealed class PersistentCall
        {
            public Object target;
            public string methodName;
            public string argument;
        }

        internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        internal void AddPersistentCall(Object target, string methodName, string argument)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        /// <summary>The prefab's calls with their targets mapped into a clone.</summary>
        internal void CopyPersistentCalls(UnityEventBase from, Func<Object, Object> map)
        {
            foreach (PersistentCall call in from.m_PersistentCalls)
            {
                AddPersistentCall(map(call.target), call.methodName, call.argument);
            }
        }

        protected void InvokePersistent(params object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (!call.target)
                {
                    continue;
                }
                object[] receivers = call.target is GameObject go ? go.GetComponents<Component>() : new object[] { call.target };
                foreach (object receiver in receivers)
                {
                    MethodInfo method = FindMethod(receiver.GetType(), call.methodName);
                    if (method == null)
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = method.GetParameters();
                    object[] values = new object[parameters.Length];
                    if (parameters.Length == 1)
                    {
                        values[0] = call.argument != null ? Convert.ChangeType(call.argument, parameters[0].ParameterType) : args.Length > 0 ? args[0] : null;
                    }
                    method.Invoke(receiver, values);
                    break;
                }
            }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        protected void AddDelegate(Delegate call)
        {
            if (call != null)
            {
                listeners.Add(call);
            }
        }

        protected void RemoveDelegate(Delegate call)
        {
            if (call == null)
            {
                return;
            }
            // Unity removes every registration of the same target and method.
            listeners.RemoveAll(d => d.Equals(call));
        }

        protected Delegate[] Snapshot()
        {
            return listeners.ToArray();
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveDelegate(call);
        }

        public void Invoke()
        {
            InvokePersistent();
            foreach (Delegate d in Snapshot())
            {
                UnityAction a = (UnityAction)d;
                a();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveDelegate(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (Delegate d in Snapshot())
            {
                UnityAction<T0> a = (UnityAction<T0>)d;
                a(arg0);
            }
        }
    }
}
