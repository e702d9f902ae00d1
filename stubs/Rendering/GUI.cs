// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine.GUI, GUISkin, GUIStyle,
// GUIStyleState, GUIUtility, Event): nothing is drawn and no GUI events are sent here, so a text
// field hands its text back unchanged and Event.current is a blank event (KeyCode.None) unless the
// host sets one.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The look of a GUI state (only the text colour is kept).</summary>
    public class GUIStyleState
    {
        public Color textColor { get; set; } = new Color(0f, 0f, 0f, 1f);
    }

    /// <summary>The look of a GUI control.</summary>
    public class GUIStyle
    {
        public GUIStyle()
        {
        }

        /// <summary>A copy of another style.</summary>
        public GUIStyle(GUIStyle other)
        {
            if (other == null)
            {
                return;
            }
            name = other.name;
            fontSize = other.fontSize;
            normal.textColor = other.normal.textColor;
        }

        public string name { get; set; } = "";

        public int fontSize { get; set; }

        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    /// <summary>A set of named styles.</summary>
    public class GUISkin : ScriptableObject
    {
        private readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

        /// <summary>The style of that name (made on first ask).</summary>
        public GUIStyle GetStyle(string styleName)
        {
            if (!styles.TryGetValue(styleName, out GUIStyle style))
            {
                style = new GUIStyle();
                style.name = styleName;
                styles[styleName] = style;
            }
            return style;
        }
    }

    /// <summary>Immediate-mode controls; nothing is drawn and no control takes focus.</summary>
    public static class GUI
    {
        private static GUISkin skinValue;

        public static GUISkin skin
        {
            get
            {
                if (skinValue == null)
                {
                    skinValue = ScriptableObject.CreateInstance<GUISkin>();
                }
                return skinValue;
            }
            set { skinValue = value; }
        }

        /// <summary>Names the next control (nothing is drawn, so the name is not kept).</summary>
        public static void SetNextControlName(string name)
        {
        }

        /// <summary>Gives keyboard focus to the named control (no control exists here).</summary>
        public static void FocusControl(string name)
        {
        }

        /// <summary>A one-line text field: no typing reaches it here, so the text comes back as given.</summary>
        public static string TextField(Rect position, string text, GUIStyle style)
        {
            return text;
        }
    }

    /// <summary>GUI helpers: the clipboard.</summary>
    public static class GUIUtility
    {
        /// <summary>The system clipboard (kept in memory here).</summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    /// <summary>A GUI event (key or mouse).</summary>
    public class Event
    {
        private static Event currentEvent = new Event();

        /// <summary>The event being handled; a blank event (KeyCode.None) unless the host sets one.</summary>
        public static Event current
        {
            get { return currentEvent; }
            set { currentEvent = value ?? new Event(); }
        }

        public KeyCode keyCode { get; set; }
    }
}
