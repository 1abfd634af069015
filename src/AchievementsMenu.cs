/*
 * Drives the achievements list screen. Opening it shows a loading icon, signs the user in to the
 * social platform if needed, and asks AchievementsManager for achievements. The manager then calls
 * back into ShowAchievements, registered in Awake, which fills one row per synced achievement.
 * Claiming a reward pays it out, marks it claimed, saves, and runs the fetch again so the list is
 * redrawn. Most methods do nothing while achievements are disabled.
 */
using GooglePlayGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using WelbeVel.Menus;

/**
 * Achivemnts menu
 * */
public class AchievementsMenu : ScrollMenu, IMenuActive, IMenuInActive
{

    [Header("Prefab")]
    public AchievementRow rowObject;

    [Header("Data")]
    public ScrollRect scrollRect;
    public Color[] rowBackGroundColors;

    /// <summary>
    /// Rows handed to CreateRowsIfNotExist along with each achievement index on every refresh.
    /// </summary>
    List<AchievementRow> rows = new List<AchievementRow>();

    [Header("Menu")]
    [MenuName]
    public int failToConnectMenu;
    public GameObject loadingIcon;

    /// <summary>
    /// The load callback is set before MenuActive starts a fetch, so the results reach
    /// ShowAchievements.
    /// </summary>
    public void Awake()
    {
        if (!AchievementsManager.instance.AchievementsDisabled)
        {
            AchievementsManager.instance.OnAchievementsLoaded = ShowAchievements;
            MenuActive();
        }
    }

    private void ShowMessage(string message) {
        if (!AchievementsManager.instance.AchievementsDisabled)
        {
            MessageMenu msg = MenuManager.instance.OpenMenu(failToConnectMenu).menu.GetComponent<MessageMenu>();
            msg.message = message;
        }
    }

    /// <summary>
    /// Callback for Social.localUser.Authenticate. On success MenuActive runs again and now takes
    /// the authenticated branch to fetch achievements; on failure the failure menu opens.
    /// </summary>
    public void LogInGooglePlaygames(bool _success)
    {
        if (_success)
            MenuActive();
        else
            ShowMessage("Fail to login");
    }

    public void ShowAchievements()
    {
        if (!AchievementsManager.instance.AchievementsDisabled)
        {
            if (loadingIcon != null)
                loadingIcon.SetActive(false);
            Debug.Log(" Achievement count : " + AchievementsManager.instance.SyncedAchievements.Count + "");
            for (int i = 0; i < AchievementsManager.instance.SyncedAchievements.Count; i++)
            {

                AchievementsManager.SocialAchievement social = AchievementsManager.instance.SyncedAchievements[i];
                AchievementsManager.Achievement achievements = social.myAchievement;
                AchievementRow rw = CreateRowsIfNotExist<AchievementRow>(rowObject, rows, i, scrollRect, rowBackGroundColors);
                rw.gameObject.SetActive(true);
                // Star fill encodes progress: 1 for unlocked and claimed, 0.8 for unlocked but
                // unclaimed, 0 for locked.
                if (social.state == AchievementsManager.AchievementState.UNLOCKED && achievements.rewardClaimed)
                    rw.SetStarsActive(1f);
                else if (social.state == AchievementsManager.AchievementState.UNLOCKED)
                    rw.SetStarsActive(0.8f);
                else
                    rw.SetStarsActive(0f);

                if (social.state == AchievementsManager.AchievementState.UNLOCKED && achievements.rewardClaimed == false)
                {
                    rw.SetClaimButtonActive(true);

                    // Rows are kept across refreshes, so old listeners are cleared first;
                    // otherwise each refresh would stack another claim handler on the same button.
                    rw.claimButtonActive.onClick.RemoveAllListeners();
                    // achievements and rw are declared inside the loop, so each lambda captures
                    // its own row's values rather than those of the last iteration.
                    rw.claimButtonActive.onClick.AddListener(() =>
                    {
                        OnClaimClick(achievements, rw);
                    });
                }
                else
                {
                    rw.SetClaimButtonActive(false);
                }
                rw.description.text = achievements.description;
                rw.reward.text = achievements.reward.ConvertToMoney();
                rw.achievementName.text = achievements.name;

            }
        }
    }


    public void MenuActive()
    {
        if (!AchievementsManager.instance.AchievementsDisabled)
        {
            if (loadingIcon != null)
                loadingIcon.SetActive(true);
            if (!Social.localUser.authenticated)
            {
                Social.localUser.Authenticate(LogInGooglePlaygames);
            }
            else
            {
                AchievementsManager.instance.GetSocialAchievements();
            }
        }
    }

    /// <summary>
    /// Pays the reward, zeroes it and marks it claimed, and swaps the row's buttons at once. It
    /// then saves and calls MenuActive to reload and redraw the whole list.
    /// </summary>
    public void OnClaimClick(AchievementsManager.Achievement achievements, AchievementRow row)
    {
        if (!AchievementsManager.instance.AchievementsDisabled)
        {
            Debug.Log("Achievement Claimed");
            GameData.instance.AddMoney(achievements.reward);
            achievements.reward = 0;
            achievements.rewardClaimed = true;
            row.completed.gameObject.SetActive(false);
            row.claimButtonInActive.gameObject.SetActive(true);
            row.claimButtonActive.gameObject.SetActive(false);
            row.reward.text = "0";
            achievements.notificationShown = false;
            AchievementsManager.instance.Save();
            MenuActive();
        }
    }

    public void OnFaceBookClick()
    {
        Debug.Log("facebookclick");
    }


    public void MenuInActive()
    {
        
    }
}
