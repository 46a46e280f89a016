// Stand-in for Unity's display settings (UnityEngine): Screen, Resolution, FullScreenMode and QualitySettings as plain state the host can set.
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
    }

    public static class Screen
    {
        private static Resolution current = new Resolution { width = 1920, height = 1080, refreshRate = 60 };

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;

        /// <summary>The display modes offered. Settable by the host (not in Unity).</summary>
        public static Resolution[] resolutions { get; set; } = new Resolution[0];

        /// <summary>The display's current mode. Settable by the host (not in Unity); setting it also sets width and height.</summary>
        public static Resolution currentResolution
        {
            get => current;
            set
            {
                current = value;
                width = value.width;
                height = value.height;
            }
        }

        /// <summary>Sets width and height and the mode; outside a window the display mode follows.</summary>
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = fullscreenMode;
            fullScreen = fullscreenMode != FullScreenMode.Windowed;
            if (fullScreen)
            {
                current.width = width;
                current.height = height;
            }
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
