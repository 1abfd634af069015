/*
 * Keeps a badge showing how many achievement rewards are waiting to be claimed. Awake registers
 * the handler with AchievementsManager and hides the badge. Start pushes the current count through
 * it once, so the badge is correct before any change arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;

public class AchievementsToClaim : MonoBehaviour {

    public GameObject notification;
    public Text claimCount;


    void Awake()
    {
        if (!AchievementsManager.instance.AchievementsDisabled)
        {
            AchievementsManager.instance.onAchievementsToClaim = onAchievementsToClaim;
            if (notification != null)
                notification.SetActive(false);
        }
    }

    void Start()
    {
        if (!AchievementsManager.instance.AchievementsDisabled)
        {
            onAchievementsToClaim(AchievementsManager.instance.achievementsToClaim);
        }
    }

    /// <summary>
    /// Zero hides the badge; any other count shows it, with the number as text.
    /// </summary>
    void onAchievementsToClaim(int claim)
    {
        if (!AchievementsManager.instance.AchievementsDisabled)
        {
            if (claim == 0 && notification != null)
                notification.SetActive(false);
            else
            {
                if (notification != null)
                    notification.SetActive(true);
                if (claimCount != null)
                    claimCount.text = claim.ToString();
            }
        }
    }
}
