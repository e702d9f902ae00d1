// Stand-in for Unity UI's Navigation (UnityEngine.UI): how a Selectable passes the selection on when
// moved by keys or a gamepad (automatic by position, or to explicit neighbours).
using System;

namespace UnityEngine.UI
{
    [Serializable]
    public struct Navigation : IEquatable<Navigation>
    {
        [Flags]
        public enum Mode
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Automatic = 3,
            Explicit = 4,
        }

        [SerializeField]
        private Mode m_Mode;

        [SerializeField]
        private Selectable m_SelectOnUp;

        [SerializeField]
        private Selectable m_SelectOnDown;

        [SerializeField]
        private Selectable m_SelectOnLeft;

        [SerializeField]
        private Selectable m_SelectOnRight;

        public Mode mode
        {
            get { return m_Mode; }
            set { m_Mode = value; }
        }

        public Selectable selectOnUp
        {
            get { return m_SelectOnUp; }
            set { m_SelectOnUp = value; }
        }

        public Selectable selectOnDown
        {
            get { return m_SelectOnDown; }
            set { m_SelectOnDown = value; }
        }

        public Selectable selectOnLeft
        {
            get { return m_SelectOnLeft; }
            set { m_SelectOnLeft = value; }
        }

        public Selectable selectOnRight
        {
            get { return m_SelectOnRight; }
            set { m_SelectOnRight = value; }
        }

        public static Navigation defaultNavigation
        {
            get
            {
                Navigation n = new Navigation();
                n.m_Mode = Mode.Automatic;
                return n;
            }
        }

        public bool Equals(Navigation other)
        {
            return mode == other.mode
                && selectOnUp == other.selectOnUp && selectOnDown == other.selectOnDown
                && selectOnLeft == other.selectOnLeft && selectOnRight == other.selectOnRight;
        }
    }
}
