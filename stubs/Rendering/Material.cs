// Stand-in for the Unity engine (UnityEngine.Material, Shader): materials keep the values set on
// them (floats, ints, colours, vectors, texture offsets, keywords) and copy them when cloned; nothing
// is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A shader, known by name only.</summary>
    public class Shader : Object
    {
        public Shader()
        {
        }

        /// <summary>Finds a shader by name; here any name gives a shader of that name.</summary>
        public static Shader Find(string name)
        {
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    /// <summary>A material: a shader and the property values set on it.</summary>
    public class Material : Object
    {
        // Lists, not dictionaries: Instantiate copies lists, so a copy keeps its own values.
        private List<NamedValue> values = new List<NamedValue>();
        private List<string> keywords = new List<string>();

        public Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>A copy of the source: same shader, name and values.</summary>
        public Material(Material source)
        {
            if (source == null)
            {
                return;
            }
            name = source.name;
            shader = source.shader;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader { get; set; }

        /// <summary>The main colour (_Color).</summary>
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        /// <summary>Replaces this material's values with those of the source.</summary>
        public void CopyPropertiesFromMaterial(Material source)
        {
            values = new List<NamedValue>(source.values);
            keywords = new List<string>(source.keywords);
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

        public void SetInt(string name, int value)
        {
            NamedValues.Set(values, "i:" + name, value);
        }

        public int GetInt(string name)
        {
            return NamedValues.Get(values, "i:" + name, 0);
        }

        public void SetColor(string name, Color value)
        {
            NamedValues.Set(values, "c:" + name, value);
        }

        /// <summary>The colour set last, or white for a colour never set.</summary>
        public Color GetColor(string name)
        {
            return NamedValues.Get(values, "c:" + name, new Color(1f, 1f, 1f, 1f));
        }

        public void SetVector(string name, Vector4 value)
        {
            NamedValues.Set(values, "v:" + name, value);
        }

        public Vector4 GetVector(string name)
        {
            return NamedValues.Get(values, "v:" + name, new Vector4(0f, 0f, 0f, 0f));
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            NamedValues.Set(values, "o:" + name, value);
        }

        public Vector2 GetTextureOffset(string name)
        {
            return NamedValues.Get(values, "o:" + name, new Vector2(0f, 0f));
        }

        public void EnableKeyword(string keyword)
        {
            if (!keywords.Contains(keyword))
            {
                keywords.Add(keyword);
            }
        }

        public void DisableKeyword(string keyword)
        {
            keywords.Remove(keyword);
        }

        public bool IsKeywordEnabled(string keyword)
        {
            return keywords.Contains(keyword);
        }
    }
}
