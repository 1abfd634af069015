using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.IAP;
using WelbeVel.Menus;
using B = Example.Build;

namespace Example
{
    /// <summary>Scene 1, MainMenu: the MenuManager with every menu the scripts open, by index or by name.</summary>
    public static class MainMenuScene
    {
        public const int HomePage = 0, EasyPage = 1, HardPage = 2, GaragePage = 3, ShopPage = 4, SettingsPage = 5, AchievementsPage = 6,
            LeaderboardPage = 7, MessagePage = 8, RatePage = 9, QuestionPage = 10, BuyCarPage = 11, NoMoneyPage = 12, PurchaseFailed = 13,
            Purchased = 14, NoConnection = 15;

        public static void Build()
        {
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.Add<Camera>();
            var canvas = B.Ui("MenuCanvas", null, 640, 360, 1280, 720);
            var manager = canvas.Add<MenuManager>();
            manager.startupMenu = HomePage;
            var topBar = TopBar(canvas.transform, out GameObject coinCounter);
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
                B.Menu("Message", Message(canvas.transform, "Message", MessageType.Default, "OK"), 1, bar),
                B.Menu("Rate", Message(canvas.transform, "Rate", MessageType.RateMe, "Rate", "Later"), 1, bar),
                B.Menu("Question", Message(canvas.transform, "Question", MessageType.YESNO, "Yes", "No"), 1, bar),
                B.Menu("Buy Car", Message(canvas.transform, "BuyCarQuestion", MessageType.Default, "Buy", "Cancel"), 1, bar),
                B.Menu("Not Enough Money", Message(canvas.transform, "NoMoney", MessageType.Default, "OK", null, "You don't have enough money"), 1, bar),
                B.Menu("Purchase Failed", Message(canvas.transform, "PurchaseFailed", MessageType.Default, "OK"), 1, bar),
                B.Menu("Purchase", Message(canvas.transform, "Purchased", MessageType.Default, "OK"), 1, bar),
                B.Menu("No Connection", Message(canvas.transform, "NoConnection", MessageType.Default, "OK"), 1, bar),
            };
            manager.menus = menus.ToArray();
            var rate = manager.menus[RatePage].menu.GetComponent<MessageMenu>().conformButton.gameObject.Add<SocalButton>();
            rate.socalType = SocalButton.SocalType.RateMe;
            rate.AndroidGameID = "com.example.busparking";
            new GameObject("MenuMusic").Add<MenuMusic>().menuSound = B.Clip("menu music", 60);
            new GameObject("RateMe").Add<RateMe>().maxCount = 4;
            new GameObject("CloudRestore").Add<iCloudGetDataBack>();
        }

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

        static void Back(Transform page) { B.MenuButton("Back", page, "Back", MenuButton.ButtonType.CloseCurrentMenu, 0, 80, 640).hotkey = KeyCode.Escape; }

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
                var social = B.Button(kinds[i].ToString(), page.transform, kinds[i].ToString(), 200 + 170 * i, 60).gameObject.Add<SocalButton>();
                social.socalType = kinds[i];
                social.AndroidGameID = "com.example.busparking";
                social.AndroidPublisherID = "Example+Studio";
            }
            var money = B.Button("FreeMoney", page.transform, "Free $500", 1100, 200).gameObject.Add<WachtAdForMoneyButton>();
            money.AddMoneyMessage = MessagePage;
            B.Button("FreeRewind", page.transform, "Free rewind", 1100, 140).gameObject.Add<GetFreeCointButton>();
            B.Button("RestoreCloud", page.transform, "Restore", 180, 200).gameObject.Add<RestorePurchases>();
            return page;
        }

        static GameObject Missions(Transform canvas, string prefix, LevelManager.Difficulty difficulty, int levelCount, GameObject coinCounter)
        {
            var page = B.Page(prefix + "Missions", canvas);
            var select = page.Add<MissionSelectMenu>();
            select.difficulty = difficulty;
            select.scrollRect = B.Ui(prefix + "Scroll", page.transform, 640, 360, 1000, 500).Add<ScrollRect>();
            select.scrollRect.content = B.Ui(prefix + "Content", select.scrollRect.transform, 640, 360, 1000, 500).GetComponent<RectTransform>();
            var levels = new List<MissionSelectMenu.Level>();
            int mission = 1;
            for (int l = 1; l <= levelCount; l++)
            {
                Transform pillar = B.Ui(prefix + "Level" + l, select.scrollRect.content, 300 * l, 360, 280, 480).transform;
                var level = new MissionSelectMenu.Level();
                int missions = difficulty == LevelManager.Difficulty.easy ? 2 : 1;
                level.levelButton = new LevelButton[missions];
                for (int m = 0; m < missions; m++, mission++)
                {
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

        static SliderAnimUI Stat(string name, Transform parent, float y)
        {
            var stat = B.Ui(name, parent, 300, y, 200, 30).Add<SliderAnimUI>();
            stat.slider = B.Slider(name + "Bar", stat.transform, 0, 10, false, 300, y);
            stat.text = B.Label(name + "Value", stat.transform, "", 420, y);
            return stat;
        }

        static GameObject Garage(Transform canvas)
        {
            var page = B.Page("Garage", canvas);
            var garage = page.Add<GarageMenu>();
            var info = B.Ui("CarInfo", page.transform, 300, 400, 300, 300).Add<ItemInfo>();
            info.itemName = B.Label("CarName", info.transform, "", 300, 550);
            info.health = Stat("Health", info.transform, 500);
            info.engine = Stat("Engine", info.transform, 460);
            info.brake = Stat("Brake", info.transform, 420);
            info.steering = Stat("Steering", info.transform, 380);
            garage.itemInfo = info;
            garage.price = B.Label("CarPrice", page.transform, "", 640, 200);
            garage.cameraTouchPanel = B.Ui("CarPreview", page.transform, 800, 400, 500, 400).Add<CameraTouchPanel>();
            garage.nextButton = B.Button("NextCar", page.transform, ">", 1100, 400);
            garage.previousButton = B.Button("PreviousCar", page.transform, "<", 500, 400);
            garage.buyButton = B.Button("BuyCar", page.transform, "Buy", 640, 120);
            garage.selectButton = B.Button("SelectCar", page.transform, "Select", 640, 120);
            garage.selectedButton = B.Button("SelectedCar", page.transform, "Selected", 640, 120);
            garage.selectedButton.interactable = false;
            garage.shopItemsSpawn = new GameObject("ShowRoom").transform;
            garage.shopItemPrefab = EngineHost.CreatePrefab("ShopItemSpawn", go =>
            {
                var spawn = go.Add<ShopItemSpawn>();
                spawn.shopCamera = B.Node("ShopCamera", go.transform, new Vector3(0, 2, -6)).Add<Camera>();
                spawn.spawnPoint = B.Node("CarSpot", go.transform).transform;
            }).GetComponent<ShopItemSpawn>();
            garage.renderTexture = new RenderTexture(512, 512, 16);
            garage.insufficientFunds = NoMoneyPage;
            garage.buyConfirm = BuyCarPage;
            garage.buySound = B.Clip("buy");
            Back(page.transform);
            return page;
        }

        static GameObject Shop(Transform canvas)
        {
            var page = B.Page("Shop", canvas);
            var money = B.Image("MoneyPack", page.transform, "money pack", 400, 400).gameObject.Add<IAPMoneyProductButton>();
            money.IAPProductIndex = 0;
            money.productPurchaseMessage = Purchased;
            money.money = 5000;
            money.moneyText = B.Label("MoneyPackAmount", money.transform, "", 400, 440);
            money.readableNameText = B.Label("MoneyPackName", money.transform, "", 400, 480);
            money.priceText = B.Label("MoneyPackPrice", money.transform, "", 400, 360);
            var coins = B.Image("RewindPack", page.transform, "rewind pack", 640, 400).gameObject.Add<IAPCoinsProductButton>();
            coins.IAPProductIndex = 1;
            coins.productPurchaseMessage = Purchased;
            coins.coins = 10;
            coins.coinsText = B.Label("RewindPackAmount", coins.transform, "", 640, 440);
            coins.readableNameText = B.Label("RewindPackName", coins.transform, "", 640, 480);
            coins.priceText = B.Label("RewindPackPrice", coins.transform, "", 640, 360);
            var noAds = B.Image("NoAdsPack", page.transform, "no ads", 880, 400).gameObject.Add<vg_IAPProductButton>();
            noAds.IAPProductIndex = 2;
            noAds.readableNameText = B.Label("NoAdsPackName", noAds.transform, "", 880, 480);
            noAds.priceText = B.Label("NoAdsPackPrice", noAds.transform, "", 880, 360);
            B.Button("RestorePurchases", page.transform, "Restore purchases", 640, 200).onClick.AddListener(() => vg_IAPManagers.instance.RestorePurchases());
            Back(page.transform);
            return page;
        }

        static GameObject Settings(Transform canvas)
        {
            var page = B.Page("Settings", canvas);
            var settings = page.Add<Settings>();
            settings.music = B.Slider("MusicVolume", page.transform, 0, 1, false, 640, 500);
            settings.sound = B.Slider("SoundVolume", page.transform, 0, 1, false, 640, 440);
            settings.controls = B.Ui("Controls", page.transform, 640, 380).Add<SwichButton>();
            settings.controls.objects = new[] { B.Image("ControlsLeft", settings.controls.transform, "left").gameObject, B.Image("ControlsRight", settings.controls.transform, "right").gameObject };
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
            menu.rowBackGroundColors = new[] { Color.gray, Color.white };
            menu.failToConnectMenu = NoConnection;
            menu.loadingIcon = B.Image("AchievementsLoading", page.transform, "loading").gameObject;
            menu.rowObject = B.UiPrefab("AchievementRow", go =>
            {
                go.Add<Image>();
                var row = go.Add<AchievementRow>();
                go.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 80);
                row.backGround = go.GetComponent<Image>();
                row.claimButtonActive = B.Button("Claim", go.transform, "Claim", 900, 0);
                row.claimButtonInActive = B.Button("Claimed", go.transform, "Claim", 900, 0);
                row.claimButtonInActive.interactable = false;
                row.fBookButton = B.Button("Share", go.transform, "Share", 800, 0);
                row.achievementName = B.Label("Name", go.transform, "", 100, 0);
                row.description = B.Label("Description", go.transform, "", 300, 0);
                row.reward = B.Label("Reward", go.transform, "", 600, 0);
                row.completed = B.Image("Completed", go.transform, "completed", 700, 0);
                row.stars = B.Images("Star", go.transform, 3);
            }).GetComponent<AchievementRow>();
            Back(page.transform);
            return page;
        }

        static GameObject Leaderboard(Transform canvas)
        {
            var page = B.Page("Leaderboard", canvas);
            var board = page.Add<LeaderboardMenu>();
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

        static GameObject Message(Transform canvas, string name, MessageType type, string confirm, string cancel = null, string text = "")
        {
            var page = B.Page(name, canvas);
            B.Message(page, type, confirm, cancel).message = text;
            return page;
        }
    }
}
