// Stand-in for Unity's Application, Debug and Gizmos (UnityEngine): URL and quit requests are recorded for the host, logs go to the console, gizmos draw nothing.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Host-facing, not Unity API: the last URL passed to OpenURL, or null.</summary>
        public static string LastOpenedURL { get; set; }

        /// <summary>Host-facing, not Unity API: set once Quit has been called.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>The GAME_DATA_DIR environment variable, else a "roguelite-data" folder in the temp directory; read on each use.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "roguelite-data") : dir;
            }
        }

        public static void OpenURL(string url)
        {
            LastOpenedURL = url;
        }

        /// <summary>Records the request; PlayerPrefs are saved, as a quitting player would.</summary>
        public static void Quit()
        {
            QuitRequested = true;
            PlayerPrefs.Save();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
