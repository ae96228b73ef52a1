/*
 * Thin wrapper over the GoogleAnalyticsV4 component on the same GameObject. It starts a session on
 * Init and logs screen names, catching and logging any exception so analytics errors do not reach
 * the caller.
 */
using UnityEngine;
using static Utils;

public class SUAnalytics : BaseSUUnit
{
    private GoogleAnalyticsV4 analytics;

    public override void Init()
    {
        analytics = GetComponent<GoogleAnalyticsV4>();

        try
        {
            analytics.StartSession();
        }
        catch (System.Exception ex)
        {
            // Only the stack trace is logged alongside the message.
            HelperSystem.Log.LogError("Error on init Google Analytics", ex.StackTrace);
        }
    }
    
    public void LogScreen(string screen)
    {
        try
        {
            analytics.LogScreen(screen);
        }
        catch (System.Exception ex)
        {
            HelperSystem.Log.LogError("Error on Log Screen " + screen, ex.StackTrace);
        }
    }

    public void LogEvent(string evt)
    {
    }
}
