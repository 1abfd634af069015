/*
 * Builds the settings, achievements and leaderboard pages. Settings binds two volume sliders, a
 * controls switch and a vibration toggle to one Settings component. The other two pages each get a
 * scroll view, a loading icon, the NoConnection page index for failures, and a row prefab whose
 * setup callback lays out one list entry.
 */
using UnityEngine;
using UnityEngine.UI;
using B = Example.Build;

namespace Example
{
    public static partial class MainMenuScene
    {
        /// <summary>The settings page; public so that a game scene's pause menu can show it too (the controls switch then acts live).</summary>
        public static GameObject Settings(Transform canvas)
        {
            var page = B.Page("Settings", canvas);
            var settings = page.Add<Settings>();
            // Music and sound sliders both run from 0 to 1.
            settings.music = B.Slider("MusicVolume", page.transform, 0, 1, false, 640, 500);
            settings.sound = B.Slider("SoundVolume", page.transform, 0, 1, false, 640, 440);
            settings.controls = B.Ui("Controls", page.transform, 640, 380).Add<SwichButton>();
            // Both control labels sit at the same point, 640,380, and make up the SwichButton's
            // objects array.
            settings.controls.objects = new[] { B.Label("ControlsLeft", settings.controls.transform, "Wheel left", 640, 380).gameObject, B.Label("ControlsRight", settings.controls.transform, "Wheel right", 640, 380).gameObject };
            settings.vibration = B.Ui("Vibration", page.transform, 640, 320).Add<Toggle>();
            Back(page.transform);
            return page;
        }

        static GameObject Achievements(Transform canvas)
        {
            var page = B.Page("Achievements", canvas);
            var menu = page.Add<AchievementsMenu>();
            menu.scrollRect = B.Ui("AchievementsScroll", page.transform, 640, 360, 1000, 500).Add<ScrollRect>();
            menu.scrollRect.content = B.Ui("AchievementsContent", menu.scrollRect.transform, 640, 360, 1000, 500).GetComponent<RectTransform>();
            // Two row background colours, gray then white.
            menu.rowBackGroundColors = new[] { Color.gray, Color.white };
            menu.failToConnectMenu = NoConnection;
            // Achievements stores the loading icon's GameObject, whereas the leaderboard below
            // stores the image component itself.
            menu.loadingIcon = B.Image("AchievementsLoading", page.transform, "loading").gameObject;
            menu.rowObject = B.UiPrefab("AchievementRow", go =>
            {
                // The Image is added first so that GetComponent<Image> below finds it for
                // backGround.
                go.Add<Image>();
                var row = go.Add<AchievementRow>();
                go.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 80);
                row.backGround = go.GetComponent<Image>();
                row.claimButtonActive = B.Button("Claim", go.transform, "Claim", 900, 0);
                // Claim and Claimed overlap at 900,0 with the same caption; the Claimed copy is
                // made non-interactable.
                row.claimButtonInActive = B.Button("Claimed", go.transform, "Claim", 900, 0);
                row.claimButtonInActive.interactable = false;
                row.fBookButton = B.Button("Share", go.transform, "Share", 800, 0, false);
                row.achievementName = B.Label("Name", go.transform, "", 100, 0);
                row.description = B.Label("Description", go.transform, "", 300, 0);
                row.reward = B.Label("Reward", go.transform, "", 600, 0);
                row.completed = B.Image("Completed", go.transform, "completed", 700, 0, false);
                row.stars = B.Images("Star", go.transform, 3);
            }).GetComponent<AchievementRow>();
            Back(page.transform);
            return page;
        }

        static GameObject Leaderboard(Transform canvas)
        {
            var page = B.Page("Leaderboard", canvas);
            var board = page.Add<LeaderboardMenu>();
            // The player's rank, name and time labels share y 580, with the avatar at x 200.
            board.boardNumberText = B.Label("BoardNumber", page.transform, "", 640, 640);
            board.playerNickName = B.Label("PlayerName", page.transform, "", 300, 580);
            board.playerPosition = B.Label("PlayerRank", page.transform, "", 500, 580);
            board.playerTime = B.Label("PlayerTime", page.transform, "", 700, 580);
            board.profileImage = B.Ui("PlayerAvatar", page.transform, 200, 580).Add<RawImage>();
            board.scrollRect = B.Ui("BoardScroll", page.transform, 640, 330, 1000, 450).Add<ScrollRect>();
            board.scrollRect.content = B.Ui("BoardContent", board.scrollRect.transform, 640, 330, 1000, 450).GetComponent<RectTransform>();
            board.rowBackGroundColors = new[] { Color.gray, Color.white };
            board.normalColor = Color.white;
            board.selecedColor = Color.yellow;
            board.loadingIcon = B.Image("BoardLoading", page.transform, "loading");
            board.failToConnectMenu = NoConnection;
            // Leaderboard rows are 1000 by 50, against 80 for achievement rows, and lay out rank,
            // avatar, name and time left to right at x 100, 200, 300 and 600.
            board.leaderboardRow = B.UiPrefab("LeaderboardRow", go =>
            {
                go.Add<Image>();
                var row = go.Add<LeaderboardRow>();
                go.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 50);
                row.backGround = go.GetComponent<Image>();
                row.positionText = B.Label("Rank", go.transform, "", 100, 0);
                row.nickName = B.Label("Name", go.transform, "", 300, 0);
                row.profileImage = B.Ui("Avatar", go.transform, 200, 0).Add<RawImage>();
                row.time = B.Label("Time", go.transform, "", 600, 0);
            }).GetComponent<LeaderboardRow>();
            Back(page.transform);
            return page;
        }
    }
}
