/*
 * Exercises LevelManager, GameData and the singleton components directly, without driving. Each
 * test points GAME_PREFS_FILE at a new temp file and resets the EngineHost, so saved values from
 * one test cannot reach another; Restart reuses an existing path to relaunch over saved data.
 * StartLevelManager registers the GameData and LevelManager prefabs before LevelManager.instance
 * is first read, and Complete sets the level and mission before calling CompleteMission. ScoreLog
 * is set as Social.Active so reported scores can be asserted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;
using Object = UnityEngine.Object;

public class ManagerRulesTests
{
    // Records the scores that the game reports, in place of the sign-in platform.
    class ScoreLog : ISocialPlatform, ILocalUser
    {
        /// <summary>
        /// Each ReportScore appends (score, board) in call order; the first test compares the whole
        /// list.
        /// </summary>
        public readonly List<(long score, string board)> scores = new List<(long, string)>();
        public ILocalUser localUser => this;
        public string userName => "tester";
        public string id => "tester";
        public bool authenticated => false;
        /// <summary>
        /// Every callback runs at once; only ReportScore reports success, and the user is never
        /// authenticated.
        /// </summary>
        public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { callback?.Invoke(new IUserProfile[0]); }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
        public void LoadAchievements(Action<IAchievement[]> callback) { callback?.Invoke(new IAchievement[0]); }
        public void ReportScore(long score, string board, Action<bool> callback) { scores.Add((score, board)); callback?.Invoke(true); }
        public ILeaderboard CreateLeaderboard() { return null; }
        public void ShowAchievementsUI() { }
    }

    static string NewPrefs()
    {
        // The "N" format gives 32 hex digits without dashes, a unique file name per call.
        string path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
        Environment.SetEnvironmentVariable("GAME_PREFS_FILE", path);
        // The variable is set before Reset so the host reads prefs from the new path.
        EngineHost.Reset();
        return path;
    }

    /// <summary>
    /// Unlike NewPrefs this keeps the file, so values written by Save are loaded again.
    /// </summary>
    static void Restart(string prefsPath)
    {
        Environment.SetEnvironmentVariable("GAME_PREFS_FILE", prefsPath);
        EngineHost.Reset();
    }

    /// <summary>
    /// One Mission prefab per record time, so the count of times is the count of missions.
    /// </summary>
    static LevelManager.LevelMissions Level(int starsToComplete, params float[] recordTimes)
    {
        return new LevelManager.LevelMissions
        {
            starsToComplete = starsToComplete,
            missions = recordTimes.Select(t => EngineHost.CreatePrefab("Mission", go => go.AddComponent<Mission>().recordTime = t).GetComponent<Mission>()).ToArray(),
        };
    }

    // Level 0: two missions with record time 30 s, 5 stars to complete; level 1: one mission.
    static LevelManager StartLevelManager()
    {
        EngineHost.RegisterPrefab("Singleton/GameData", EngineHost.CreatePrefab("GameData", go =>
        {
            var data = go.AddComponent<GameData>();
            data.highScorePrefixEasy = "easy_";
            data.highScorePrefixHard = "hard_";
        }));
        EngineHost.RegisterPrefab("Singleton/LevelManager", EngineHost.CreatePrefab("LevelManager", go =>
        {
            var lm = go.AddComponent<LevelManager>();
            lm.levelMissionsEasy = new List<LevelManager.LevelMissions> { Level(5, 30f, 30f), Level(3, 40f) };
            // The hard list holds one level: a single mission with record 50 s, needing 2 stars.
            lm.levelMissionsHard = new List<LevelManager.LevelMissions> { Level(2, 50f) };
        }));
        // Global IDs use the same prefixes plus level index as the high-score names; Android_ID is
        // the board name expected in reported scores.
        new GameObject("Social").AddComponent<SocialManager>().LeaderBoards = new List<LeaderBoard>
        {
            new LeaderBoard { Global_ID = "easy_0", Android_ID = "board_easy_0" },
            new LeaderBoard { Global_ID = "hard_0", Android_ID = "board_hard_0" },
        };
        return LevelManager.instance;
    }

    /// <summary>
    /// Always completes on easy; the hard case calls CompleteMission itself.
    /// </summary>
    static void Complete(LevelManager manager, int level, int mission, float elapsed, float remaining)
    {
        manager.currentLevel = level;
        manager.currentMissions = mission;
        manager.CompleteMission(elapsed, remaining, LevelManager.Difficulty.easy);
    }

    [Fact]
    public void CompletingMissionsKeepsBestRecordAndUnlocksNextLevelOnlyWithEnoughStars()
    {
        NewPrefs();
        var social = new ScoreLog();
        Social.Active = social;
        LevelManager manager = StartLevelManager();
        // Holds the live list, so later assertions see each record updated in place.
        List<LevelManager.LevelRecord.MissionRecord> level0 = manager.levelRecordsEasy[0].missionRecord;

        Assert.True(manager.levelRecordsEasy[0].unlocked && level0[0].interactable);
        Assert.False(level0[1].interactable);
        Assert.False(manager.levelRecordsEasy[1].unlocked);
        Assert.Equal(5, manager.GetNeededStars(0));

        // 25 s left of a 30 s record: 2.5 stars, rounded half to even.
        Complete(manager, 0, 0, 20f, 25f);
        // The record keeps the elapsed time, 20 s, not the remaining time.
        Assert.Equal(20f, level0[0].record);
        Assert.Equal(2, level0[0].starsScore);
        Assert.True(level0[0].unlocked);
        Assert.True(level0[1].interactable);
        // Not completed yet, since mission 1 of level 0 is still unplayed.
        Assert.False(manager.levelRecordsEasy[0].levelCompleted);

        // A slower run keeps the better record and its stars.
        Complete(manager, 0, 0, 28f, 2f);
        Assert.Equal(20f, level0[0].record);
        Assert.Equal(2, level0[0].starsScore);

        // A faster run: stars are clamped to 3.
        Complete(manager, 0, 0, 10f, 60f);
        Assert.Equal(10f, level0[0].record);
        Assert.Equal(3, level0[0].starsScore);
        // Needed stars drop to 5 - 3 = 2.
        Assert.Equal(2, manager.GetNeededStars(0));

        // Last mission done with 0.5 stars (rounds to 0): 3 of 5 stars, next level stays locked.
        Complete(manager, 0, 1, 14f, 5f);
        Assert.Equal(0, level0[1].starsScore);
        Assert.True(manager.levelRecordsEasy[0].levelCompleted);
        Assert.False(manager.levelRecordsEasy[1].unlocked);
        Assert.False(manager.levelRecordsEasy[1].missionRecord[0].interactable);
        // Still 3 + 0 = 3 of 5, so 2 remain needed.
        Assert.Equal(2, manager.GetNeededStars(0));
        // Finishing the level without enough stars reports no score.
        Assert.Empty(social.scores);

        // Replaying it faster reaches 6 stars: level 1 opens and the mean record (10+12)/2 is reported.
        Complete(manager, 0, 1, 12f, 30f);
        Assert.Equal(3, level0[1].starsScore);
        // 3 + 3 = 6 stars reaches the 5 required, leaving 0 needed.
        Assert.Equal(0, manager.GetNeededStars(0));
        Assert.True(manager.levelRecordsEasy[1].unlocked);
        Assert.True(manager.levelRecordsEasy[1].missionRecord[0].interactable);
        Assert.Equal(11f, manager.levelRecordsEasy[0].levelRecord);
        // The level record is reported once, as a long, to the Android board ID.
        Assert.Equal(new[] { (11L, "board_easy_0") }, social.scores);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void MissionRecordsSurviveSaveAndAFreshLoad()
    {
        string prefs = NewPrefs();
        LevelManager manager = StartLevelManager();
        Complete(manager, 0, 0, 20f, 25f);
        // Level stays 0 from Complete; only difficulty and mission change.
        manager.difficulty = LevelManager.Difficulty.hard;
        manager.currentMissions = 0;
        // 40 s left of the 50 s hard record gives 2.4 stars, stored as 2; the single mission also
        // sets the level record to 33.
        manager.CompleteMission(33f, 40f, LevelManager.Difficulty.hard);
        // Save writes to the prefs file that Restart reopens.
        manager.Save();

        Restart(prefs);
        LevelManager fresh = StartLevelManager();
        Assert.NotSame(manager, fresh);
        Assert.Equal(20f, fresh.levelRecordsEasy[0].missionRecord[0].record);
        Assert.Equal(2, fresh.levelRecordsEasy[0].missionRecord[0].starsScore);
        Assert.True(fresh.levelRecordsEasy[0].missionRecord[1].interactable);
        // A mission never completed keeps float.MaxValue as its record, while its unlocked state
        // is still restored.
        Assert.Equal(float.MaxValue, fresh.levelRecordsEasy[0].missionRecord[1].record);
        Assert.Equal(33f, fresh.levelRecordsHard[0].missionRecord[0].record);
        Assert.Equal(2, fresh.levelRecordsHard[0].missionRecord[0].starsScore);
        Assert.Equal(33f, fresh.levelRecordsHard[0].levelRecord);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DuplicateSingletonsInASceneLeaveOnlyTheFirst()
    {
        NewPrefs();
        AnalyticsManager first = null, second = null, found = null;
        EngineHost.RegisterScene(0, "Start", () =>
        {
            first = new GameObject("First").AddComponent<AnalyticsManager>();
            second = new GameObject("Second").AddComponent<AnalyticsManager>();
            found = AnalyticsManager.instance;
        });
        EngineHost.LoadScene(0);
        // Destruction is checked only after a Step has run.
        EngineHost.Step();
        Assert.Same(first, found);
        // Unity's overloaded == reports a destroyed object as null, which a plain null assertion
        // would not.
        Assert.True(second.gameObject == null);
        Assert.True(first != null);

        // A copy that wakes once the instance is set removes its GameObject.
        GameObject late = new GameObject("Late");
        late.AddComponent<AnalyticsManager>();
        EngineHost.Step();
        // The whole GameObject is gone, not just the component.
        Assert.True(late == null);
        Assert.Same(first, AnalyticsManager.instance);
    }

    [Fact]
    public void SingletonComesFromItsPrefabAndSurvivesSceneLoads()
    {
        NewPrefs();
        GameObject prefab = EngineHost.CreatePrefab("AnalyticsManager", go =>
        {
            go.AddComponent<AnalyticsManager>();
            go.AddComponent<BoxCollider>();
        });
        EngineHost.RegisterPrefab("Singleton/AnalyticsManager", prefab);

        AnalyticsManager instance = AnalyticsManager.instance;
        // The instance is a clone of the prefab; the BoxCollider proves it came from it.
        Assert.NotSame(prefab, instance.gameObject);
        Assert.NotNull(instance.GetComponent<BoxCollider>());

        EngineHost.RegisterScene(1, "Next", () => { });
        EngineHost.LoadScene(1);
        // The same instance is still alive and returned after a scene load.
        Assert.True(instance != null);
        Assert.Same(instance, AnalyticsManager.instance);
    }

    [Fact]
    public void MoneyAndCoinsNeverGoNegativeAndFreeCoinWaits()
    {
        NewPrefs();
        GameData data = GameData.instance;
        // Fresh prefs start with no money.
        Assert.Equal(0, data.totalmoney);

        data.AddMoney(300);
        data.AddMoney(-120);
        Assert.Equal(180, data.totalmoney);
        // AddMoney also stores the total in PlayerPrefs.
        Assert.Equal(180, PlayerPrefs.GetInt("totalmoney"));
        data.AddMoney(-500);
        // Taking 500 from 180 floors at 0 instead of -320, in both the field and PlayerPrefs.
        Assert.Equal(0, data.totalmoney);
        Assert.Equal(0, PlayerPrefs.GetInt("totalmoney"));

        data.totalCoins = 4;
        // 4 - 10 = -6 goes through the totalCoins setter, which leaves 0.
        data.totalCoins -= 10;
        Assert.Equal(0, data.totalCoins);

        // True on fresh prefs; after one free coin it turns false, so another must wait.
        Assert.True(data.LastTimeFreeCoin());
        data.AddFreeCoin();
        Assert.Equal(1, data.totalCoins);
        Assert.False(data.LastTimeFreeCoin());
    }
}
