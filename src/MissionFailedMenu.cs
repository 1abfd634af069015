/*
 * Lose screen: counts the Lose achievement, refreshes objectives and offers a rewind option.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;

public class MissionFailedMenu : MonoBehaviour, IMenuActive
{
    public Objectives objectives;
    public GameObject rewind;
    public GameObject watchAdrewind;
    
    #region <MenuActive>
    public Text missionFailText;
    public void MenuActive()
    {
        AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.Lose, 1, false);
        objectives.SetObjectives();

        // With 0 coins, 0 - 1 is negative so the watch-ad rewind shows; with 1 or more coins, the
        // normal rewind shows.
        if(GameData.instance.totalCoins - 1 < 0)
        {
            rewind.gameObject.SetActive(false);
            watchAdrewind.gameObject.SetActive(true);
        }
        else
        {
            rewind.gameObject.SetActive(true);
            watchAdrewind.gameObject.SetActive(false);
        }
    }
    #endregion
}
