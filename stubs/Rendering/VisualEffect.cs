// Stand-in for the Visual Effect Graph (UnityEngine.VFX.VisualEffect): a value holder for the
// exposed properties set on it and its play rate; no particles are simulated.
using System.Collections.Generic;

namespace UnityEngine.VFX
{
    /// <summary>Keeps the exposed properties set on it; a property never set reads as zero/false.</summary>
    public class VisualEffect : Behaviour
    {
        // A list, not a dictionary: Instantiate copies lists, so a copy keeps its own values.
        private List<NamedValue> properties = new List<NamedValue>();

        public float playRate { get; set; } = 1f;

        public void SetBool(string name, bool value)
        {
            NamedValues.Set(properties, name, value);
        }

        public bool GetBool(string name)
        {
            return Get(name, false);
        }

        public void SetInt(string name, int value)
        {
            NamedValues.Set(properties, name, value);
        }

        public void SetFloat(string name, float value)
        {
            NamedValues.Set(properties, name, value);
        }

        public void SetVector2(string name, Vector2 value)
        {
            NamedValues.Set(properties, name, value);
        }

        public Vector2 GetVector2(string name)
        {
            return Get(name, new Vector2(0f, 0f));
        }

        public void SetVector3(string name, Vector3 value)
        {
            NamedValues.Set(properties, name, value);
        }

        public Vector3 GetVector3(string name)
        {
            return Get(name, new Vector3(0f, 0f, 0f));
        }

        public void SetVector4(string name, Vector4 value)
        {
            NamedValues.Set(properties, name, value);
        }

        public Vector4 GetVector4(string name)
        {
            return Get(name, new Vector4(0f, 0f, 0f, 0f));
        }

        private T Get<T>(string name, T fallback)
        {
            return NamedValues.Get(properties, name, fallback);
        }
    }
}
