/*
 * These xUnit tests drive the game through Play, which runs string commands such as "wait 4",
 * "click Name", "key Escape" and "resume", and exposes a text log plus lookups of scene objects by
 * name. Each scenario begins from start-up inside a using block, so Play is disposed after every
 * test. The checks cover the active scene's build index, the top menu's title, Time.timeScale and
 * log lines. The last test skips Play, resets EngineHost and drives a LoadingScreen component
 * directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.Menus;
using Xunit;

public class StartTests
{
    /// <summary>
    /// The MenuTitle label shows the top menu's title, so comparing it tells which menu is open.
    /// </summary>
    static string Title(Play p) { return p.Get<Text>("MenuTitle").text; }

    [Fact]
    public void StartUpShowsTheLogoSignsInAndLoadsTheMainMenu()
    {
        using (var p = new Play())
        {
            p.Do("wait 1");
            // One second in, the loading slider must be partway, between 0.2 and 0.6.
            Assert.InRange(p.Get<Slider>("LoadingSlider").value, 0.2f, 0.6f);
            p.Do("wait 3");
            // By four seconds in, start-up has finished and build index 1 is the active scene.
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.True(Social.localUser.authenticated);
            Assert.Equal(Example.Prefabs.AchievementList.Length, AchievementsManager.instance.SyncedAchievements.Count);
            Assert.Contains("[analytics] screen: Game Started Up", p.Log);
            Assert.Contains("Tutela SDK successfully initialized", p.Log);
            Assert.True(p.Find("PlayEasy").activeInHierarchy);
        }
    }

    [Fact]
    public void MenusOpenCloseGoBackAndRunMessageActions()
    {
        using (var p = new Play())
        {
            // Four seconds finishes start-up, and a message box is the first menu on top.
            p.Do("wait 4");
            Assert.Equal("Message", Title(p));
            p.Do("click MessageConfirm");
            Assert.Equal(1, PlayerPrefs.GetInt("RestoreiCloudData"));
            Assert.Equal("Main Menu", Title(p));
            p.Do("click NextPage");
            // Find returns null for objects that are not present, so PlayEasy is off the second
            // page.
            Assert.Null(p.Find("PlayEasy"));
            p.Do("click OpenShop");
            Assert.Equal("Shop", Title(p));
            Assert.Null(p.Find("OpenSettings"));
            p.Do("key Escape");
            Assert.Equal("Main Menu", Title(p));
            // Opening Hard Missions and pressing Back returns to the main menu, and menus leave
            // time running at scale 1.
            p.Do("click PreviousPage", "click PlayHard", "click Back");
            Assert.Equal("Main Menu", Title(p));
            Assert.Equal(1f, Time.timeScale);
            // Closing by a menu's name closes that one; a name of no menu closes none.
            p.Do("click PlayEasy");
            MenuManager.instance.CloseMenu("Easy Missions");
            MenuManager.instance.CloseMenu("No Such Menu");
            Assert.Equal("Main Menu", Title(p));
            // A menu closed under a message box stays closed when the box goes.
            p.Do("click PlayHard");
            MenuManager.instance.MessageBox("Hello", MessageType.Default);
            MenuManager.instance.CloseMenu(Example.MainMenuScene.HardPage);
            p.Do("click MessageConfirm");
            Assert.Equal("Main Menu", Title(p));
        }
    }

    [Fact]
    public void ResumingInTheGameOpensThePauseMenuAndStopsTime()
    {
        using (var p = new Play())
        {
            // "resume" followed by a short wait must bring up the Pause menu during a mission.
            p.Do("wait 4", "click MessageConfirm", "click PlayEasy", "click EasyMission1", "wait 8", "resume", "wait 0.1");
            Assert.Equal("Pause", MenuManager.instance.currentMenu.name);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("ParkSpot 0: --:--:--", p.Get<Text>("PauseObjectiveText1").text);
            // This mission lists one objective, so no second objective row exists.
            Assert.Null(p.Find("PauseObjective2"));
            p.Do("click Resume");
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void MissionSelectStartsOnlyUnlockedMissionsThroughTheLoadingScreen()
    {
        using (var p = new Play())
        {
            p.Do("wait 4", "click MessageConfirm", "click PlayHard");
            Assert.Equal("Hard Missions", Title(p));
            Assert.True(p.Get<Button>("HardMission1").interactable);
            Assert.False(p.Get<Button>("HardMission4").interactable);
            Assert.Equal("2", p.Get<Text>("HardNeededStars1").text);
            // The Easy Missions menu is opened and closed several times before its lock markers
            // are checked.
            p.Do("click Back", "click PlayEasy", "click Back", "click PlayEasy", "click Back", "click PlayEasy");
            Assert.False(p.Get<Button>("EasyMission2").interactable);
            Assert.NotNull(p.Find("EasyLocked2"));
            Assert.NotNull(p.Find("EasyFreeCoin1_1"));
            // EasyMission3 is locked, so clicking it loads nothing and scene 1 stays active.
            p.Do("click EasyMission3", "wait 1");
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            // The mark is the log length here, so Loads counts only loads after this point.
            int mark = p.Log.Length;
            p.Do("click EasyMission1");
            Assert.True(p.Find("Overlay").activeSelf);
            p.Do("wait 0.1");
            // 0.1 seconds after the click, the loading text reads 90%.
            Assert.Equal("90%", p.Get<Text>("LoadingText").text);
            p.Do("wait 1");
            // Removing "\r" lets the "\n" in the expected text match whichever line ending the log
            // uses.
            Assert.Contains("[ads] interstitial shown\nAd Closed by user", p.Log.Replace("\r", ""));
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
            Assert.Single(Loads(p, mark));
            Assert.Null(p.Find("Overlay"));
            Assert.Equal("Mission Easy 1(Clone)", GameManager.instance.currentMissions.name);
            Assert.Equal("CityCar(Clone)", GameManager.instance.currentCar.name);
            // The mission car starts at the origin.
            Assert.Equal(Vector3.zero, GameManager.instance.currentCar.transform.position);

            // Hard 1 to 3, each parked at its spot, unlock Hard 4.
            p.Do("click PauseButton", "click PauseMainMenu", "wait 8", "click PlayHard", "click HardMission1");
            // Each pass waits, moves the car to z = 40, 50 or 60, then waits. After 40 and 50 it
            // goes to the next level. After 60 it returns to the main menu.
            foreach (float spot in new[] { 40f, 50f, 60f })
            {
                p.Do("wait 6.5");
                GameManager.instance.currentCar.transform.position = new Vector3(0, 0, spot);
                p.Do("wait 8", spot < 60 ? "click NextLevel" : "click CompletedMainMenu");
            }
            p.Do("wait 8", "click PlayHard");
            Assert.True(p.Get<Button>("HardMission4").interactable);

            // The dice ask to rate: the box opens once and "Later" starts the mission once.
            UnityEngine.Random.InitState(0);
            p.Do("click HardMission4");
            Assert.Equal("Rate", MenuManager.instance.currentMenu.name);
            mark = p.Log.Length;
            p.Do("click RateCancel", "wait 8");
            Assert.Single(Loads(p, mark));
            Assert.Equal("Mission Hard 4(Clone)", GameManager.instance.currentMissions.name);

            // "Rate" opens the store and the prompt does not come back.
            p.Do("click PauseButton", "click PauseMainMenu", "wait 8", "click PlayHard");
            UnityEngine.Random.InitState(0);
            // With the same seed the prompt shows again, and confirming it logs the store URL.
            p.Do("click HardMission4", "click RateConfirm");
            Assert.Contains("[open url] https://play.google.com/store/apps/details?id=com.example.busparking", p.Log);
            UnityEngine.Random.InitState(0);
            p.Do("click HardMission4");
            // After a rating, the same seed no longer brings up the prompt.
            Assert.Null(p.Find("RateConfirm"));
            p.Do("wait 8");
            Assert.Equal("Mission Hard 4(Clone)", GameManager.instance.currentMissions.name);
        }
    }

    [Fact]
    public void AFakeLoadWithoutAnAdRunsItsCallbackAndLeavesNoOverlay()
    {
        // With no Play in use, engine state is reset by hand.
        EngineHost.Reset();
        LoadingScreen screen = new GameObject("Loading").AddComponent<LoadingScreen>();
        screen.OverLay = new GameObject("Overlay");
        bool done = false;
        screen.LoadFake(() => done = true);
        // Comparing one tuple checks both results at once: the callback ran and the overlay is
        // inactive.
        Assert.Equal((true, false), (done, screen.OverLay.activeSelf));
    }

    /// <summary>
    /// Splitting on the load message and dropping the first part leaves one element per load. For
    /// example, "a X b X c" split on X gives three parts, and dropping the first leaves 2 loads.
    /// </summary>
    static string[] Loads(Play p, int mark) { return p.Log.Substring(mark).Split("ParkingGame: is loaded")[1..]; }
}
