// Stand-in for the Unity engine (UnityEngine.Application, RuntimePlatform): paths the host sets, the
// quit flag the loop reads, log events; OpenURL only logs.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17,
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Japanese = 22,
        Korean = 23,
        Russian = 30,
        Spanish = 34,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42,
    }

    public static class Application
    {
        private static string s_PersistentDataPath;
        private static string s_DataPath;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static event LogCallback logMessageReceivedThreaded;

        public static event Action quitting;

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

        /// <summary>Settable by the host; defaults to the folder holding Resources.root (the src folder).</summary>
        public static string dataPath
        {
            get
            {
                if (string.IsNullOrEmpty(s_DataPath))
                {
                    string root = Resources.root;
                    string parent = string.IsNullOrEmpty(root) ? null : Path.GetDirectoryName(root.TrimEnd('/', '\\'));
                    return (parent ?? AppContext.BaseDirectory).Replace('\\', '/');
                }
                return s_DataPath;
            }
            set => s_DataPath = value;
        }

        public static string streamingAssetsPath => dataPath + "/StreamingAssets";

        public static string temporaryCachePath => Path.Combine(Path.GetTempPath(), "UnityStandIn", "cache").Replace('\\', '/');

        /// <summary>Stand-in only: set by Quit(); the host's loop reads it (EngineLoop.Reset clears it).</summary>
        public static bool quitRequested { get; set; }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Settable by the host (Unity's is read-only).</summary>
        public static bool isFocused { get; set; } = true;

        public static bool isPlaying => true;

        public static bool isEditor => false;

        public static bool isBatchMode => true;

        public static bool runInBackground { get; set; } = true;

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static string version { get; set; } = "1.0";

        public static string productName { get; set; } = "Game";

        public static string companyName { get; set; } = "Company";

        public static string identifier { get; set; } = "com.company.game";

        public static string unityVersion => "2021.3.0f1";

        public static void Quit() => Quit(0);

        /// <summary>Sets quitRequested; the host's loop stops on it and calls EngineLoop.SendApplicationQuit.</summary>
        public static void Quit(int exitCode)
        {
            quitRequested = true;
            exitCodeRequested = exitCode;
        }

        /// <summary>Stand-in only: the exit code the last Quit asked for.</summary>
        public static int exitCodeRequested { get; private set; }

        internal static void RaiseQuitting()
        {
            Action handlers = quitting;
            if (handlers == null)
            {
                return;
            }
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try
                {
                    ((Action)d)();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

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
