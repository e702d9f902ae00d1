// Stand-in for the Unity engine (UnityEngine.Application): paths the host sets, the
// quit flag the loop reads, log events; OpenURL only logs.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string s_PersistentDataPath;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static event LogCallback logMessageReceivedThreaded;

        /// <summary>
        /// Settable by the host (player, tests). Defaults to a folder under the system temp folder;
        /// created when first read.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (string.IsNullOrEmpty(s_PersistentDataPath))
                {
                    s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "UnityStandIn", "persistentData").Replace('\\', '/');
                }
                try
                {
                    Directory.CreateDirectory(s_PersistentDataPath);
                }
                catch (Exception)
                {
                }
                return s_PersistentDataPath;
            }
            set => s_PersistentDataPath = value;
        }

        /// <summary>Stand-in only: set by Quit(); the host's loop reads it (EngineLoop.Reset clears it).</summary>
        public static bool quitRequested { get; set; }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Settable by the host (Unity's is read-only).</summary>
        public static bool isFocused { get; set; } = true;

        public static void Quit() => Quit(0);

        /// <summary>Sets quitRequested; the host's loop stops on it.</summary>
        public static void Quit(int exitCode)
        {
            quitRequested = true;
            exitCodeRequested = exitCode;
        }

        /// <summary>Stand-in only: the exit code the last Quit asked for.</summary>
        public static int exitCodeRequested { get; private set; }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handlers = logMessageReceived;
            LogCallback threaded = logMessageReceivedThreaded;
            try
            {
                handlers?.Invoke(condition, stackTrace, type);
                threaded?.Invoke(condition, stackTrace, type);
            }
            catch (Exception)
            {
                // A failing log handler must not break the caller (Unity swallows these too).
            }
        }
    }
}
