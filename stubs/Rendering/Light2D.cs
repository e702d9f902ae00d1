// Stand-in for the Universal Render Pipeline's 2D light (UnityEngine.Rendering.Universal.Light2D):
// a value holder for its colour, intensity and the sorting layers it applies to; nothing is lit.
using UnityEngine;

namespace UnityEngine.Rendering.Universal
{
    /// <summary>A 2D light: colour, intensity and sorting layers only.</summary>
    public class Light2D : MonoBehaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public float intensity { get; set; } = 1f;

        [SerializeField]
        private int[] m_ApplyToSortingLayers = new int[1];
    }
}
