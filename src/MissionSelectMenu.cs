using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using WelbeVel.Menus;

/// <summary>
/// Mission select menu will setup the scroll view for the mission selection
/// each level has a set of buttons with there own stars or coins are set on to signify if 
/// a player has won a mission or if the player can win a free coin for the next level
/// </summary>
public class MissionSelectMenu : MonoBehaviour, IMenuActive
{
    // the scroll rect
    public ScrollRect scrollRect;

    // the level containers
    public Level[] levels;

    // easy or hard game mode
    public LevelManager.Difficulty difficulty;

    /// <summary>
    /// On start
    /// set levels up
    /// </summary>
    void Start()
    {
        SetupMissionSelect();
    }

    /// <summary>
    /// Create buttons for mission
    /// </summary>
    void SetupMissionSelect()
    {
        // set level manager
        LevelManager levelManager = LevelManager.instance;
        levelManager.difficulty = difficulty;

        // mission counter
        int missionCount = 1;
        int totalBtnsActive = 0;
        // wich level can earn a free coin
        int freeCoinLevel = 0;

        // loop trough levels
        for (int i = 0; i < levels.Length; i++)
        {
            // reference to level
            Level level = levels[i];

            // set difficulty records
            LevelManager.LevelRecord record = levelManager.levelRecordsEasy[i];
            switch (difficulty)
            {
                case LevelManager.Difficulty.easy:
                    record = levelManager.levelRecordsEasy[i];
                    break;
                case LevelManager.Difficulty.hard:
                    record = levelManager.levelRecordsHard[i];
                    break;
                default:
                    record = levelManager.levelRecordsEasy[i];
                    break;
            }

            // loop trough mission buttons
            for (int j = 0; j < level.levelButton.Length; j++)
            {
                // level button
                LevelButton levelButton = level.levelButton[j];
                // mission
                LevelManager.LevelRecord.MissionRecord mission = record.missionRecord[j];

                // set levelbutton info
                levelButton.text.text = missionCount.ToString();

                // if button is unlocked
                // or first level & first mission
                if (mission.interactable || (i == 0 && j == 0))
                {
                    // activate button
                    levelButton.SetButtonActive(true);
                    // set leverl & mission for when button is pressed
                    levelButton.level = i;
                    levelButton.mission = j;
                    // on button clicked
                    levelButton.button.onClick.RemoveAllListeners();
                    levelButton.button.onClick.AddListener(() =>
                    {
                        OnLevelButtonsClick(levelButton);
                    });
                    totalBtnsActive++;
                }
                // if not unlocked 
                else
                {
                    // deactivate button
                    levelButton.SetButtonActive(false);
                }

                // set stars
                levelButton.SetStarsActive(mission.starsScore);

                // next mission number
                missionCount++;
            }

            // if level is unlocked
            if (record.unlocked)
            {
                freeCoinLevel = i;
            }

            // enable locked in pillar
            foreach (GameObject locked in level.locked)
            {
                locked.SetActive(!record.unlocked);
            }
            // enable unlocked in pillar
            foreach (GameObject unLocked in level.unLocked)
            {
                unLocked.SetActive(record.unlocked);
            }

            // leader board button
            level.leaderBoardButton.gameObject.SetActive(true);

            // starcount for level
            level.star.gameObject.SetActive(record.levelCompleted);

            // neded stars for next level
            level.totalstars.text = levelManager.GetNeededStars(i).ToString();

            // set level for leader board button
            level.leaderBoardButton.level = i;
        }

        // check if user can earn a free coins
        if (GameData.instance.LastTimeFreeCoin())
        {
            int number = totalBtnsActive % 10;
            number /= 2;
            levels[freeCoinLevel].coins[number].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// refresh all missions when activated
    /// </summary>
    public void MenuActive()
    {
        SetupMissionSelect();
    }

    /// <summary>
    /// when level button is pressed start misson
    /// </summary>
    /// <param name="levelButton"></param>
    void OnLevelButtonsClick(LevelButton levelButton)
    {
        LevelManager.instance.difficulty = difficulty;
        if (levelButton.mission > 2 && !GameData.instance.gameGotRated && UnityEngine.Random.value > 0.5f)
        {
            MenuManager.instance.MessageBox("Do you like to rate this game?", MessageType.RateMe, () =>
            {
                GameData.instance.gameGotRated = true;
                GameData.instance.Save();
            }, () =>
            {
                LevelManager.instance.StartMission(levelButton.level, levelButton.mission);
            });
        }
        else
        {
            LevelManager.instance.StartMission(levelButton.level, levelButton.mission);
        }
    }

    /// <summary>
    /// class that stores all button 
    /// and pillar info for one level.
    /// </summary>
    [Serializable]
    public class Level
    {
        [Header("Buttons")]
        public LevelButton[] levelButton;
        public LeaderboardButton leaderBoardButton;
        [Header("Pillar")]
        public GameObject[] locked;
        public GameObject[] unLocked;
        [Header("Coins")]
        public GameObject[] coins;
        [Header("Level score")]
        public Image star;
        public Text totalstars;
    }

}
