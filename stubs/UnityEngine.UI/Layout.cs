// Stand-in for Unity UI's auto layout components (UnityEngine.UI): LayoutGroup and its horizontal,
// vertical and grid forms, RectOffset, LayoutElement and LayoutRebuilder. Their settings are held as
// values; nothing is laid out (no renderer, no text metrics), so a rebuild is a no-op.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public class RectOffset
    {
        [SerializeField]
        private int m_Left;

        [SerializeField]
        private int m_Right;

        public RectOffset()
        {
        }

        public int left
        {
            get { return m_Left; }
            set { m_Left = value; }
        }

        public int right
        {
            get { return m_Right; }
            set { m_Right = value; }
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField]
        protected RectOffset m_Padding = new RectOffset();

        [SerializeField]
        protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        public RectOffset padding
        {
            get { return m_Padding; }
            set { m_Padding = value; }
        }

        public TextAnchor childAlignment
        {
            get { return m_ChildAlignment; }
            set { m_ChildAlignment = value; }
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField]
        protected Vector2 m_CellSize = new Vector2(100f, 100f);

        [SerializeField]
        protected Vector2 m_Spacing = Vector2.zero;

        [SerializeField]
        protected int m_ConstraintCount = 2;

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }

        /// <summary>Columns or rows of a fixed constraint; at least 1.</summary>
        public int constraintCount
        {
            get { return m_ConstraintCount; }
            set { m_ConstraintCount = Mathf.Max(1, value); }
        }
    }

    public class LayoutElement : UIBehaviour
    {
        [SerializeField]
        private bool m_IgnoreLayout;

        [SerializeField]
        private float m_MinWidth = -1f;

        [SerializeField]
        private float m_PreferredWidth = -1f;

        public virtual bool ignoreLayout
        {
            get { return m_IgnoreLayout; }
            set { m_IgnoreLayout = value; }
        }

        /// <summary>-1: not set.</summary>
        public virtual float minWidth
        {
            get { return m_MinWidth; }
            set { m_MinWidth = value; }
        }

        /// <summary>-1: not set.</summary>
        public virtual float preferredWidth
        {
            get { return m_PreferredWidth; }
            set { m_PreferredWidth = value; }
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>Lays the rect out at once in Unity; a no-op here (nothing is laid out).</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
