// Stand-in for the Unity engine (UnityEngine.Animator): a value holder that keeps its parameters,
// its speed and the state last asked to play; no animation runs.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keeps the parameters and the state it was told to play.</summary>
    public class Animator : Behaviour
    {
        // Lists, not dictionaries: Instantiate copies lists, so a copy keeps its own values.
        private List<NamedValue> parameters = new List<NamedValue>();
        private List<string> triggers = new List<string>();

        public float speed { get; set; } = 1f;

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

        /// <summary>Stand-in only: whether the trigger was set.</summary>
        public bool IsTriggerSet(string name)
        {
            return triggers.Contains(name);
        }

        public void SetBool(string name, bool value)
        {
            NamedValues.Set(parameters, name, value);
        }

        public bool GetBool(string name)
        {
            return NamedValues.Get(parameters, name, false);
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            lastPlayedState = stateName;
        }
    }
}
