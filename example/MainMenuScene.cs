/*
 * Builds the main menu scene in code: a camera, a canvas carrying a MenuManager, a shared top bar,
 * and sixteen menu pages whose order in the list becomes each page's index. Build calls TopBar
 * first so the coin label it yields can be handed to both mission pages. It then calls one builder
 * per page and adds separate objects for music, rate prompting and cloud restore. Pages refer to
 * each other only through the index constants, so those constants and the list order must stay in
 * step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.IAP;
using WelbeVel.Menus;
using B = Example.Build;

namespace Example
{
    /// <summary>Scene 1, MainMenu: the MenuManager with every menu the scripts open, by index or by name.</summary>
    public static partial class MainMenuScene
    {
        /// <summary>
        /// Each value is the position of a page in the list built in Build, e.g. RatePage = 9 is
        /// the tenth entry, the "Rate" message; inserting or reordering a B.Menu entry shifts every
        /// later page and retargets every button and lookup that uses these names.
        /// </summary>
        public const int HomePage = 0, EasyPage = 1, HardPage = 2, GaragePage = 3, ShopPage = 4, SettingsPage = 5, AchievementsPage = 6,
            LeaderboardPage = 7, MessagePage = 8, RatePage = 9, QuestionPage = 10, BuyCarPage = 11, NoMoneyPage = 12, PurchaseFailed = 13,
            Purchased = 14, NoConnection = 15;

        public static void Build()
        {
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.Add<Camera>();
            // The coordinates passed to the builders below, such as 1200,640 or 80,360, all fall
            // inside the 1280 by 720 size given here.
            var canvas = B.Ui("MenuCanvas", null, 640, 360, 1280, 720);
            var manager = canvas.Add<MenuManager>();
            manager.startupMenu = HomePage;
            // Built before the page list because the coins label it returns through coinCounter
            // becomes the target of every free coin button on both mission pages.
            var topBar = TopBar(canvas.transform, out GameObject coinCounter);
            // One effect is created from the top bar, and that same instance is passed to every
            // menu entry below.
            var bar = B.Effect(topBar, true);
            var menus = new List<MenuManager.Menu>
            {
                B.Menu("Main Menu", Home(canvas.transform), 1, bar),
                B.Menu("Easy Missions", Missions(canvas.transform, "Easy", LevelManager.Difficulty.easy, 2, coinCounter), 1, bar),
                B.Menu("Hard Missions", Missions(canvas.transform, "Hard", LevelManager.Difficulty.hard, 1, coinCounter), 1, bar),
                B.Menu("Garage", Garage(canvas.transform), 1, bar),
                B.Menu("Shop", Shop(canvas.transform), 1, bar),
                B.Menu("Settings", Settings(canvas.transform), 1, bar),
                B.Menu("Achievements", Achievements(canvas.transform), 1, bar),
                B.Menu("Leaderboard", Leaderboard(canvas.transform), 1, bar),
                B.Menu("Message", Message(canvas.transform, "Message", MessageType.Default, "OK", "Cancel"), 1, bar),
                B.Menu("Rate", Message(canvas.transform, "Rate", MessageType.RateMe, "Rate", "Later"), 1, bar),
                B.Menu("Question", Message(canvas.transform, "Question", MessageType.YESNO, "Yes", "No"), 1, bar),
                B.Menu("Buy Car", Message(canvas.transform, "BuyCarQuestion", MessageType.Default, "Buy", "Cancel"), 1, bar),
                B.Menu("Not Enough Money", Message(canvas.transform, "NoMoney", MessageType.Default, "OK", null, "You don't have enough money"), 1, bar),
                B.Menu("Purchase Failed", Message(canvas.transform, "PurchaseFailed", MessageType.Default, "OK"), 1, bar),
                B.Menu("Purchase", Message(canvas.transform, "Purchased", MessageType.Default, "OK"), 1, bar),
                B.Menu("No Connection", Message(canvas.transform, "NoConnection", MessageType.Default, "OK"), 1, bar),
            };
            manager.menus = menus.ToArray();
            // Reaches into the Rate entry by index to add a RateMe social button to its confirm
            // button; this expects the page built by Message to carry a MessageMenu with
            // conformButton set, and it needs RatePage to still point at that entry.
            var rate = manager.menus[RatePage].menu.GetComponent<MessageMenu>().conformButton.gameObject.Add<SocalButton>();
            rate.socalType = SocalButton.SocalType.RateMe;
            rate.AndroidGameID = "com.example.busparking";
            new GameObject("MenuMusic").Add<MenuMusic>().menuSound = B.Clip("menu music", 60);
            new GameObject("RateMe").Add<RateMe>().maxCount = 4;
            new GameObject("CloudRestore").Add<iCloudGetDataBack>();
            // The listener calls Load on a TestScript added to the button's own GameObject, so the
            // button and its handler live on one object.
            var cloudTest = B.Button("CloudTest", canvas.transform, "Cloud test", 1200, 640);
            cloudTest.onClick.AddListener(cloudTest.gameObject.Add<TestScript>().Load);
        }

        /// <summary>
        /// Builds a strip 60 high at y 690 across the full 1280 width with title, money and coins
        /// labels, and passes the coins label's GameObject back through coinCounter.
        /// </summary>
        static GameObject TopBar(Transform canvas, out GameObject coinCounter)
        {
            var go = B.Ui("TopBar", canvas, 640, 690, 1280, 60);
            var top = go.Add<TopBarMenu>();
            top.currentMenu = B.Label("MenuTitle", go.transform, "", 640, 690);
            top.money = B.Label("Money", go.transform, "0", 1000, 690);
            top.coins = B.Label("Coins", go.transform, "0", 1150, 690);
            coinCounter = top.coins.gameObject;
            return go;
        }

        /// <summary>
        /// Gives a page a CloseCurrentMenu button at 80,640 that Escape also triggers, passing 0
        /// where OpenMenu buttons pass a page index.
        /// </summary>
        static void Back(Transform page) { B.MenuButton("Back", page, "Back", MenuButton.ButtonType.CloseCurrentMenu, 0, 80, 640).hotkey = KeyCode.Escape; }

        /// <summary>
        /// Spreads the menu buttons over two sub-pages of equal size at one spot, swapped by a
        /// SwitchMenu through the &gt; and &lt; buttons; the social row and reward buttons sit on
        /// the page itself, so they show with either sub-page.
        /// </summary>
        static GameObject Home(Transform canvas)
        {
            var page = B.Page("Home", canvas);
            var switcher = page.Add<SwitchMenu>();
            var one = B.Ui("PageOne", page.transform, 640, 360, 800, 400);
            var two = B.Ui("PageTwo", page.transform, 640, 360, 800, 400);
            switcher.menus = new[] { one.GetComponent<RectTransform>(), two.GetComponent<RectTransform>() };
            switcher.nextMenuButton = B.Button("NextPage", page.transform, ">", 1200, 360);
            switcher.previousMenuButton = B.Button("PreviousPage", page.transform, "<", 80, 360);
            B.MenuButton("PlayEasy", one.transform, "Easy", MenuButton.ButtonType.OpenMenu, EasyPage, 640, 450);
            B.MenuButton("PlayHard", one.transform, "Hard", MenuButton.ButtonType.OpenMenu, HardPage, 640, 380);
            B.MenuButton("OpenGarage", one.transform, "Garage", MenuButton.ButtonType.OpenMenu, GaragePage, 640, 310);
            B.MenuButton("OpenShop", two.transform, "Shop", MenuButton.ButtonType.OpenMenu, ShopPage, 640, 450);
            B.MenuButton("OpenSettings", two.transform, "Settings", MenuButton.ButtonType.OpenMenu, SettingsPage, 640, 380);
            var achievements = B.MenuButton("OpenAchievements", two.transform, "Achievements", MenuButton.ButtonType.OpenMenu, AchievementsPage, 640, 310);
            var toClaim = achievements.gameObject.Add<AchievementsToClaim>();
            toClaim.notification = B.Ui("ClaimBadge", achievements.transform, 720, 330, 30, 30);
            toClaim.claimCount = B.Label("ClaimCount", toClaim.notification.transform, "", 720, 330);
            var board = B.Button("OpenLeaderboard", two.transform, "Leaderboard", 640, 240).gameObject.Add<LeaderboardButton>();
            board.leaderBoardMenu = LeaderboardPage;
            var kinds = new[] { SocalButton.SocalType.Facebook, SocalButton.SocalType.Instagram, SocalButton.SocalType.Twitter, SocalButton.SocalType.Website, SocalButton.SocalType.RateMe, SocalButton.SocalType.Achievements };
            for (int i = 0; i < kinds.Length; i++)
            {
                // Buttons are spaced 170 apart from x 200, so the six kinds land at 200, 370, 540,
                // 710, 880 and 1050; each button's name and caption are the enum member's name.
                var social = B.Button(kinds[i].ToString(), page.transform, kinds[i].ToString(), 200 + 170 * i, 60).gameObject.Add<SocalButton>();
                social.socalType = kinds[i];
                social.AndroidGameID = "com.example.busparking";
                social.AndroidPublisherID = "Example+Studio";
            }
            var money = B.Button("FreeMoney", page.transform, "Free $500", 1100, 200).gameObject.Add<WachtAdForMoneyButton>();
            money.AddMoneyMessage = MessagePage;
            money.disableTime = 30;
            B.Button("FreeRewind", page.transform, "Free rewind", 1100, 140).gameObject.Add<GetFreeCointButton>();
            B.Button("RestoreCloud", page.transform, "Restore", 180, 200).gameObject.Add<RestorePurchases>();
            return page;
        }

        /// <summary>
        /// Builds one scrollable mission page with levelCount pillars; the number of buttons per
        /// pillar is read from LevelManager.instance at build time, so that instance must already
        /// exist and hold at least levelCount entries for the difficulty, or data[l - 1] is out of
        /// range.
        /// </summary>
        static GameObject Missions(Transform canvas, string prefix, LevelManager.Difficulty difficulty, int levelCount, GameObject coinCounter)
        {
            var page = B.Page(prefix + "Missions", canvas);
            var select = page.Add<MissionSelectMenu>();
            select.difficulty = difficulty;
            select.scrollRect = B.Ui(prefix + "Scroll", page.transform, 640, 360, 1000, 500).Add<ScrollRect>();
            select.scrollRect.content = B.Ui(prefix + "Content", select.scrollRect.transform, 640, 360, 1000, 500).GetComponent<RectTransform>();
            var levels = new List<MissionSelectMenu.Level>();
            // Any difficulty other than easy reads the hard list.
            var data = difficulty == LevelManager.Difficulty.easy ? LevelManager.instance.levelMissionsEasy : LevelManager.instance.levelMissionsHard;
            // mission keeps counting across pillars so button names stay unique: if level 1 has 3
            // missions, level 2's first button is Mission4.
            int mission = 1;
            for (int l = 1; l <= levelCount; l++)
            {
                Transform pillar = B.Ui(prefix + "Level" + l, select.scrollRect.content, 300 * l, 360, 280, 480).transform;
                var level = new MissionSelectMenu.Level();
                int missions = data[l - 1].missions.Length;
                level.levelButton = new LevelButton[missions];
                for (int m = 0; m < missions; m++, mission++)
                {
                    // Pillars sit 300 apart on x (300, 600), and buttons step down 80 from y 500,
                    // so the first three are at 500, 420 and 340.
                    var button = B.Button(prefix + "Mission" + mission, pillar, "", 300 * l, 500 - 80 * m);
                    var lb = button.gameObject.Add<LevelButton>();
                    lb.button = button;
                    lb.text = button.GetComponentInChildren<Text>();
                    lb.stars = new Image[3];
                    for (int s = 0; s < 3; s++)
                    {
                        lb.stars[s] = B.Image(prefix + "Mission" + mission + "Star" + (s + 1), button.transform, "star");
                    }
                    level.levelButton[m] = lb;
                }
                level.leaderBoardButton = B.Button(prefix + "Board" + l, pillar, "Leaderboard", 300 * l, 300).gameObject.Add<LeaderboardButton>();
                level.leaderBoardButton.leaderBoardMenu = LeaderboardPage;
                level.leaderBoardButton.difficuly = difficulty;
                level.locked = new[] { B.Image(prefix + "Locked" + l, pillar, "lock").gameObject };
                level.unLocked = new[] { B.Image(prefix + "Unlocked" + l, pillar, "open").gameObject };
                level.coins = new GameObject[5];
                for (int c = 0; c < 5; c++)
                {
                    // Five coins per pillar step down 20 from y 200 to 120; each is aimed at the
                    // top bar coins label.
                    var coin = B.Image(prefix + "FreeCoin" + l + "_" + (c + 1), pillar, "coin", 300 * l, 200 - 20 * c, false).gameObject.Add<FreeCoinButton>();
                    coin.target = coinCounter;
                    coin.clip = B.Clip("coin");
                    level.coins[c] = coin.gameObject;
                }
                level.star = B.Image(prefix + "LevelStar" + l, pillar, "star");
                level.totalstars = B.Label(prefix + "NeededStars" + l, pillar, "", 300 * l, 150);
                levels.Add(level);
            }
            select.levels = levels.ToArray();
            Back(page.transform);
            return page;
        }

        /// <summary>
        /// Wraps B.Message on a new page; cancel defaults to null for single-button pages such as
        /// Purchased, and text defaults to empty, which only the NoMoney page overrides.
        /// </summary>
        static GameObject Message(Transform canvas, string name, MessageType type, string confirm, string cancel = null, string text = "")
        {
            var page = B.Page(name, canvas);
            B.Message(page, type, confirm, cancel).message = text;
            return page;
        }
    }
}
