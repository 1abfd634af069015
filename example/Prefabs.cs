/*
 * Builds each startup prefab in code and registers it with EngineHost under a Resources-style
 * path, after registering the Play Games achievements and leaderboards. Each prefab comes from
 * EngineHost.CreatePrefab with a callback that adds and fills its components. The cars and
 * passengers are separate prefabs, and GameData holds their components. AchievementList and Boards
 * feed three registrations. Play Games gets each id with an "ach_" or "board_" prefix,
 * SocialManager maps the bare id to that same prefixed Android id, and AchievementsManager gets
 * the bare id, so the prefixes in Register and SocialManager have to stay equal.
 */
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;
using WelbeVel.IAP;

namespace Example
{
    /// <summary>
    /// The assets the engine would load: the singleton prefabs under Resources/Singleton, the cars, the
    /// passengers and the missions. Built once per start; the store's console data is registered too.
    /// </summary>
    public static partial class Prefabs
    {
        /// <summary>
        /// One row per achievement: id is the bare key, reward the payout and end the count that
        /// completes it. end goes both to Play Games as the step count and to AchievementsManager
        /// as endPoints. For example, "distance" becomes "ach_distance" with 500 steps, and an
        /// entry with endPoints 500 and reward 500.
        /// </summary>
        public static readonly (string id, AchievementsManager.AchievementsType type, string name, string description, int reward, int end)[] AchievementList =
        {
            ("park", AchievementsManager.AchievementsType.ParkCar, "Parking Pro", "Park 3 times", 500, 3),
            ("gear", AchievementsManager.AchievementsType.SwitchGear, "Gear Head", "Switch gear 10 times", 200, 10),
            ("damage", AchievementsManager.AchievementsType.TakeDamage, "Bumper Cars", "Take 5 hits", 100, 5),
            ("rewind", AchievementsManager.AchievementsType.RewindTime, "Time Traveller", "Rewind once", 300, 1),
            ("level", AchievementsManager.AchievementsType.CompleteLevel, "Level Up", "Finish the missions", 500, 1),
            ("distance", AchievementsManager.AchievementsType.DriveDistance, "Road Trip", "Drive 500 m", 500, 500),
            ("minutes", AchievementsManager.AchievementsType.PlayMinutes, "Regular", "Play 10 minutes", 300, 10),
            ("buycar", AchievementsManager.AchievementsType.BuyACar, "Collector", "Buy a car", 500, 1),
            ("iap", AchievementsManager.AchievementsType.BuyIAP, "Supporter", "Buy in the shop", 1000, 1),
            ("lose", AchievementsManager.AchievementsType.Lose, "Try Again", "Fail a mission", 100, 1),
            ("win", AchievementsManager.AchievementsType.Win, "Winner", "Finish 3 missions", 300, 3),
            ("settings", AchievementsManager.AchievementsType.ChangeSettings, "Tinkerer", "Open the settings", 100, 1),
            ("share", AchievementsManager.AchievementsType.FacebookShare, "Social", "Share the game", 200, 1),
        };

        /// <summary>
        /// Leaderboard keys: Register and SocialManager both turn "easy_0" into the Android id
        /// "board_easy_0".
        /// </summary>
        public static readonly string[] Boards = { "easy_0", "easy_1", "hard_0" };

        public static void Register()
        {
            foreach (var a in AchievementList)
            {
                PlayGamesPlatform.Instance.AddAchievement("ach_" + a.id, a.end);
            }
            foreach (string board in Boards)
            {
                PlayGamesPlatform.Instance.AddLeaderboard("board_" + board);
            }
            EngineHost.RegisterPrefab("Singleton/GameData", GameData());
            EngineHost.RegisterPrefab("Singleton/LevelManager", LevelManager());
            EngineHost.RegisterPrefab("Singleton/AudioManager", Singleton<AudioManager>(m => m.masterMixer = new AudioMixer("Master", "Music", "FX", "Voice")));
            EngineHost.RegisterPrefab("Singleton/LoadingScreen", LoadingScreen());
            EngineHost.RegisterPrefab("Singleton/SocialManager", SocialManager());
            EngineHost.RegisterPrefab("Singleton/AchievementsManager", Singleton<AchievementsManager>(m =>
            {
                // The menu value is copied when this setup runs, so a later change to
                // MainMenuScene.NoConnection does not reach the manager.
                m.failToConnectMenu = MainMenuScene.NoConnection;
                foreach (var a in AchievementList)
                {
                    // GlobalID keeps the bare id, the same Global_ID that SocialManager uses for
                    // this achievement's board entry.
                    m.achievements.Add(new AchievementsManager.Achievement { GlobalID = a.id, type = a.type, name = a.name, description = a.description, reward = a.reward, endPoints = a.end });
                }
            }));
            // Singleton<T> names the prefab after the component type, so this GameObject is called
            // "IAPManagers" even though its path ends in vg_IAPManagers.
            EngineHost.RegisterPrefab("Singleton/vg_IAPManagers", Singleton<IAPManagers>(m =>
            {
                m.failPurchaseMenu = MainMenuScene.PurchaseFailed;
                // Two consumable products, which can be bought again, and one non-consumable;
                // productID is the key passed to the store.
                m.products.Add(new vg_IAPManagers.IAPProduct { productID = "money_5000", productType = ProductType.Consumable, price = 0.99f, readableName = "Money pack" });
                m.products.Add(new vg_IAPManagers.IAPProduct { productID = "rewind_10", productType = ProductType.Consumable, price = 1.99f, readableName = "Rewind coins" });
                m.products.Add(new vg_IAPManagers.IAPProduct { productID = "no_ads", productType = ProductType.NonConsumable, price = 2.99f, readableName = "No ads" });
            }));
        }

        /// <summary>
        /// Creates a prefab named after T, adds one T to it and hands that component to setup
        /// inside the CreatePrefab callback; for example, Singleton&lt;GameData&gt; gives a prefab
        /// named "GameData".
        /// </summary>
        static GameObject Singleton<T>(System.Action<T> setup) where T : Component
        {
            return EngineHost.CreatePrefab(typeof(T).Name, go => setup(go.Add<T>()));
        }

        static GameObject GameData()
        {
            return Singleton<GameData>(d =>
            {
                // Array position matches each vehicle's id: City Car 0 (unlocked, free), Sports
                // Car 1 (3000), Bus 2 (5000), Truck 3 (8000). The id also sets the shop stats in
                // Vehicle.
                d.cars = new[] { Car("City Car", 0, false, 0), Car("Sports Car", 1, true, 3000), Bus(), Truck() };
                d.highScorePrefixEasy = "easy_";
                d.highScorePrefixHard = "hard_";
                d.AllPassengers = new List<Passengers> { Passenger("Passenger A"), Passenger("Passenger B") };
                // At most eight passengers in all and four per bus stop; the bus prefab has four
                // seat nodes.
                d.maxPassengers = 8;
                d.maxPassengersBusStop = 4;
            });
        }

        static GameObject SocialManager()
        {
            return Singleton<SocialManager>(s =>
            {
                foreach (string board in Boards)
                {
                    // The iOS id is the bare name and the Android id adds the "board_" prefix used
                    // in Register; achievements below get the same mapping with "ach_".
                    s.LeaderBoards.Add(new LeaderBoard { Global_ID = board, Android_ID = "board_" + board, iOS_ID = board });
                }
                foreach (var a in AchievementList)
                {
                    s.achievementBoard.Add(new LeaderBoard { Global_ID = a.id, Android_ID = "ach_" + a.id, iOS_ID = a.id });
                }
            });
        }

        static GameObject LoadingScreen()
        {
            return EngineHost.CreatePrefab("LoadingScreen", go =>
            {
                // Both overlays cover the 1280 by 720 layout centred at (640, 360). The bar and
                // label hang under Overlay, not under the root.
                var overlay = Build.Ui("Overlay", go.transform, 640, 360, 1280, 720, false);
                var loading = go.Add<LoadingScreen>();
                loading.OverLay = overlay;
                loading.BlackOverLay = Build.Ui("BlackOverlay", go.transform, 640, 360, 1280, 720, false);
                loading.SceneDelay = 0.2f;
                var bar = go.Add<ProgressBar>();
                bar.Bar = Build.Image("LoadingBar", overlay.transform, "bar", 640, 100);
                bar.Text = Build.Label("LoadingText", overlay.transform, "0%", 640, 140);
                go.Add<ShowAdWhenLoaded>();
            });
        }

        static GameObject LevelManager()
        {
            return Singleton<LevelManager>(m =>
            {
                // Easy mode has two groups of two missions, each needing 3 stars; hard mode has
                // one group of four missions needing 2 stars.
                m.levelMissionsEasy = new List<LevelManager.LevelMissions>
                {
                    new LevelManager.LevelMissions { starsToComplete = 3, missions = new[] { Mission("Easy 1", 60, 40, 500, 30), Mission("Easy 2", 90, 60, 700, 30, 60) } },
                    new LevelManager.LevelMissions { starsToComplete = 3, missions = new[] { BusMission(), TruckMission() } },
                };
                m.levelMissionsHard = new List<LevelManager.LevelMissions>
                {
                    new LevelManager.LevelMissions { starsToComplete = 2, missions = new[] { Mission("Hard 1", 40, 30, 1000, 40), Mission("Hard 2", 45, 35, 1200, 50),
                        Mission("Hard 3", 50, 40, 1400, 60), Mission("Hard 4", 55, 45, 1600, 70) } },
                };
            });
        }
    }
}
