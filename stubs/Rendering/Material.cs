// Stand-in for the Unity engine (UnityEngine.Material): materials keep the values set on them
// (floats, colours, texture offsets) and copy them when cloned; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A material: the property values set on it.</summary>
    public class Material : Object
    {
        // A list, not a dictionary: Instantiate copies lists, so a copy keeps its own values.
        private List<NamedValue> values = new List<NamedValue>();

        public Material()
        {
        }

        /// <summary>A copy of the source: same name and values.</summary>
        public Material(Material source)
        {
            if (source == null)
            {
                return;
            }
            name = source.name;
            values = new List<NamedValue>(source.values);
        }

        public void SetFloat(string name, float value)
        {
            NamedValues.Set(values, "f:" + name, value);
        }

        /// <summary>The value set last, or 0 for a property never set.</summary>
        public float GetFloat(string name)
        {
            return NamedValues.Get(values, "f:" + name, 0f);
        }

        public void SetColor(string name, Color value)
        {
            NamedValues.Set(values, "c:" + name, value);
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            NamedValues.Set(values, "o:" + name, value);
        }
    }
}
