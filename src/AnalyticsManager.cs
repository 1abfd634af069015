/*
 * Thin wrapper that forwards events, screens, purchases and user demographics to Unity Analytics
 * and, when an instance exists, to GoogleAnalyticsV4.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;
using WelbeVel;

public class AnalyticsManager : Singleton<AnalyticsManager>
{

    public void CreateEvent(string Category, string Name)
    {
        if (GoogleAnalyticsV4.instance != null)
            GoogleAnalyticsV4.instance.LogEvent(Category, Name, string.Empty, 0);
        // Unity Analytics receives Category as the event name, with one parameter keyed by
        // Category that holds Name.
        UnityEngine.Analytics.Analytics.CustomEvent(Category, new Dictionary<string, object>() { { Category, Name } });
    }
    public void Transaction(string productID, decimal amount, string currency)
    {
        UnityEngine.Analytics.Analytics.Transaction(productID, amount, currency);
    }
    /// <summary>
    /// This overload sets the user's gender in Unity Analytics rather than recording a purchase.
    /// </summary>
    public void Transaction(Gender gender)
    {
        UnityEngine.Analytics.Analytics.SetUserGender(gender);
    }
    public void SetUserBirthYear(int birthYear)
    {
        UnityEngine.Analytics.Analytics.SetUserBirthYear(birthYear);
    }
    public void CreateScreen(string Name)
    {
        if (GoogleAnalyticsV4.instance != null)
            GoogleAnalyticsV4.instance.LogScreen(Name);
    }
}
