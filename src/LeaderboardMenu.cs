/*
 * Shows one level's online leaderboard through Unity's Social API. LoadScores(int) remembers the
 * board, signs the user in first if needed, builds the board ID from a difficulty prefix plus the
 * board number, and requests scores. The bool overload receives that result and loads the profiles
 * of the listed users. ShowScores then fills the player summary and one reusable row per score,
 * highlighting the local player's row.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Menus;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class LeaderboardMenu : ScrollMenu, IMenuActive, IMenuInActive
{
    [Header("UI")]
    public Text boardNumberText;
    public Text playerNickName;
    public Text playerPosition;
    public Text playerTime;

    public RawImage profileImage;
    public ScrollRect scrollRect;
    public Color[] rowBackGroundColors;

    public Color normalColor;
    public Color selecedColor;

    public Image loadingIcon;
    [MenuNameAttribute, Header("Menu")]
    public int failToConnectMenu;

    [Header("Prefab")]
    public LeaderboardRow leaderboardRow;

    [Space]
    public int maxResults = 20;

    private List<LeaderboardRow> rows = new List<LeaderboardRow>();
    /// <summary>
    /// -1 means no board has been requested yet; MenuActive only reloads once this holds a real
    /// board.
    /// </summary>
    private int currentBoard = -1;
    private ILeaderboard highScore;

    private bool isloading;
    public LevelManager.Difficulty difficulty;

    void OnAuthencity(bool _success)
    {
        if (_success)
        {
            LoadScores(currentBoard);
        }
        else
        {
            ShowMessage("Fail to login");
        }
        isloading = false;
    }

    private void ShowMessage(string message)
    {
        MenuManager.Menu m = MenuManager.instance.OpenMenu(failToConnectMenu, false, true);
        MessageMenu messageMenu = m.menu.GetComponent<MessageMenu>();
        messageMenu.message = message;
    }

    public void LogOut()
    {
        isloading = false;
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
    }

    public void LoadScores(int boardNumber)
    {
        // Stored first so the sign-in callback and MenuActive can reload this same board.
        this.currentBoard = boardNumber;

        if (Social.localUser.authenticated == false)
        {
            // Returns early; OnAuthencity calls LoadScores again with currentBoard on success or
            // shows an error.
            Social.localUser.Authenticate(OnAuthencity);
            isloading = true;
            return;
        }

        if (loadingIcon != null)
        {
            loadingIcon.gameObject.SetActive(true);
        }

        // Boards are numbered from 0 but shown from 1, so board 0 displays as 1.
        boardNumberText.text = (boardNumber + 1).ToString();
        // Placeholders stay until ShowScores has results.
        playerNickName.text = "-";
        playerPosition.text = "-";
        playerTime.text = "--:--:--";

        highScore = Social.CreateLeaderboard();

        switch (difficulty)
        {
            case LevelManager.Difficulty.easy:
                highScore.id = SocialManager.instance.GetLeaderBoardID(GameData.instance.highScorePrefixEasy + boardNumber.ToString());
                break;
            case LevelManager.Difficulty.hard:
                highScore.id = SocialManager.instance.GetLeaderBoardID(GameData.instance.highScorePrefixHard + boardNumber.ToString());
                break;
            // Any difficulty other than hard uses the easy prefix.
            default:
                highScore.id = SocialManager.instance.GetLeaderBoardID(GameData.instance.highScorePrefixEasy + boardNumber.ToString());
                break;
        }

        // The method group resolves to the private LoadScores(bool) overload, which handles the
        // result.
        highScore.LoadScores(LoadScores);
    }

    void LoadScores(bool done)
    {
        if (done)
        {
            List<string> userIds = new List<string>();

            foreach (IScore score in highScore.scores)
            {
                userIds.Add(score.userID);
            }

            // Profiles are fetched for the listed IDs so rows can show names rather than raw user
            // IDs.
            Social.LoadUsers(userIds.ToArray(), (IUserProfile[] users) =>
            {
                ShowScores(highScore, users);
            });
        }
        else
        {
            ShowMessage("Error retrieving leaderboard");
        }
    }

    IUserProfile FindUser(IUserProfile[] users, string id)
    {
        return Array.Find<IUserProfile>(users, (IUserProfile u) => { return u.id == id; });
    }

    void ShowScores(ILeaderboard highScore, IUserProfile[] users)
    {
        SetRowsActive<LeaderboardRow>(ref rows, false); // rows left from another board
        if (loadingIcon != null)
        {
            loadingIcon.gameObject.SetActive(false);
        }

        // The local player's name is looked up among the loaded profiles, which cover only users
        // listed on the board.
        IUserProfile user = highScore.localUserScore != null ? FindUser(users, highScore.localUserScore.userID) : null;
        playerNickName.text = user != null ? user.userName : "-";

        if (highScore.localUserScore != null)
        {
            // A rank of 0 is treated as no ranking, so the same dashes as a missing score are
            // shown.
            if (highScore.localUserScore.rank == 0)
            {
                playerPosition.text = "-";
                playerTime.text = "--:--:--";
            }
            else
            {
                playerPosition.text = highScore.localUserScore.rank.ToString();
                playerTime.text = UtilityFunctions.FormatedToTime(highScore.localUserScore.value);
            }
        }
        else
        {
            playerPosition.text = "-";
            playerTime.text = "--:--:--";
        }

        for (int i = 0; i < highScore.scores.Length; i++)
        {
            // Row i comes from CreateRowsIfNotExist over the shared rows list that SetRowsActive
            // hid above.
            LeaderboardRow row = CreateRowsIfNotExist<LeaderboardRow>(leaderboardRow, rows, i, scrollRect, rowBackGroundColors);
            row.gameObject.SetActive(true);

            // A matching user ID marks the local player's own row in selecedColor.
            if (highScore.localUserScore != null && highScore.scores[i].userID == highScore.localUserScore.userID)
            {
                row.SetColor(selecedColor);
            }
            else
            {
                row.SetColor(normalColor);
            }

            IUserProfile userProfile = FindUser(users, highScore.scores[i].userID);

            row.positionText.text = highScore.scores[i].rank.ToString();
            // Users whose profile was not returned appear as Player.
            row.nickName.text = userProfile != null ? userProfile.userName : "Player";
            row.time.text = UtilityFunctions.FormatedToTime(highScore.scores[i].value);
        }
    }

    public void MenuInActive()
    {
        isloading = false;
    }

    public void MenuActive()
    {
        // Hides the previous board's rows before reloading.
        SetRowsActive<LeaderboardRow>(ref rows, false);

        if (currentBoard != -1)
        {
            LoadScores(currentBoard);
        }
    }
}
