// Stand-in for UnityEngine's Debug (Unity engine, not available here): log lines to standard output and the log event.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static readonly object s_Lock = new object();

        static void Write(string line, string condition, string stack, LogType type)
        {
            lock (s_Lock) Console.WriteLine(line);
            Application.Raise(condition, stack, type);
        }
        static string S(object m) => m?.ToString() ?? "Null";

        public static void Log(object message) => Write(S(message), S(message), "", LogType.Log);
        public static void LogWarning(object message) => Write("Warning: " + S(message), S(message), "", LogType.Warning);
        public static void LogError(object message) => Write("Error: " + S(message), S(message), "", LogType.Error);

        // One line: type, message and the innermost frame where it was thrown.
        public static void LogException(Exception exception)
        {
            var e = exception;
            while (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string text = $"{e.GetType().Name}: {e.Message}", stack = e.StackTrace ?? "";
            string first = stack.Split('\n')[0].Trim();
            Write("Exception: " + (first.Length > 0 ? $"{text} ({first})" : text), text, stack, LogType.Exception);
        }
    }
}
