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
        internal bool m_StartPending;
        internal bool m_OnEnableCalled;

        public bool useGUILayout { get; set; } = true;

        public static void print(object message) => Debug.Log(message);

        // ---- Coroutines ----------------------------------------------------------------------

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            return EngineLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = ScriptMessages.GetCoroutineByName(this, methodName, value);
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine, methodName);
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

        public void StopCoroutine(string methodName)
        {
            EngineLoop.StopCoroutines(this, c => c.m_MethodName == methodName);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(this, c => true);
        }

        // ---- Invoke --------------------------------------------------------------------------

        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 1E-05f && repeatRate != 0f)
            {
                throw new UnityException("Invoke repeat rate has to be larger than 0.00001F)");
            }
            EngineLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke() => EngineLoop.CancelInvokes(this, null);

        public void CancelInvoke(string methodName) => EngineLoop.CancelInvokes(this, methodName ?? "");

        public bool IsInvoking() => EngineLoop.IsInvoking(this, null);

        public bool IsInvoking(string methodName) => EngineLoop.IsInvoking(this, methodName ?? "");
    }
}
