using UnityEngine;
using UnityEngine.EventSystems;
using WelbeVel;

/// <summary>
/// Button to open up a webpage link
/// From your publishing account an website and rate button needs to be configured. 
/// Only for 'Rate me' and 'Website' button.
/// All other buttons contain default webpage adress
/// </summary>
[RequireComponent(typeof(UnityEngine.UI.Button))]
public class SocalButton : MonoBehaviour, IPointerClickHandler
{
    public SocalType socalType;
    public enum SocalType { Facebook, Instagram, Twitter, Website, RateMe, Achievements };
    [Header("For Website and Rate only")]
    public string iOSGameID = string.Empty;
    public string iOSPublisherID = string.Empty;
    public string AndroidGameID = string.Empty;
    public string AndroidPublisherID = string.Empty;

    public void OnPointerClick(PointerEventData eventData)
    {
        switch (socalType)
        {
            case SocalType.Facebook:
                Application.OpenURL("https://www.facebook.com/SampleStudio");
                break;

            case SocalType.Instagram:
                Application.OpenURL("https://instagram.com/sample_studio/");
                break;

            case SocalType.Twitter:
                Application.OpenURL("https://twitter.com/samplestudio");
                break;

            case SocalType.Website:
                MoreGames();
                break;

            case SocalType.RateMe:
                Rate();
                break;

            case SocalType.Achievements:
                UnityEngine.Social.ShowAchievementsUI();
                break;
        }
        
        if (socalType == SocalType.Twitter || socalType == SocalType.Facebook || socalType == SocalType.Instagram)
            AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.FacebookShare, 1, true);

        AnalyticsManager.instance.CreateEvent("Social", socalType.ToString());
    }

    /// <summary>
    /// return http for rate
    /// </summary>
    void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + AndroidGameID);
    }

    /// <summary>
    /// return http for website
    /// </summary>
    void MoreGames()
    {
        Application.OpenURL("market://search?q=pub:" + AndroidPublisherID);
    }
}
