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
        private Material[] materialList;

        // True once materialList holds this renderer's own materials (copies made on a read of
        // `material`, or materials assigned through it).
        private bool ownMaterials;

        public Renderer()
        {
            Material defaultMaterial = new Material();
            defaultMaterial.name = DefaultMaterialName;
            materialList = new[] { defaultMaterial };
        }

        /// <summary>The name of the material a new renderer starts with.</summary>
        protected virtual string DefaultMaterialName
        {
            get { return "Default-Material"; }
        }

        public bool enabled { get; set; } = true;

        public string sortingLayerName { get; set; } = "Default";

        public int sortingOrder { get; set; }

        /// <summary>The first material as assigned (shared with every renderer that uses it).</summary>
        public Material sharedMaterial
        {
            get { return materialList.Length > 0 ? materialList[0] : null; }
            set
            {
                materialList = new[] { value };
                ownMaterials = false;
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
                if (!ownMaterials)
                {
                    Material[] copies = new Material[materialList.Length];
                    for (int i = 0; i < copies.Length; i++)
                    {
                        Material source = materialList[i];
                        if (source != null)
                        {
                            copies[i] = new Material(source);
                            copies[i].name = source.name + " (Instance)";
                        }
                    }
                    materialList = copies;
                    ownMaterials = true;
                }
                return (Material[])materialList.Clone();
            }
            set
            {
                // An assigned material is used as it is (not copied again), as Unity does.
                materialList = value == null ? new Material[0] : (Material[])value.Clone();
                ownMaterials = true;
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

        public Gradient colorGradient { get; set; } = new Gradient();

        public bool useWorldSpace { get; set; } = true;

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
    }
}
