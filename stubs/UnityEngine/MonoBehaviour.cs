// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): the base of scripts. Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable, OnDestroy... are found by name (any visibility) and called by
// EngineLoop in Unity's order; coroutines and Invoke run from the same loop.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_OnEnableCalled;

        // ---- Coroutines ----------------------------------------------------------------------

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            return EngineLoop.StartCoroutine(this, routine, null);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine != null)
            {
                EngineLoop.StopCoroutines(this, c => c.m_Root == routine);
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                EngineLoop.StopCoroutines(this, c => c == routine);
            }
        }

        // ---- Invoke --------------------------------------------------------------------------

        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time, -1f);
        }
    }
}
