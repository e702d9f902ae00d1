// Stand-in for the Unity engine (UnityEngine.Transform): the hierarchy (parent, ordered children),
// local and world position/rotation/scale. On a placeholder (missing prefab) Find and GetChild add
// empty children instead of failing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        protected Transform()
        {
        }

        public bool hasChanged { get; set; }

        // ---- Local values --------------------------------------------------------------------

        public Vector3 localPosition
        {
            get => m_LocalPosition;
            set
            {
                m_LocalPosition = value;
                hasChanged = true;
            }
        }

        public Quaternion localRotation
        {
            get => m_LocalRotation;
            set
            {
                m_LocalRotation = value;
                hasChanged = true;
            }
        }

        public Vector3 localScale
        {
            get => m_LocalScale;
            set
            {
                m_LocalScale = value;
                hasChanged = true;
            }
        }

        // ---- World values --------------------------------------------------------------------

        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        /// <summary>
        /// Multiplies the local scales up the chain component by component and ignores rotation,
        /// while Unity takes rotation into account. For example, a child turned 90 degrees about z
        /// under a parent scaled (2, 1, 1) reads (1, 2, 1) in Unity but (2, 1, 1) here.
        /// </summary>
        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = m_LocalRotation * Vector3.Scale(m_LocalScale, position) + m_LocalPosition;
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(SafeDivide(p.x, m_LocalScale.x), SafeDivide(p.y, m_LocalScale.y), SafeDivide(p.z, m_LocalScale.z));
        }

        private static float SafeDivide(float a, float b) => b == 0f ? 0f : a / b;

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude < 1E-12f)
            {
                return;
            }
            rotation = Quaternion.LookRotation(dir, worldUp);
        }

        // ---- Hierarchy -----------------------------------------------------------------------

        public Transform parent
        {
            get => m_Parent;
            set => SetParent(value, true);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t;
            }
        }

        public int childCount => m_Children.Count;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (m_Destroyed || m_GameObject == null || m_GameObject.m_Destroyed)
            {
                return;
            }
            if (parent != null && parent.m_Destroyed)
            {
                parent = null;
            }
            if (parent == m_Parent)
            {
                return;
            }
            if (parent != null && parent.IsChildOf(this))
            {
                Debug.LogError("Cannot set the parent of '" + name + "' to one of its own children.");
                return;
            }
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = m_GameObject.activeInHierarchy;

            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
            }
            EngineLoop.OnParentChanged(this);

            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                if (parent != null)
                {
                    Vector3 ps = parent.lossyScale;
                    localScale = new Vector3(SafeDivide(worldScale.x, ps.x), SafeDivide(worldScale.y, ps.y), SafeDivide(worldScale.z, ps.z));
                }
                else
                {
                    localScale = worldScale;
                }
            }
            hasChanged = true;

            bool isActive = m_GameObject.activeInHierarchy;
            if (!wasActive && isActive)
            {
                EngineLoop.ActivateTree(m_GameObject);
            }
            else if (wasActive && !isActive)
            {
                EngineLoop.DeactivateTree(m_GameObject);
            }
        }

        /// <summary>Removes this transform from its parent without activation changes (destroy).</summary>
        internal void DetachForDestroy()
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
                m_Parent = null;
            }
        }

        public bool IsChildOf(Transform parent)
        {
            if (parent == null)
            {
                return false;
            }
            Transform t = this;
            while (t != null)
            {
                if (ReferenceEquals(t, parent))
                {
                    return true;
                }
                t = t.m_Parent;
            }
            return false;
        }

        public Transform GetChild(int index)
        {
            if (index < 0)
            {
                throw new UnityException("Transform child out of bounds");
            }
            // Unity throws for any index past the last child. On a live placeholder, this stub
            // first adds children named Child0, Child1 and so on, so GetChild(2) on an empty
            // placeholder makes three children and returns Child2.
            if (index >= m_Children.Count && m_GameObject.isPrefabPlaceholder && !m_GameObject.m_Destroyed)
            {
                while (m_Children.Count <= index)
                {
                    MakeUpChild("Child" + m_Children.Count);
                }
            }
            if (index >= m_Children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return m_Children[index];
        }

        public Transform Find(string n)
        {
            if (n == null)
            {
                throw new ArgumentNullException(nameof(n), "Name cannot be null");
            }
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (!child.m_Destroyed && child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                // Where Unity would return null, a live placeholder here gets a new child named
                // after the missing part. So Find("A/B") on an empty placeholder makes A, then B
                // under A, and returns B. Each made-up child is itself a placeholder, so later
                // parts of the path keep growing the tree.
                if (next == null && current.m_GameObject.isPrefabPlaceholder && !current.m_GameObject.m_Destroyed)
                {
                    next = current.MakeUpChild(part);
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        /// <summary>Find by path without making up children (GameObject.Find).</summary>
        internal Transform FindNoMakeUp(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (!child.m_Destroyed && child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        private Transform MakeUpChild(string childName)
        {
            GameObject child = new GameObject(childName);
            child.isPrefabPlaceholder = true;
            child.wiringDepth = m_GameObject.wiringDepth;
            child.layer = m_GameObject.layer;
            child.m_Transform.SetParent(this, false);
            return child.m_Transform;
        }

        public int GetSiblingIndex()
        {
            if (m_Parent != null)
            {
                return m_Parent.m_Children.IndexOf(this);
            }
            return EngineLoop.GetRootIndex(m_GameObject);
        }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null)
            {
                EngineLoop.SetRootIndex(m_GameObject, index);
                return;
            }
            List<Transform> siblings = m_Parent.m_Children;
            siblings.Remove(this);
            if (index < 0)
            {
                index = 0;
            }
            if (index > siblings.Count)
            {
                index = siblings.Count;
            }
            siblings.Insert(index, this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public IEnumerator GetEnumerator() => new ChildEnumerator(this);

        private sealed class ChildEnumerator : IEnumerator
        {
            private readonly Transform m_Outer;
            private int m_Index = -1;

            public ChildEnumerator(Transform outer)
            {
                m_Outer = outer;
            }

            public object Current => m_Outer.m_Children[m_Index];

            public bool MoveNext()
            {
                m_Index++;
                return m_Index < m_Outer.m_Children.Count;
            }

            public void Reset()
            {
                m_Index = -1;
            }
        }
    }
}
