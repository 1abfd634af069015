// Stand-in for the Google Analytics V4 plug-in: an always-present instance whose calls print one line.
using UnityEngine;

public class GoogleAnalyticsV4
{
    public static readonly GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("[analytics] event: " + eventCategory + " / " + eventAction);
    }

    public void LogScreen(string title)
    {
        Debug.Log("[analytics] screen: " + title);
    }
}
