// Stand-in for Unity's UnityEngine.Events.UnityEvent family: a list of runtime listeners called in
// the order they were added. Invoke works on a snapshot, so a listener may add or remove listeners
// while the event runs (the change takes effect on the next Invoke, as in Unity). An exception in a
// listener goes to the caller, as in Unity (the event system catches and logs it there).
using System;
using System.Collections.Generic;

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

        /// <summary>Stand-in only: how many listeners are registered.</summary>
        public int ListenerCount
        {
            get { return listeners.Count; }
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
            foreach (Delegate d in Snapshot())
            {
                UnityAction<T0> a = (UnityAction<T0>)d;
                a(arg0);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction<T0, T1> call)
        {
            RemoveDelegate(call);
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate d in Snapshot())
            {
                UnityAction<T0, T1> a = (UnityAction<T0, T1>)d;
                a(arg0, arg1);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction<T0, T1, T2> call)
        {
            RemoveDelegate(call);
        }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (Delegate d in Snapshot())
            {
                UnityAction<T0, T1, T2> a = (UnityAction<T0, T1, T2>)d;
                a(arg0, arg1, arg2);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2, T3> call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction<T0, T1, T2, T3> call)
        {
            RemoveDelegate(call);
        }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3)
        {
            foreach (Delegate d in Snapshot())
            {
                UnityAction<T0, T1, T2, T3> a = (UnityAction<T0, T1, T2, T3>)d;
                a(arg0, arg1, arg2, arg3);
            }
        }
    }
}
