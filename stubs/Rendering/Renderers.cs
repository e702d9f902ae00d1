// Stand-in for the Unity engine (UnityEngine.Renderer, SpriteRenderer, LineRenderer): value holders
// that keep what is set on them; nothing is drawn. As in Unity, reading `material` gives this
// renderer its own copy of the shared material ("name (Instance)") the first time, while a material
// assigned through `material` is used as it is.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of the components that draw something.</summary>
    public class Renderer : Component
    {
        private Material[] sharedMaterialList;
        private Material[] instancedMaterials;

        public Renderer()
        {
            Material defaultMaterial = new Material();
            defaultMaterial.name = DefaultMaterialName;
            sharedMaterialList = new[] { defaultMaterial };
        }

        /// <summary>The name of the material a new renderer starts with.</summary>
        protected virtual string DefaultMaterialName
        {
            get { return "Default-Material"; }
        }

        public bool enabled { get; set; } = true;

        public bool isVisible
        {
            get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        public string sortingLayerName { get; set; } = "Default";

        public int sortingLayerID { get; set; }

        public int sortingOrder { get; set; }

        /// <summary>The first shared material (shared with every renderer that uses it).</summary>
        public Material sharedMaterial
        {
            get { return sharedMaterialList.Length > 0 ? sharedMaterialList[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])sharedMaterialList.Clone(); }
            set
            {
                sharedMaterialList = value == null ? new Material[0] : (Material[])value.Clone();
                instancedMaterials = null;
            }
        }

        /// <summary>This renderer's own copy of the first material (made on first read).</summary>
        public Material material
        {
            get
            {
                Material[] list = materials;
                return list.Length > 0 ? list[0] : null;
            }
            set { materials = new[] { value }; }
        }

        /// <summary>This renderer's own copies of its materials (made on first read).</summary>
        public Material[] materials
        {
            get
            {
                if (instancedMaterials == null)
                {
                    Material[] copies = new Material[sharedMaterialList.Length];
                    for (int i = 0; i < copies.Length; i++)
                    {
                        Material source = sharedMaterialList[i];
                        if (source != null)
                        {
                            copies[i] = new Material(source);
                            copies[i].name = source.name + " (Instance)";
                        }
                    }
                    sharedMaterialList = copies;
                    instancedMaterials = copies;
                }
                return (Material[])instancedMaterials.Clone();
            }
            set
            {
                // An assigned material is used as it is (not copied again), as Unity does.
                sharedMaterials = value;
                instancedMaterials = sharedMaterialList;
            }
        }
    }

    /// <summary>Draws a sprite.</summary>
    public class SpriteRenderer : Renderer
    {
        protected override string DefaultMaterialName
        {
            get { return "Sprites-Default"; }
        }

        public Sprite sprite { get; set; }

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public bool flipX { get; set; }

        public bool flipY { get; set; }

        public Vector2 size { get; set; }
    }

    /// <summary>Draws a line through points; keeps the points, widths and colours.</summary>
    public class LineRenderer : Renderer
    {
        private readonly List<Vector3> positions = new List<Vector3>();

        public int positionCount
        {
            get { return positions.Count; }
            set
            {
                int count = Math.Max(0, value);
                while (positions.Count > count)
                {
                    positions.RemoveAt(positions.Count - 1);
                }
                while (positions.Count < count)
                {
                    positions.Add(new Vector3(0f, 0f, 0f));
                }
            }
        }

        public float startWidth { get; set; } = 1f;

        public float endWidth { get; set; } = 1f;

        public Color startColor { get; set; } = new Color(1f, 1f, 1f, 1f);

        public Color endColor { get; set; } = new Color(1f, 1f, 1f, 1f);

        public Gradient colorGradient { get; set; } = new Gradient();

        public bool useWorldSpace { get; set; } = true;

        public bool loop { get; set; }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        /// <summary>Sets the first points from the array (as many as positionCount holds).</summary>
        public void SetPositions(Vector3[] newPositions)
        {
            int count = Math.Min(newPositions.Length, positions.Count);
            for (int i = 0; i < count; i++)
            {
                positions[i] = newPositions[i];
            }
        }

        public int GetPositions(Vector3[] result)
        {
            int count = Math.Min(result.Length, positions.Count);
            for (int i = 0; i < count; i++)
            {
                result[i] = positions[i];
            }
            return count;
        }
    }
}
