// Stand-in for the Unity engine (UnityEngine.Screen, Resolution, FullScreenMode, QualitySettings,
// Cursor, CursorLockMode): a pretend 1920x1080 display; SetResolution and the modes only record values.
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
        private static int s_Width = 1920;
        private static int s_Height = 1080;
        private static FullScreenMode s_Mode = FullScreenMode.FullScreenWindow;

        /// <summary>The display's mode. Settable by the host (stand-in only).</summary>
        public static Resolution currentResolution { get; set; } = new Resolution { width = 1920, height = 1080, refreshRate = 60 };

        /// <summary>The window's width; settable by the host (stand-in only).</summary>
        public static int width
        {
            get => s_Width;
            set => s_Width = value;
        }

        /// <summary>The window's height; settable by the host (stand-in only).</summary>
        public static int height
        {
            get => s_Height;
            set => s_Height = value;
        }

        public static FullScreenMode fullScreenMode
        {
            get => s_Mode;
            set => s_Mode = value;
        }

        internal static void ResetState()
        {
            s_Width = 1920;
            s_Height = 1080;
            s_Mode = FullScreenMode.FullScreenWindow;
            QualitySettings.vSyncCount = 1;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            s_Width = width;
            s_Height = height;
            s_Mode = fullscreenMode;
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
