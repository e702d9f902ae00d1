// Stand-in for Unity's Canvas and CanvasGroup (UnityEngine, UI module) and CanvasScaler
// (UnityEngine.UI): the canvas's sorting and render mode and the group's alpha, interactable and
// blocksRaycasts are held as values. A CanvasGroup with interactable false makes the Selectables
// under it not interactable; with blocksRaycasts false, the pointer cannot reach what is under it
// (see PointerSimulator).
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2,
    }

    public sealed class Canvas : Behaviour
    {
        private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        private string m_SortingLayerName = "Default";

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; }
        }

        public Camera worldCamera { get; set; }

        public int sortingOrder { get; set; }

        public string sortingLayerName
        {
            get { return m_SortingLayerName; }
            set { m_SortingLayerName = string.IsNullOrEmpty(value) ? "Default" : value; }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable { get; set; } = true;

        public bool blocksRaycasts { get; set; } = true;

        /// <summary>When set, the groups above this one do not count.</summary>
        public bool ignoreParentGroups { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : EventSystems.UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
            ConstantPhysicalSize,
        }

        [SerializeField]
        private ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;

        [SerializeField]
        private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

        [SerializeField]
        private float m_MatchWidthOrHeight;

        public ScaleMode uiScaleMode
        {
            get { return m_UiScaleMode; }
            set { m_UiScaleMode = value; }
        }

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }

        public float matchWidthOrHeight
        {
            get { return m_MatchWidthOrHeight; }
            set { m_MatchWidthOrHeight = value; }
        }
    }
}
