// Stand-in for the Unity engine (UnityEngine.Animator): a value holder that keeps its parameters,
// its speed and the state last asked to play; no curves run. The state it plays on becoming active
// may carry its clip's events (stateEvents, from a prefab view): each is sent to the object's
// scripts when the state's time, run at the animator's speed, reaches it, as Unity does.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Keeps the parameters and the state it was told to play.</summary>
    public class Animator : Behaviour
    {
        // A list, not a set: Instantiate copies lists, so a copy keeps its own values.
        private List<string> triggers = new List<string>();

        public float speed { get; set; } = 1f;

        /// <summary>Stand-in only: the events of the clip it plays when it becomes active.</summary>
        public List<AnimationEvent> stateEvents = new List<AnimationEvent>();

        private static readonly List<Animator> s_Animators = new List<Animator>();
        private bool playing;
        private float stateTime;
        private int nextEvent;

        public Animator()
        {
            if (s_Animators.Count == 0)
            {
                EngineLoop.BeforeUpdate += Tick;
                EngineLoop.Resetting += () => s_Animators.Clear();
            }
            s_Animators.Add(this);
        }

        private static void Tick()
        {
            s_Animators.RemoveAll(a => a.m_Destroyed);
            foreach (Animator animator in s_Animators.ToArray())
            {
                animator.Advance();
            }
        }

        private void Advance()
        {
            if (stateEvents.Count == 0 || !isActiveAndEnabled)
            {
                playing = false;
                return;
            }
            if (!playing)
            {
                playing = true;
                stateTime = 0f;
                nextEvent = 0;
            }
            stateTime += Time.deltaTime * speed;
            while (nextEvent < stateEvents.Count && stateEvents[nextEvent].time <= stateTime && isActiveAndEnabled)
            {
                string functionName = stateEvents[nextEvent++].functionName;
                foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
                {
                    MethodInfo method = script.GetType().GetMethod(functionName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
                    if (method != null)
                    {
                        method.Invoke(script, null);
                    }
                }
            }
        }

        /// <summary>Stand-in only: the state named in the last Play call.</summary>
        public string lastPlayedState { get; private set; }

        /// <summary>Sets a trigger; it stays set (no state machine consumes it here).</summary>
        public void SetTrigger(string name)
        {
            if (!triggers.Contains(name))
            {
                triggers.Add(name);
            }
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            lastPlayedState = stateName;
        }
    }

    /// <summary>A clip's call of a script's method at a time of the clip.</summary>
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }
}
