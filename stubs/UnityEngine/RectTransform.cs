// Stand-in for the Unity engine (UnityEngine.RectTransform): every GameObject's transform here is one,
// so GetComponent<RectTransform>() and (RectTransform)transform always work. The rect is computed
// from sizeDelta, the anchors and the parent's rect; no layout pass runs.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        public Vector2 anchorMin
        {
            get => m_AnchorMin;
            set => m_AnchorMin = value;
        }

        public Vector2 anchorMax
        {
            get => m_AnchorMax;
            set => m_AnchorMax = value;
        }

        public Vector2 sizeDelta
        {
            get => m_SizeDelta;
            set => m_SizeDelta = value;
        }

        public Vector2 pivot
        {
            get => m_Pivot;
            set => m_Pivot = value;
        }

        private Rect ParentRect
        {
            get
            {
                if (m_Parent is RectTransform p)
                {
                    return p.rect;
                }
                return new Rect(0f, 0f, 0f, 0f);
            }
        }

        /// <summary>The size: the anchors' share of the parent's size plus sizeDelta.</summary>
        private Vector2 Size
        {
            get
            {
                if (m_AnchorMin == m_AnchorMax)
                {
                    return m_SizeDelta;
                }
                Vector2 parentSize = ParentRect.size;
                return m_SizeDelta + Vector2.Scale(m_AnchorMax - m_AnchorMin, parentSize);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = Size;
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        /// <summary>The anchor reference point in the parent's local space.</summary>
        private Vector2 AnchorReference
        {
            get
            {
                if (!(m_Parent is RectTransform))
                {
                    return Vector2.zero;
                }
                Rect pr = ParentRect;
                Vector2 a = new Vector2(Mathf.LerpUnclamped(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x), Mathf.LerpUnclamped(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
                return new Vector2(pr.xMin + pr.width * a.x, pr.yMin + pr.height * a.y);
            }
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 reference = AnchorReference;
                return new Vector2(m_LocalPosition.x - reference.x, m_LocalPosition.y - reference.y);
            }
            set
            {
                Vector2 reference = AnchorReference;
                localPosition = new Vector3(value.x + reference.x, value.y + reference.y, m_LocalPosition.z);
            }
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot);
            set
            {
                Vector2 offset = value - offsetMin;
                m_SizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);
            set
            {
                Vector2 offset = value - offsetMax;
                m_SizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, m_Pivot);
            }
        }

        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetLocalCorners with an array that is null or has less than 4 elements.");
                return;
            }
            Rect r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // A null or short array logs the GetLocalCorners message here and then returns, while
            // Unity's GetWorldCorners logs an error that names GetWorldCorners.
            GetLocalCorners(fourCornersArray);
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                return;
            }
            for (int i = 0; i < 4; i++)
            {
                fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
            }
        }
    }
}
