// Stand-in for the Google Analytics plug-in's GoogleAnalyticsV4 component (analytics SDK, not available here): prints each call; no network.
using System;

public class GoogleAnalyticsV4 : UnityEngine.MonoBehaviour
{
    public void StartSession() => Console.WriteLine("Analytics: StartSession");
    public void LogScreen(string title) => Console.WriteLine($"Analytics: LogScreen {title}");
}
