// Stand-in for Unity's Debug: log lines go to stderr (stdout belongs to the host program's screen).
using System;

namespace UnityEngine
{
    /// <summary>
    /// All overloads funnel into Write, which prints one "[level] message" line to standard error
    /// and ignores the context argument, which Unity uses to link the message to that object in the
    /// Editor console.
    /// </summary>
    public static class Debug
    {
        static void Write(string level, object message)
        {
            Console.Error.WriteLine("[" + level + "] " + (message != null ? message.ToString() : "Null"));
        }

        public static void Log(object message) { Write("Log", message); }
        public static void Log(object message, Object context) { Write("Log", message); }
        public static void LogFormat(string format, params object[] args) { Write("Log", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogWarning(object message, Object context) { Write("Warning", message); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning", string.Format(format, args)); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogError(object message, Object context) { Write("Error", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error", string.Format(format, args)); }
        public static void LogException(Exception exception) { Write("Exception", exception); }
        public static void LogException(Exception exception, Object context) { Write("Exception", exception); }
    }
}
