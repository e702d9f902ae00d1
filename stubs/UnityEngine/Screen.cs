// Stand-in for the Unity engine (UnityEngine.Screen, Resolution, FullScreenMode, QualitySettings,
// Cursor, CursorLockMode): a pretend 1920x1080 display; SetResolution and the modes only record values.
// As the Unity player does, the window's size and mode are kept in PlayerPrefs and the next start
// opens with them (a first start: the display's size, borderless full screen).
using System;

namespace UnityEngine
{
    public enum FullScreenMode
    {
        ExclusiveFullScreen = 0,
        FullScreenWindow = 1,
        MaximizedWindow = 2,
        Windowed = 3,
    }

    public struct Resolution
    {
        public int width { get; set; }

        public int height { get; set; }

        public int refreshRate { get; set; }

        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        // The PlayerPrefs keys the Unity player keeps the window's size and mode under.
        private const string WidthKey = "Screenmanager Resolution Width";
        private const string HeightKey = "Screenmanager Resolution Height";
        private const string ModeKey = "Screenmanager Fullscreen mode";

        private static int s_Width;
        private static int s_Height;
        private static FullScreenMode s_Mode;
        /// <summary>The data folder whose PlayerPrefs the size and mode were read from; null till read.</summary>
        private static string s_LoadedFrom;

        /// <summary>The display's mode. Settable by the host (stand-in only).</summary>
        public static Resolution currentResolution { get; set; } = new Resolution { width = 1920, height = 1080, refreshRate = 60 };

        /// <summary>The window's width; settable by the host (stand-in only).</summary>
        public static int width
        {
            get
            {
                Load();
                return s_Width;
            }
            set => SetResolution(value, height, fullScreenMode);
        }

        /// <summary>The window's height; settable by the host (stand-in only).</summary>
        public static int height
        {
            get
            {
                Load();
                return s_Height;
            }
            set => SetResolution(width, value, fullScreenMode);
        }

        public static FullScreenMode fullScreenMode
        {
            get
            {
                Load();
                return s_Mode;
            }
            set => SetResolution(width, height, value);
        }

        /// <summary>Reads the size and mode the last start left in PlayerPrefs, once for each data folder.</summary>
        private static void Load()
        {
            if (s_LoadedFrom == Application.persistentDataPath)
            {
                return;
            }
            s_LoadedFrom = Application.persistentDataPath;
            s_Width = PlayerPrefs.GetInt(WidthKey, currentResolution.width);
            s_Height = PlayerPrefs.GetInt(HeightKey, currentResolution.height);
            s_Mode = (FullScreenMode)PlayerPrefs.GetInt(ModeKey, (int)FullScreenMode.FullScreenWindow);
        }

        internal static void ResetState()
        {
            s_LoadedFrom = null;
            QualitySettings.vSyncCount = 1;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Load();
            s_Width = width;
            s_Height = height;
            s_Mode = fullscreenMode;
            PlayerPrefs.SetInt(WidthKey, width);
            PlayerPrefs.SetInt(HeightKey, height);
            PlayerPrefs.SetInt(ModeKey, (int)fullscreenMode);
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
        Confined = 2,
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;

        public static CursorLockMode lockState { get; set; }
    }
}
