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

        public static bool isDebugBuild => true;

        public static void Log(object message) => Write(LogType.Log, message, null);

        public static void Log(object message, Object context) => Write(LogType.Log, message, context);

        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args), null);

        public static void LogFormat(Object context, string format, params object[] args) => Write(LogType.Log, string.Format(format, args), context);

        public static void LogWarning(object message) => Write(LogType.Warning, message, null);

        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message, context);

        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args), null);

        public static void LogWarningFormat(Object context, string format, params object[] args) => Write(LogType.Warning, string.Format(format, args), context);

        public static void LogError(object message) => Write(LogType.Error, message, null);

        public static void LogError(object message, Object context) => Write(LogType.Error, message, context);

        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args), null);

        public static void LogErrorFormat(Object context, string format, params object[] args) => Write(LogType.Error, string.Format(format, args), context);

        public static void LogException(Exception exception) => LogException(exception, null);

        public static void LogException(Exception exception, Object context)
        {
            string text = exception == null ? "Null exception" : exception.GetType().FullName + ": " + exception.Message;
            Emit(LogType.Exception, text, exception?.StackTrace ?? "");
        }

        public static void LogAssertion(object message) => Write(LogType.Assert, message, null);

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Write(LogType.Assert, "Assertion failed", null);
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                Write(LogType.Assert, message, null);
            }
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true)
        {
        }

        public static void Break()
        {
        }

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
