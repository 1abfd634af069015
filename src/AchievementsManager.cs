/*
 * Tracks local achievement progress, saves it to PlayerPrefs and mirrors it to the platform's
 * social achievements. Game code feeds progress through ProgressAchievement, which updates
 * matching entries, reports the amount to the platform and raises onNotification once an entry
 * fills its span; each call that is not disabled ends in Save. Awake loads saved state and hooks
 * scene changes, where accumulated distance and play time are reported as absolute totals.
 * AltStart then pulls the platform's list into SyncedAchievements, counts unlocked but unclaimed
 * rewards and raises OnAchievementsLoaded and onAchievementsToClaim. AchievementsDisabled stops
 * the progress and sync paths early.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;
using WelbeVel;
using WelbeVel.Menus;
using WelbeVel.Serialize;

public class AchievementsManager : Singleton<AchievementsManager>
{
    public enum AchievementsType { none = 0, ParkCar, SwitchGear, TakeDamage, RewindTime, CompleteLevel, DriveDistance, PlayMinutes, BuyACar, BuyIAP, Lose, Win, ChangeSettings, ClaimAchievement, FacebookShare }
    public enum AchievementState { HIDDEN, REVEALED, UNLOCKED }

    /// <summary>
    /// Progress for one achievement: points counts towards the span endPoints minus startPoints,
    /// and notificationShown limits the notification to a single raise.
    /// </summary>
    [Serializable]
    public class Achievement
    {
        public string GlobalID;
        public AchievementsType type;
        public string name;
        public string description;
        public int reward;

        public int startPoints;
        public int endPoints;
        public bool Completed;
        public bool rewardClaimed;

        public int points;
        public bool notificationShown;
    }
    /// <summary>
    /// One entry from the platform's list, linked to the local Achievement whose GlobalID the
    /// platform id maps to.
    /// </summary>
    [System.Serializable]
    public class SocialAchievement
    {
        public string id = string.Empty;
        public AchievementState state;
        public double percentCompleted;
        public DateTime lastReportedDate;
        public Achievement myAchievement;
    }

    public List< Achievement> achievements = new List<Achievement>();
    public bool AchievementsDisabled;
    public List<SocialAchievement> SyncedAchievements;
    public Action<Achievement> onNotification;
    /// <summary>
    /// Raised with the number of unlocked achievements whose reward has not been claimed.
    /// </summary>
    public Action<int> onAchievementsToClaim;
    public Action OnAchievementsLoaded;
    private int _achievementsToClaim = 0;

    /// <summary>
    /// Assigning through this property raises onAchievementsToClaim; OnAchievements writes the
    /// backing field directly and raises the event once after counting.
    /// </summary>
    public int achievementsToClaim
    {
        get
        {
            return _achievementsToClaim;
        }
        set
        {
            _achievementsToClaim = value;
            if (onAchievementsToClaim != null)
                onAchievementsToClaim(value);
        }
    }
    /// <summary>
    /// totalTime holds seconds of play accumulated at each scene change; startTime is the Time.time
    /// of the last accumulation.
    /// </summary>
    float totalTime = 0;
    float startTime = 0;
    float totalDistance = 0;
    /// <summary>
    /// The setter adds rather than assigns: DrivenDistance = 3 on a total of 10 makes it 13, so
    /// callers pass each new stretch of distance.
    /// </summary>
    public float DrivenDistance
    {
        get
        {
            return totalDistance;
        }
        set
        {
            totalDistance += value;
        }
    }
    
	private void ShowMessage(string message)
	{
		MessageMenu messageMenu = MenuManager.instance.OpenMenu(failToConnectMenu, false, true).menu.GetComponent<MessageMenu>();
		messageMenu.message = message;
	}
	protected override void Awake()
    {
        base.Awake();
        Load();
        LoadingScreen.instance.onSceneChanged += OnSceneChanged;

        startTime = Time.time;
    }
    
    public void AltStart()
    {
        if (instance.AchievementsDisabled)
            return;
        // Passing none with zero points adds nothing, but still runs the notification check for
        // entries of type none and writes the loaded state through Save before syncing.
        ProgressAchievement(AchievementsType.none, 0, false);
        GetSocialAchievements();

    }

    public void GetSocialAchievements()
    {
        if(instance.AchievementsDisabled)
            return;
        Social.LoadAchievements(OnAchievements);
    }
    public int failToConnectMenu;
    void OnAchievements(IAchievement[] Iachievements)
    {
        if (instance.AchievementsDisabled)
            return;
        // The list is emptied before the null and empty checks, so an empty result leaves no
        // synced entries, keeps the previous claim count and raises neither event.
        if (SyncedAchievements == null)
        {
            SyncedAchievements = new List<SocialAchievement>();
        }
        else
        {
            SyncedAchievements.Clear();
        }            

        if (Iachievements == null) return;
        if (Iachievements.Length == 0) return;
        _achievementsToClaim = 0;
        Debug.Log("Got " + Iachievements.Length + " achievement instances");
        for (int i = 0; i < Iachievements.Length; i++)
        {
            SocialAchievement syncAch = new SocialAchievement();
            syncAch.id = Iachievements[i].id;
            syncAch.percentCompleted = Iachievements[i].percentCompleted;
            syncAch.lastReportedDate = Iachievements[i].lastReportedDate;
            // Platform ids with no GlobalID mapping, and GlobalIDs with no local entry, are
            // skipped and never added.
            string GlobalID = SocialManager.instance.GetAchievementGlobalID(syncAch.id);
            if (GlobalID == string.Empty)
                continue;
            syncAch.myAchievement = achievements.Find(item => item.GlobalID == GlobalID);
            if (syncAch.myAchievement == null)
                continue;
            // Completed takes precedence over hidden; only completed entries with rewardClaimed
            // false add to the claim count.
            if (Iachievements[i].completed)
            { syncAch.state = AchievementState.UNLOCKED; if (!syncAch.myAchievement.rewardClaimed) _achievementsToClaim++; }
            else if (Iachievements[i].hidden)
                syncAch.state = AchievementState.HIDDEN;
            else
                syncAch.state = AchievementState.REVEALED;
            SyncedAchievements.Add(syncAch);
        }

        if (OnAchievementsLoaded != null)
            OnAchievementsLoaded();
        if (onAchievementsToClaim != null)
            onAchievementsToClaim(_achievementsToClaim);
    }

    public virtual void ProgressAchievement(AchievementsType type, int points, bool reset = false)
    {
        if (AchievementsDisabled)
            return;
        foreach (Achievement k in achievements)
        {
            if (k.type == type)
            {
                if (reset)
                    k.points = 0;
                // Each call adds at most the span: with startPoints 5, endPoints 20 and points 12,
                // 12 is added locally and 12 minus 5 = 7 is reported; points below startPoints add
                // locally but report nothing.
                k.points += Mathf.Clamp(points, 0, k.endPoints - k.startPoints);                
                if (points >= k.startPoints)
                    HandleAchievement(k, points - k.startPoints, reset);             
                // notificationShown is saved with the entry, so the notification fires once across
                // sessions, and a reset does not clear it.
                if (k.points >= k.endPoints - k.startPoints && !k.notificationShown)
                {
                    k.notificationShown = true;
                    if (onNotification != null)
                        onNotification(k);
                }
            }
        }
        Save();
    }

    void HandleAchievement(Achievement achievement, int points, bool overwrite = false)
    {
        if (instance.AchievementsDisabled)
            return;
        // Nothing is reported while the local user is not signed in; the caller has already
        // updated the local points.
        if (!Social.localUser.authenticated)
            return;
        Debug.Log(SocialManager.instance.GetAchievementID(achievement.GlobalID) + ". overwrite :" + overwrite);
        if (overwrite)
        {
            // Overwrite sends an absolute percentage: with endPoints 50 and points 20, each point
            // is worth 2 percent and 40 is reported.
            float value = 100 / (float)achievement.endPoints;
            Social.ReportProgress(SocialManager.instance.GetAchievementID(achievement.GlobalID), (int)(points * value), (bool success) =>
            {
                if (!success)
                    Debug.Log("overwrite Achievement was" + success);
            });
        }
        else if (!overwrite)
        {
            // Without overwrite the amount goes to Google Play Games as increment steps, so this
            // branch depends on that platform.
            GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(SocialManager.instance.GetAchievementID(achievement.GlobalID), points, (bool success) =>
            {
                if (!success)
                    Debug.Log("incremental Achievement was" + success);

            });
        }
    }
    void OnSceneChanged(string sceneName)
    {
        if (instance.AchievementsDisabled)
            return;
        Debug.Log(sceneName + ": is loaded");

        // Distance and minutes are passed with reset true, so each scene change replaces the local
        // points with the running total instead of adding to them.
        ProgressAchievement(AchievementsType.DriveDistance, (int)totalDistance, true);
        float currentTime = Time.time;

        totalTime += currentTime - startTime;
        startTime = currentTime;
        // The cast applies before the division, so whole seconds are divided as integers: 125.7
        // seconds gives 125 / 60 = 2 minutes.
        int minutes = (int)totalTime / 60;

        ProgressAchievement(AchievementsType.PlayMinutes, minutes, true);

        Save();

        Debug.LogWarning("Total time : " + totalTime);
    }
    public virtual void Save()
    {
        PlayerPrefs.SetString("Achievements", SerializeToString.XmlSerializeToString(achievements));
        PlayerPrefs.SetFloat("TotalDistanceDriven", totalDistance);
        PlayerPrefs.SetFloat("TotalPlayedTime", totalTime);
    }
    public virtual void Load()
    {
        // When deserialization yields null, the list already on the component is kept, and a new
        // empty list is used only if that is null too.
        achievements = SerializeToString.XmlDeserializeFromString<List<Achievement>>(PlayerPrefs.GetString("Achievements")) ?? achievements ?? new List<Achievement>();
        totalDistance = PlayerPrefs.GetFloat("TotalDistanceDriven", 0);
        totalTime = PlayerPrefs.GetFloat("TotalPlayedTime", 0);
    }

}
