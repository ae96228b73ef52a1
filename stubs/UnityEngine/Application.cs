// Stand-in for UnityEngine's Application and LogType (Unity engine, not available here): frame rate setting, URL opening, log event.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceivedThreaded;
        internal static void Raise(string condition, string stackTrace, LogType type) => logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
        internal static void ClearLogHandlers() => logMessageReceivedThreaded = null;

        // -1 means unset (60 frames per second).
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL: " + url);
    }
}
