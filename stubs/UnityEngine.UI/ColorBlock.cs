// Stand-in for Unity UI's ColorBlock (UnityEngine.UI): the tints of a Selectable's states.
using System;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock : IEquatable<ColorBlock>
    {
        [SerializeField]
        private Color m_NormalColor;

        [SerializeField]
        private Color m_HighlightedColor;

        [SerializeField]
        private Color m_PressedColor;

        [SerializeField]
        private Color m_SelectedColor;

        [SerializeField]
        private Color m_DisabledColor;

        [SerializeField]
        private float m_ColorMultiplier;

        [SerializeField]
        private float m_FadeDuration;

        public Color normalColor
        {
            get { return m_NormalColor; }
            set { m_NormalColor = value; }
        }

        public Color highlightedColor
        {
            get { return m_HighlightedColor; }
            set { m_HighlightedColor = value; }
        }

        public Color pressedColor
        {
            get { return m_PressedColor; }
            set { m_PressedColor = value; }
        }

        public Color selectedColor
        {
            get { return m_SelectedColor; }
            set { m_SelectedColor = value; }
        }

        public Color disabledColor
        {
            get { return m_DisabledColor; }
            set { m_DisabledColor = value; }
        }

        public float colorMultiplier
        {
            get { return m_ColorMultiplier; }
            set { m_ColorMultiplier = value; }
        }

        public float fadeDuration
        {
            get { return m_FadeDuration; }
            set { m_FadeDuration = value; }
        }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock c = new ColorBlock();
                c.m_NormalColor = new Color32(255, 255, 255, 255);
                c.m_HighlightedColor = new Color32(245, 245, 245, 255);
                c.m_PressedColor = new Color32(200, 200, 200, 255);
                c.m_SelectedColor = new Color32(245, 245, 245, 255);
                c.m_DisabledColor = new Color32(200, 200, 200, 128);
                c.m_ColorMultiplier = 1f;
                c.m_FadeDuration = 0.1f;
                return c;
            }
        }

        /// <summary>
        /// Only this typed Equals is defined here, while Unity's ColorBlock also overrides
        /// Equals(object) and GetHashCode and defines == and !=, so comparing two ColorBlocks with
        /// == does not compile against this stub.
        /// </summary>
        public bool Equals(ColorBlock other)
        {
            return normalColor == other.normalColor && highlightedColor == other.highlightedColor
                && pressedColor == other.pressedColor && selectedColor == other.selectedColor
                && disabledColor == other.disabledColor && colorMultiplier == other.colorMultiplier
                && fadeDuration == other.fadeDuration;
        }
    }
}
