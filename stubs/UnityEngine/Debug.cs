// Stand-in for the Unity engine (UnityEngine.Debug, LogType): log lines go to the console (Log to
// standard output, warnings and errors to standard error) and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public static class Debug
    {
        /// <summary>Stand-in only: set false to keep log lines off the console (events still fire).</summary>
        public static bool writeToConsole { get; set; } = true;

        public static void Log(object message) => Write(LogType.Log, message, null);

        public static void LogWarning(object message) => Write(LogType.Warning, message, null);

        public static void LogError(object message) => Write(LogType.Error, message, null);

        public static void LogException(Exception exception) => LogException(exception, null);

        public static void LogException(Exception exception, Object context)
        {
            string text = exception == null ? "Null exception" : exception.GetType().FullName + ": " + exception.Message;
            Emit(LogType.Exception, text, exception?.StackTrace ?? "");
        }

        /// <summary>
        /// The context argument is dropped and the stack trace is left empty. In Unity, the Editor
        /// highlights the context object when its console entry is clicked, and logMessageReceived
        /// normally receives the caller's stack for these messages too.
        /// </summary>
        private static void Write(LogType type, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            Emit(type, text, "");
        }

        private static void Emit(LogType type, string text, string stackTrace)
        {
            if (writeToConsole)
            {
                try
                {
                    switch (type)
                    {
                        case LogType.Log:
                            Console.Out.WriteLine(text);
                            break;
                        case LogType.Warning:
                            Console.Error.WriteLine("Warning: " + text);
                            break;
                        case LogType.Exception:
                            Console.Error.WriteLine("Exception: " + text + (string.IsNullOrEmpty(stackTrace) ? "" : Environment.NewLine + stackTrace));
                            break;
                        default:
                            Console.Error.WriteLine("Error: " + text);
                            break;
                    }
                }
                catch (ObjectDisposedException)
                {
                }
            }
            Application.RaiseLog(text, stackTrace, type);
        }
    }
}
