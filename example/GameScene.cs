/*
 * Builds the ParkingGame scene: a global clock, the main camera, a canvas holding MenuManager, the
 * HUD and five menu pages, and the GameManager wired to them. Coordinates are screen units on a
 * 1280 by 720 canvas centred at 640, 360. The page constants are indices into manager.menus, so
 * that array's order must match them. Course.Build runs last because it looks up the GameManager
 * and the HUD pedals and puts labels on the warning images assigned just before it.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Menus;
using B = Example.Build;

namespace Example
{
    /// <summary>Scene 2, ParkingGame: GameManager, the HUD, the clock, the camera and the pause, failed and completed menus.</summary>
    public static class GameScene
    {
        /// <summary>
        /// Indices into manager.menus, used by MenuManager, GameManager and MenuButtons: the array
        /// built below lists Pause, Failed, Completed, Message and Settings in this same order.
        /// </summary>
        public const int PausePage = 0, FailedPage = 1, CompletedPage = 2, MessagePage = 3, SettingsPage = 4;

        public static void Build()
        {
            var clock = new GameObject("Clock").Add<Chronos.GlobalClock>();
            var camera = new GameObject("Main Camera");
            // Tagged MainCamera so lookups of the main camera find this one.
            camera.tag = "MainCamera";
            camera.Add<Camera>();
            camera.Add<CarCameras>();
            camera.Add<CameraFilterPack_TV_VHS>();

            // The canvas has no parent and becomes the parent of the HUD and every page.
            var canvas = B.Ui("GameCanvas", null, 640, 360, 1280, 720);
            var manager = canvas.Add<MenuManager>();
            manager.pauseMenu = PausePage;
            var hud = B.Ui("Hud", canvas.transform, 640, 360, 1280, 720).Add<GameHud>();
            Hud(hud, canvas);
            // Every page gets a timeScale of 0 except the message page, which keeps 1.
            manager.menus = new[]
            {
                B.Menu("Pause", Pause(canvas.transform), 0),
                B.Menu("Mission Failed", Failed(canvas.transform), 0),
                B.Menu("Mission Completed", Completed(canvas.transform), 0),
                B.Menu("Message", Message(canvas.transform), 1),
                B.Menu("Settings", MainMenuScene.Settings(canvas.transform), 0),
            };

            var game = new GameObject("GameManager").Add<GameManager>();
            game.clock = clock;
            // These fields take page indices, here those of the Failed and Completed pages.
            game.GameOverMenuName = FailedPage;
            game.GameFinishMenuName = CompletedPage;
            game.gameMusic = B.Clip("game music", 60);
            game.missionfinishSounds = B.Clip("mission finished");
            game.missionFailedSounds = B.Clip("mission failed");
            // Both warnings start inactive at 640, 600; Course.Build later adds their labels and
            // wobble components.
            game.goatWarning = B.Image("GoatWarning", canvas.transform, "goat warning", 640, 600, false).gameObject;
            game.rockSlide = B.Image("RockSlideWarning", canvas.transform, "rock warning", 640, 600, false).gameObject;
            Course.Build();
        }

        static void Hud(GameHud hud, GameObject canvas)
        {
            Transform t = hud.transform;
            // The bar's slider runs from 0 to 1 with fractional values, and its text sits to the
            // right at x 360.
            hud.health = B.Ui("HealthBar", t, 200, 680, 300, 30).Add<SliderAnimUI>();
            hud.health.slider = B.Slider("HealthSlider", hud.health.transform, 0, 1, false, 200, 680);
            hud.health.text = B.Label("Health", hud.health.transform, "", 360, 680);
            // The two control sets are mirror images, side 1 and side -1, and both gear shifts go
            // to the HUD.
            hud.leftControls = Controls("LeftControls", t, 1, out GearShift left);
            hud.rightControls = Controls("RightControls", t, -1, out GearShift right);
            hud.gearShifts = new[] { left, right };

            hud.countDown = B.Ui("CountDown", t, 640, 400, 200, 200).Add<CountDownUI>();
            hud.countDown.objUI = new CountDownUI.ObjUI[4];
            string[] counts = { "3", "2", "1", "Go" };
            // Four steps, 3, 2, 1 and Go: the first three play beep and the last (i = 3) plays go,
            // and every step is marked disableOnComplete.
            for (int i = 0; i < counts.Length; i++)
            {
                hud.countDown.objUI[i] = new CountDownUI.ObjUI
                {
                    imagesUI = B.Image("Count" + counts[i], hud.countDown.transform, "count " + counts[i], 640, 400).transform,
                    audioClip = B.Clip(i < 3 ? "beep" : "go"),
                    disableOnComplete = true,
                };
            }
            hud.countDown.speed = 0.4f;
            hud.countDown.delay = 0.4f;

            // The top-right pause button targets PausePage with closeParentMenu off; its button
            // type is left at its default.
            hud.pause = B.Button("PauseButton", t, "II", 1240, 680);
            var pause = hud.pause.gameObject.Add<MenuButton>();
            pause.menuIndex = PausePage;
            pause.closeParentMenu = false;

            hud.timerUI = B.Ui("Timer", t, 640, 680, 200, 40).Add<TimerUI>();
            hud.timerUI.timeText = B.Label("Time", hud.timerUI.transform, "", 640, 680);
            hud.timerUI.recordTimeText = B.Label("RecordTime", hud.timerUI.transform, "", 640, 640);
            hud.timerUI.recordColors = new[] { Color.red, Color.yellow, Color.green };
            hud.timerUI.gameObject.Add<TimerRecorder>();
            hud.ObjectiveCounter = B.Label("Objectives", t, "", 900, 680);

            // Starts inactive; its five sprites are "park 0" to "park 4" from the cache, the first
            // also shown on the image.
            var park = B.Image("ParkTimer", t, "park 0", 640, 300, false).gameObject.Add<BusParkTimer>();
            park.timeSprites = B.Sprites("park ", 5);
            park.wrongParking = B.Sprite("wrong way");
            park.tickSound = B.Clip("tick");
            park.completeSound = B.Clip("parked");
            hud.parkTimer = park;

            hud.findSpot = B.Ui("SpotFinder", t, 640, 560, 80, 80).Add<SpotFinder>();
            hud.findSpot.UI_Element = B.Image("SpotArrow", hud.findSpot.transform, "arrow", 640, 560).rectTransform;
            hud.findSpot.canvasRect = canvas.GetComponent<RectTransform>();
            hud.rewinds = B.Label("Rewinds", t, "", 1100, 680);
            hud.cameraArrow = new[] { B.Image("CameraHelp", t, "camera help", 1160, 560, false).gameObject };
            var cams = B.Ui("CameraSwitch", t, 1160, 620, 60, 60).Add<CamControllerUI>();
            cams.cameraModes = new CameraButton[3];
            // Each button is stored at the slot of its enum value rather than its loop position,
            // and only the Front button's image starts active.
            foreach (CarPlayer.CamPos pos in new[] { CarPlayer.CamPos.Back, CarPlayer.CamPos.Front, CarPlayer.CamPos.Top })
            {
                var button = B.Image("Camera" + pos, cams.transform, "camera " + pos, 1160, 620, pos == CarPlayer.CamPos.Front).gameObject.Add<CameraButton>();
                button.camType = pos;
                cams.cameraModes[(int)pos] = button;
            }
            hud.camController = new[] { cams };
        }

        /// <summary>Gas, brake, steering wheel and gear shift; side 1 puts the pedals right and the wheel left, -1 the other way round.</summary>
        static GameObject Controls(string name, Transform hud, int side, out GearShift gear)
        {
            var root = B.Ui(name, hud, 640, 150, 1280, 300);
            // With side 1 the gas is at x 1140, the brake at 1020, the wheel at 190 and the gear
            // at 890; with side -1 they move to 140, 260, 1090 and 390.
            float pedals = 640 + 500 * side, wheel = 640 - 450 * side;
            B.Image("Gas", root.transform, "gas", pedals, 150).gameObject.Add<GasButton>();
            B.Image("Brake", root.transform, "brake", pedals - 120 * side, 120).gameObject.Add<BreakButton>();
            var image = B.Image("Wheel", root.transform, "steering wheel", wheel, 150);
            // Resized after Image made it 60 by 60.
            image.rectTransform.sizeDelta = new Vector2(200, 200);
            image.gameObject.Add<Button>();
            var steering = image.gameObject.Add<SteeringWheelUI>();
            steering.UI_Element = image;
            steering.inputModifier = AnimationCurve.Linear(0, 0, 1, 1);
            gear = B.Ui("Gear", root.transform, 640 + 250 * side, 150, 60, 200).Add<GearShift>();
            // Whole numbers 0 to 3, one per gear; the P, R, N and D images run top to bottom from
            // y 240 to 120, each with its arrow 50 units to the left.
            gear.slider = B.Slider("GearSlider", gear.transform, 0, 3, true, 640 + 250 * side, 150);
            gear.gearImages = new Image[4];
            gear.tutorialArrow = new Image[4];
            string[] gears = { "P", "R", "N", "D" };
            for (int i = 0; i < 4; i++)
            {
                gear.gearImages[i] = B.Image("Gear" + gears[i], gear.transform, "gear " + gears[i], 640 + 250 * side, 240 - 40 * i);
                gear.tutorialArrow[i] = B.Image("Arrow" + gears[i], gear.transform, "arrow", 640 + 250 * side - 50, 240 - 40 * i);
            }
            return root;
        }

        /// <summary>
        /// Three rows at y 450, 400 and 350, each with a star at x 440 left of its text; names
        /// start with the page name so the rows of the three pages get distinct paths.
        /// </summary>
        static Objectives Objectives(GameObject page)
        {
            var objectives = page.Add<Objectives>();
            objectives.objectives = new global::Objectives.Objective[3];
            for (int i = 0; i < 3; i++)
            {
                var parent = B.Ui(page.name + "Objective" + (i + 1), page.transform, 640, 450 - 50 * i, 400, 40);
                objectives.objectives[i] = new global::Objectives.Objective
                {
                    parent = parent,
                    star = B.Image(page.name + "ObjectiveStar" + (i + 1), parent.transform, "star", 440, 450 - 50 * i),
                    text = B.Label(page.name + "ObjectiveText" + (i + 1), parent.transform, "", 640, 450 - 50 * i),
                };
            }
            return objectives;
        }

        static void GameButton(Transform page, string name, string label, GameMenuButtons.ButtonType type, float x)
        {
            // Every game button sits in the row at y 150, with x chosen by the caller.
            B.Button(name, page, label, x, 150).gameObject.Add<GameMenuButtons>().buttonType = type;
        }

        static GameObject Pause(Transform canvas)
        {
            var page = B.Page("Pause", canvas);
            page.Add<PouseMenu>().objectives = Objectives(page);
            // Escape works as the Resume hotkey; Resume and Settings both sit at x 640, at y 250
            // and 320.
            B.MenuButton("Resume", page.transform, "Resume", MenuButton.ButtonType.CloseCurrentMenu, 0, 640, 250).hotkey = KeyCode.Escape;
            B.MenuButton("PauseSettings", page.transform, "Settings", MenuButton.ButtonType.OpenMenu, SettingsPage, 640, 320);
            GameButton(page.transform, "PauseReplay", "Replay", GameMenuButtons.ButtonType.Replay, 500);
            GameButton(page.transform, "PauseMainMenu", "Main menu", GameMenuButtons.ButtonType.MainMenu, 780);
            return page;
        }

        static GameObject Failed(Transform canvas)
        {
            var page = B.Page("MissionFailed", canvas);
            var failed = page.Add<MissionFailedMenu>();
            failed.objectives = Objectives(page);
            failed.missionFailText = B.Label("FailReason", page.transform, "", 640, 600);
            // failed.rewind and failed.watchAdrewind hold the button objects, not the Button
            // components.
            failed.rewind = B.Button("Rewind", page.transform, "Rewind (1 coin)", 640, 250).gameObject;
            failed.rewind.Add<RewindButton>();
            failed.watchAdrewind = B.Button("WatchAdRewind", page.transform, "Rewind (watch video)", 640, 250).gameObject;
            failed.watchAdrewind.Add<WachtAdRewindButton>();
            GameButton(page.transform, "FailedReplay", "Replay", GameMenuButtons.ButtonType.Replay, 500);
            GameButton(page.transform, "FailedMainMenu", "Main menu", GameMenuButtons.ButtonType.MainMenu, 780);
            return page;
        }

        static GameObject Completed(Transform canvas)
        {
            var page = B.Page("MissionCompleted", canvas);
            var done = page.Add<MissionCompletedMenu>();
            done.objectives = Objectives(page);
            done.currentTime = B.Label("YourTime", page.transform, "", 500, 600);
            done.yourBestTime = B.Label("BestTime", page.transform, "", 780, 600);
            done.WorldRecordTime = B.Label("WorldRecord", page.transform, "", 640, 560);
            done.reward = B.Label("Reward", page.transform, "", 640, 520);
            done.audioClip = B.Clip("money count");
            done.stars = B.Ui("Stars", page.transform, 640, 640, 300, 60).Add<CountDownUI>();
            // The stars use their own CountDownUI with ignoreTimescale set and three steps, placed
            // at x 560, 640 and 720.
            done.stars.ignoreTimescale = true;
            done.stars.speed = 0.3f;
            done.stars.delay = 0.2f;
            done.stars.objUI = new CountDownUI.ObjUI[3];
            for (int i = 0; i < 3; i++)
            {
                done.stars.objUI[i] = new CountDownUI.ObjUI
                {
                    imagesUI = B.Image("Star" + (i + 1), done.stars.transform, "star", 560 + 80 * i, 640).transform,
                    audioClip = B.Clip("star"),
                };
            }
            // Next, Replay and Main menu spread across the row at x 640, 400 and 880.
            GameButton(page.transform, "NextLevel", "Next", GameMenuButtons.ButtonType.NextLevel, 640);
            GameButton(page.transform, "CompletedReplay", "Replay", GameMenuButtons.ButtonType.Replay, 400);
            GameButton(page.transform, "CompletedMainMenu", "Main menu", GameMenuButtons.ButtonType.MainMenu, 880);
            B.Button("WatchAdReward", page.transform, "Extra reward (watch video)", 640, 250).gameObject.Add<VideoRewardButton>();
            return page;
        }

        static GameObject Message(Transform canvas)
        {
            var page = B.Page("Message", canvas);
            // Only a confirm button labelled OK; no cancel text is passed, so no cancel button is
            // made.
            B.Message(page, MessageType.Default, "OK");
            return page;
        }
    }
}
