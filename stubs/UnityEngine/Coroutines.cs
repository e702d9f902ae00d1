// Stand-in for the Unity engine (UnityEngine.Coroutine, YieldInstruction, WaitForSeconds,
// WaitForSecondsRealtime, WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation): what a
// coroutine can yield; EngineLoop runs them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Coroutine holds its owner, a stack of nested enumerators and its current wait; a
    /// CustomYieldInstruction waits while keepWaiting is true, and WaitForSecondsRealtime fixes its
    /// deadline on first check and clears it once passed, so the same instance can be yielded
    /// again.
    /// </summary>
    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine, as StartCoroutine returns it; yield it to wait for its end.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;

        // What it waits for now.
        internal CoroutineWait m_Wait;
        internal double m_WaitUntil;
        internal object m_WaitObject;
        internal int m_YieldFrame;

        internal Coroutine()
        {
        }
    }

    internal enum CoroutineWait
    {
        NextFrame,
        ScaledSeconds,
        RealSeconds,
        EndOfFrame,
        Custom,
        OtherCoroutine,
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float m_WaitUntilTime = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntilTime < 0f)
                {
                    m_WaitUntilTime = Time.realtimeSinceStartup + waitTime;
                }
                bool wait = Time.realtimeSinceStartup < m_WaitUntilTime;
                if (!wait)
                {
                    Reset();
                }
                return wait;
            }
        }

        public override void Reset()
        {
            m_WaitUntilTime = -1f;
        }
    }

    /// <summary>Scene loads and unloads finish at once here: done, progress 1.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; } = true;

        public float progress { get; internal set; } = 1f;
    }
}
