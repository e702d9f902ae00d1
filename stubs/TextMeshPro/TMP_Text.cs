// Stand-in for TextMesh Pro's text components (TMPro.TMP_Text, TextMeshProUGUI, TextMeshPro): the
// text and its styling held as values; nothing is drawn or measured.
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField]
        protected string m_text = "";

        [SerializeField]
        protected Material m_sharedMaterial;

        [SerializeField]
        protected float m_fontSize = 36f;

        [SerializeField]
        protected float m_fontSizeMax = 72f;

        [SerializeField]
        protected bool m_enableAutoSizing;

        [SerializeField]
        protected float m_characterSpacing;

        [SerializeField]
        protected float m_lineSpacing;

        [SerializeField]
        protected VertexGradient m_fontColorGradient = new VertexGradient(Color.white);

        public virtual string text
        {
            get { return m_text; }
            set
            {
                if (m_text == value)
                {
                    return;
                }
                m_text = value;
            }
        }

        /// <summary>The font's material shared by every text of the font.</summary>
        public virtual Material fontSharedMaterial
        {
            get { return m_sharedMaterial; }
            set { m_sharedMaterial = value; }
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        public float fontSizeMax
        {
            get { return m_fontSizeMax; }
            set { m_fontSizeMax = value; }
        }

        public bool enableAutoSizing
        {
            get { return m_enableAutoSizing; }
            set { m_enableAutoSizing = value; }
        }

        public float characterSpacing
        {
            get { return m_characterSpacing; }
            set { m_characterSpacing = value; }
        }

        public float lineSpacing
        {
            get { return m_lineSpacing; }
            set { m_lineSpacing = value; }
        }

        public VertexGradient colorGradient
        {
            get { return m_fontColorGradient; }
            set { m_fontColorGradient = value; }
        }

        /// <summary>Rebuilds the text's mesh in TMP; nothing to build here.</summary>
        public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false)
        {
        }

        /// <summary>Drops &lt;...&gt; tags (rich text) from a string.</summary>
        internal static string StripTags(string s)
        {
            if (string.IsNullOrEmpty(s) || s.IndexOf('<') < 0)
            {
                return s ?? "";
            }
            StringBuilder sb = new StringBuilder(s.Length);
            int i = 0;
            while (i < s.Length)
            {
                if (s[i] == '<')
                {
                    int close = s.IndexOf('>', i + 1);
                    if (close > i)
                    {
                        i = close + 1;
                        continue;
                    }
                }
                sb.Append(s[i]);
                i++;
            }
            return sb.ToString();
        }
    }

    /// <summary>A TextMesh Pro text on a UI canvas.</summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }

    /// <summary>A TextMesh Pro text in the world (a mesh renderer in TMP).</summary>
    public class TextMeshPro : TMP_Text
    {
    }

    /// <summary>The four corner colours of a text's gradient.</summary>
    [System.Serializable]
    public struct VertexGradient
    {
        public Color topLeft;
        public Color topRight;
        public Color bottomLeft;
        public Color bottomRight;

        public VertexGradient(Color color)
        {
            topLeft = color;
            topRight = color;
            bottomLeft = color;
            bottomRight = color;
        }

        public VertexGradient(Color color0, Color color1, Color color2, Color color3)
        {
            topLeft = color0;
            topRight = color1;
            bottomLeft = color2;
            bottomRight = color3;
        }
    }

    /// <summary>Base of TMP's assets (fonts, sprite sheets).</summary>
    public abstract class TMP_Asset : ScriptableObject
    {
    }

    /// <summary>A TMP font; the fallbacks are searched for characters the font lacks.</summary>
    public class TMP_FontAsset : TMP_Asset
    {
        [SerializeField]
        private List<TMP_FontAsset> m_FallbackFontAssetTable = new List<TMP_FontAsset>();

        public List<TMP_FontAsset> fallbackFontAssetTable
        {
            get
            {
                if (m_FallbackFontAssetTable == null)
                {
                    m_FallbackFontAssetTable = new List<TMP_FontAsset>();
                }
                return m_FallbackFontAssetTable;
            }
            set { m_FallbackFontAssetTable = value; }
        }
    }
}
