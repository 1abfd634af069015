/*
 * Keeps the campaign's missions and the player's saved progress for two difficulties, each a list
 * of levels holding missions. currentLevel and currentMissions index the selected mission, and
 * difficulty picks which lists the getters and the star and record helpers read. GameManager
 * reports a finished run through CompleteMission, which updates the mission's record and stars,
 * opens the next mission or level and saves; the Start methods move the selection and load a
 * scene. Progress is stored as XML strings in PlayerPrefs and rebuilt with defaults when nothing
 * can be read.
 */
using UnityEngine;
using System.Collections.Generic;
using WelbeVel.Serialize;
using WelbeVel.Menus;
using UnityEngine.SocialPlatforms;


public class LevelManager : WelbeVel.Singleton<LevelManager> {

    [System.Serializable]
    public class LevelMissions
    {
        public Mission[] missions;
        public int starsToComplete;
    }

    [System.Serializable]
    public class LevelRecord {
        [System.Serializable]
        public class MissionRecord {
            public int missionIndex;
            public float record = -1;
            public int starsScore;
            public bool interactable;
            public bool unlocked;
        }
        public List<MissionRecord> missionRecord;
        public bool unlocked;
        public bool levelCompleted;
        /// <summary>
        /// Mean of the level's mission records, kept as the level's best and reported to the
        /// leaderboard.
        /// </summary>
        public float levelRecord;
    }

    public enum Difficulty
    {
        easy,
        hard
    }

    public List<LevelMissions> levelMissionsEasy;
    public List<LevelMissions> levelMissionsHard;

    public Difficulty difficulty;

    /// <summary>
    /// Index of the selected mission within the level at currentLevel.
    /// </summary>
    public int currentMissions;
    public int currentLevel;

    public List <LevelRecord> levelRecordsEasy;
    public List<LevelRecord> levelRecordsHard;

    protected override void Awake ()
	{
	    base.Awake();

        Load();
    }

    /// <summary>
    /// recordTime is the elapsed time and currentTime the timer's remaining value, as
    /// GameManager.GameFinish passes them.
    /// </summary>
    public void CompleteMission(float recordTime, float currentTime, Difficulty difficulty)
    {
        switch (difficulty)
        {
            case Difficulty.easy:
                CompleteMissionEasy(currentLevel, currentMissions, recordTime, currentTime);
                break;
            case Difficulty.hard:
                CompleteMissionHard(currentLevel, currentMissions, recordTime, currentTime);
                break;
            default:
                break;
        }
    }

    public void CompleteMissionEasy(int level, int mission, float recordTime, float currentTime)
    {
        LevelMissions lm = levelMissionsEasy[level];
        Mission m = lm.missions[mission];

        List<LevelRecord.MissionRecord> missionsRecord = levelRecordsEasy[level].missionRecord;
        LevelRecord.MissionRecord missionRecord = levelRecordsEasy[level].missionRecord[mission];

        // Completing a mission opens the next one in the level; completing the last one marks the
        // level completed.
        if (mission + 1 < missionsRecord.Count)
            missionsRecord[mission + 1].interactable = true;
        else
            levelRecordsEasy[level].levelCompleted = true;
              
        missionRecord.unlocked = true;
        missionRecord.interactable = true;

        // Stars change only when the time beats the stored record, so a slower run keeps the
        // earlier stars; e.g. 20 seconds left against a recordTime of 30 gives 2.
        if (recordTime < missionRecord.record)
        {
            missionRecord.record = recordTime;
            missionRecord.starsScore = Mathf.Clamp(Mathf.RoundToInt((currentTime / m.recordTime) * 3), 0, 3);
        }

        // The level is done once the stars reach starsToComplete and every mission has been
        // completed; e.g. needing 7 with missions scoring 3, 2 and 2 passes.
        if (lm.starsToComplete - GetTotalStars(level) <= 0 &&  IsMissionCompleted(missionsRecord))
        {
            // The last level has no successor to unlock, but its record is still updated.
            if (level + 1 < levelRecordsEasy.Count)
            { 
                levelRecordsEasy[level + 1].unlocked = true;
                levelRecordsEasy[level + 1].missionRecord[0].interactable = true;
            }

            // For mission records 40, 50 and 60 the level record is 50, which beats the
            // float.MaxValue default.
            float record = GetLevelRecord(level);

            if (record < levelRecordsEasy[level].levelRecord)
            {
                levelRecordsEasy[level].levelRecord = record;

                // The score sent is the mean truncated to a whole number, to the board looked up
                // from the difficulty's prefix plus the level number.
                Social.ReportScore((long)levelRecordsEasy[level].levelRecord, SocialManager.instance.GetLeaderBoardID(GameData.instance.highScorePrefixEasy + level.ToString()), SaveHighScore);
            }
        }

        AnalyticsManager.instance.CreateEvent("Level completed", "Level: " + level + "Mission: " + mission);
        // Progress passed is level times mission, e.g. 6 for level 2 mission 3, and 0 for anything
        // in level 0 or a level's first mission.
        AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.CompleteLevel, level * mission, true);

        Save();
    }

    public void CompleteMissionHard(int level, int mission, float recordTime, float currentTime)
    {
        // Mirrors CompleteMissionEasy step for step with the hard lists and prefix; GetTotalStars
        // and GetLevelRecord read whichever lists the difficulty field selects.
        LevelMissions lm = levelMissionsHard[level];
        Mission m = lm.missions[mission];

        List<LevelRecord.MissionRecord> missionsRecord = levelRecordsHard[level].missionRecord;
        LevelRecord.MissionRecord missionRecord = levelRecordsHard[level].missionRecord[mission];

        if (mission + 1 < missionsRecord.Count)
            missionsRecord[mission + 1].interactable = true;
        else
            levelRecordsHard[level].levelCompleted = true;

        missionRecord.unlocked = true;
        missionRecord.interactable = true;

        if (recordTime < missionRecord.record)
        {
            missionRecord.record = recordTime;
            missionRecord.starsScore = Mathf.Clamp(Mathf.RoundToInt((currentTime / m.recordTime) * 3), 0, 3);
        }

        if (lm.starsToComplete - GetTotalStars(level) <= 0 && IsMissionCompleted(missionsRecord))
        {
            if (level + 1 < levelRecordsHard.Count)
            {
                levelRecordsHard[level + 1].unlocked = true;
                levelRecordsHard[level + 1].missionRecord[0].interactable = true;
            }

            float record = GetLevelRecord(level);

            if (record < levelRecordsHard[level].levelRecord)
            {
                levelRecordsHard[level].levelRecord = record;

                Social.ReportScore((long)levelRecordsHard[level].levelRecord, SocialManager.instance.GetLeaderBoardID(GameData.instance.highScorePrefixHard + level.ToString()), SaveHighScore);
            }
        }

        AnalyticsManager.instance.CreateEvent("Level completed", "Level: " + level + "Mission: " + mission);
        AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.CompleteLevel, level * mission, true);

        Save();
    }

    public void SaveHighScore(bool _success)
    {
        if (_success)
        {
            Debug.Log("---------saved highScore---------");
        }
    }

    /// <summary>
    /// Moves to the next mission in the level when there is one, otherwise to mission 0 of the next
    /// level if it is unlocked, otherwise back to the main menu.
    /// </summary>
    public void StartEasyMission()
    {
        MenuManager.instance.CloseAllMenus();

        if (currentMissions + 1 < levelRecordsEasy[currentLevel].missionRecord.Count)
        {
            currentMissions++;
            LoadingScreen.instance.Load(GameData.instance.gameSceneName);
        }
        else
        {
            if (currentLevel + 1 < levelRecordsEasy.Count && levelRecordsEasy[currentLevel+1].unlocked)
            {
                currentLevel++;
                currentMissions = 0;

                LoadingScreen.instance.Load(GameData.instance.gameSceneName);
            }
            else
            {
                LoadingScreen.instance.Load(GameData.instance.mainMenuSceneName);
            }
        }
    }

    public void StartHardMission()
    {
        MenuManager.instance.CloseAllMenus();

        if (currentMissions + 1 < levelRecordsHard[currentLevel].missionRecord.Count)
        {
            currentMissions++;
            LoadingScreen.instance.Load(GameData.instance.gameSceneName);
        }
        else
        {
            if (currentLevel + 1 < levelRecordsHard.Count && levelRecordsHard[currentLevel + 1].unlocked)
            {
                currentLevel++;
                currentMissions = 0;

                LoadingScreen.instance.Load(GameData.instance.gameSceneName);
            }
            else
            {
                LoadingScreen.instance.Load(GameData.instance.mainMenuSceneName);
            }
        }
    }

    public void StartNextMission()
    {
        // An unexpected difficulty value falls back to easy, as in the getters below.
        switch (difficulty)
        {
            case Difficulty.easy:
                StartEasyMission();
                break;
            case Difficulty.hard:
                StartHardMission();
                break;
            default:
                StartEasyMission();
                break;
        }
    }

    /// <summary>
    /// True only when every record is unlocked, that is completed at least once; an empty list
    /// returns true.
    /// </summary>
    public bool IsMissionCompleted (List<LevelRecord.MissionRecord> missionRecords)
    {
        foreach (LevelRecord.MissionRecord m in missionRecords)
        {
            if (!m.unlocked)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Selects a mission without checking its interactable flag, then loads the game scene, where
    /// GameManager builds it through GetMission.
    /// </summary>
    public void StartMission(int level, int missionIndex)
    {
        MenuManager.instance.CloseAllMenus();

        currentMissions = missionIndex;
        currentLevel = level;

        LoadingScreen.instance.Load(GameData.instance.gameSceneName);
    }

    public Mission GetMission()
    {
        switch(difficulty)
        {
            case Difficulty.easy:
                return levelMissionsEasy[currentLevel].missions[currentMissions];
            case Difficulty.hard:
                return levelMissionsHard[currentLevel].missions[currentMissions];
            default:
                return levelMissionsEasy[currentLevel].missions[currentMissions];
        }
    }

    public Mission GetMission(int level, int missionIndex)
    {
        switch (difficulty)
        {
            case Difficulty.easy:
                return levelMissionsEasy[level].missions[missionIndex];
            case Difficulty.hard:
                return levelMissionsHard[level].missions[missionIndex];
            default:
                return levelMissionsEasy[level].missions[missionIndex];
        }
    }

    /// <summary>
    /// GameManager reads this right after CompleteMission, so it already includes a record just
    /// set.
    /// </summary>
    public float GetMissionRecord()
    {
        switch (difficulty)
        {
            case Difficulty.easy:
                return levelRecordsEasy[currentLevel].missionRecord[currentMissions].record;
            case Difficulty.hard:
                return levelRecordsHard[currentLevel].missionRecord[currentMissions].record;
            default:
                return levelRecordsEasy[currentLevel].missionRecord[currentMissions].record;
        }
    }

    public float GetMissionRecord(int level, int mission)
    {
        switch (difficulty)
        {
            case Difficulty.easy:
                return levelRecordsEasy[level].missionRecord[mission].record;
            case Difficulty.hard:
                return levelRecordsHard[level].missionRecord[mission].record;
            default:
                return levelRecordsEasy[level].missionRecord[mission].record;
        }
    }

    /// <summary>
    /// Stars still missing before the level's threshold, never below 0; a threshold of 7 with 5
    /// earned gives 2, with 9 earned gives 0.
    /// </summary>
    public int GetNeededStars(int level)
    {
        switch (difficulty)
        {
            case Difficulty.easy:
                return Mathf.Max(levelMissionsEasy[level].starsToComplete - GetTotalStars(level), 0);
            case Difficulty.hard:
                return Mathf.Max(levelMissionsHard[level].starsToComplete - GetTotalStars(level), 0);
            default:
                return Mathf.Max(levelMissionsEasy[level].starsToComplete - GetTotalStars(level), 0);
        }
    }

    public int GetTotalStars(int level)
    {
        List<LevelRecord.MissionRecord> missonRecords = null;

        switch (difficulty)
        {
            case Difficulty.easy:
                missonRecords = levelRecordsEasy[level].missionRecord;
                break;
            case Difficulty.hard:
                missonRecords = levelRecordsHard[level].missionRecord;
                break;
            default:
                missonRecords = levelRecordsEasy[level].missionRecord;
                break;
        }

        int total = 0;

        for(int i = 0; i < missonRecords.Count; i++)
        {
            total += missonRecords[i].starsScore;
        }

        return total;
    }

    /// <summary>
    /// Averages all the level's mission records, so any still at float.MaxValue dominates the mean,
    /// and an empty list gives 0 / 0, which is NaN.
    /// </summary>
    public float GetLevelRecord(int level)
    {
        List<LevelRecord.MissionRecord> missonRecords = null;

        switch (difficulty)
        {
            case Difficulty.easy:
                missonRecords = levelRecordsEasy[level].missionRecord;
                break;
            case Difficulty.hard:
                missonRecords = levelRecordsHard[level].missionRecord;
                break;
            default:
                missonRecords = levelRecordsEasy[level].missionRecord;
                break;
        }

        float total = 0;

        for (int i = 0; i < missonRecords.Count; i++)
        {
            total += missonRecords[i].record;
        }

        return total / missonRecords.Count;
    }

    /// <summary>
    /// Both difficulties are written together, under separate keys.
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetString("LevelEasyRecord", SerializeToString.XmlSerializeToString(levelRecordsEasy));
        PlayerPrefs.SetString("LevelHardRecord", SerializeToString.XmlSerializeToString(levelRecordsHard));
    }

    /// <summary>
    /// A list that deserializes to null is rebuilt from the authored missions and saved; a list
    /// that loads is used as stored, not matched against the current mission lists.
    /// </summary>
    public void Load()
    {   
        levelRecordsEasy = SerializeToString.XmlDeserializeFromString<List<LevelRecord>>(PlayerPrefs.GetString("LevelEasyRecord"));
        levelRecordsHard = SerializeToString.XmlDeserializeFromString<List<LevelRecord>>(PlayerPrefs.GetString("LevelHardRecord"));

        if (levelRecordsEasy == null)
            CreateEasyDefaultMissions();

        if (levelRecordsHard == null)
            CreateHardDefaultMissions();
    }

    /// <summary>
    /// Only level 0 is unlocked and only its first mission interactable, and every record starts at
    /// float.MaxValue so any first result beats it.
    /// </summary>
    void CreateEasyDefaultMissions()
    {   
        levelRecordsEasy = new List<LevelRecord>();

        for (int i = 0; i < levelMissionsEasy.Count; i++)
        {
            LevelMissions  lm = levelMissionsEasy[i];

            LevelRecord levelRecord = new LevelRecord();
            levelRecord.levelRecord = float.MaxValue;

            if (i == 0)
                levelRecord.unlocked = true;

            levelRecord.missionRecord = new List<LevelRecord.MissionRecord>();

            for (int j = 0; j < lm.missions.Length; j++)
            {
                LevelRecord.MissionRecord missionRecord = new LevelRecord.MissionRecord();

                if (i == 0 && j == 0)
                    missionRecord.interactable = true;

                missionRecord.record = float.MaxValue;
                missionRecord.missionIndex = j;

                levelRecord.missionRecord.Add(missionRecord);
            }

            levelRecordsEasy.Add(levelRecord);
        }

        Save();
    }

    /// <summary>
    /// Same layout as the easy defaults, built from the hard mission lists.
    /// </summary>
    void CreateHardDefaultMissions()
    {   
        levelRecordsHard = new List<LevelRecord>();

        for (int i = 0; i < levelMissionsHard.Count; i++)
        {
            LevelMissions lm = levelMissionsHard[i];

            LevelRecord levelRecord = new LevelRecord();
            levelRecord.levelRecord = float.MaxValue;

            if (i == 0)
                levelRecord.unlocked = true;

            levelRecord.missionRecord = new List<LevelRecord.MissionRecord>();

            for (int j = 0; j < lm.missions.Length; j++)
            {
                LevelRecord.MissionRecord missionRecord = new LevelRecord.MissionRecord();

                if (i == 0 && j == 0)
                    missionRecord.interactable = true;

                missionRecord.record = float.MaxValue;
                missionRecord.missionIndex = j;

                levelRecord.missionRecord.Add(missionRecord);
            }

            levelRecordsHard.Add(levelRecord);
        }

        Save();
    }
}
