using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.Menus;
using Xunit;

public class StartTests
{
    static string Title(Play p) { return p.Get<Text>("MenuTitle").text; }

    [Fact]
    public void StartUpShowsTheLogoSignsInAndLoadsTheMainMenu()
    {
        using (var p = new Play())
        {
            p.Do("wait 1");
            Assert.InRange(p.Get<Slider>("LoadingSlider").value, 0.2f, 0.6f);
            p.Do("wait 3");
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
            p.Do("wait 4");
            Assert.Equal("Message", Title(p));
            p.Do("click MessageConfirm");
            Assert.Equal(1, PlayerPrefs.GetInt("RestoreiCloudData"));
            Assert.Equal("Main Menu", Title(p));
            p.Do("click NextPage");
            Assert.Null(p.Find("PlayEasy"));
            p.Do("click OpenShop");
            Assert.Equal("Shop", Title(p));
            Assert.Null(p.Find("OpenSettings"));
            p.Do("key Escape");
            Assert.Equal("Main Menu", Title(p));
            p.Do("click PreviousPage", "click PlayHard", "click Back");
            Assert.Equal("Main Menu", Title(p));
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void ResumingInTheGameOpensThePauseMenuAndStopsTime()
    {
        using (var p = new Play())
        {
            p.Do("wait 4", "click MessageConfirm", "click PlayEasy", "click EasyMission1", "wait 8", "resume", "wait 0.1");
            Assert.Equal("Pause", MenuManager.instance.currentMenu.name);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("ParkSpot 0: --:--:--", p.Get<Text>("PauseObjectiveText1").text);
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
            Assert.Equal("2", p.Get<Text>("HardNeededStars1").text);
            p.Do("click Back", "click PlayEasy");
            Assert.False(p.Get<Button>("EasyMission2").interactable);
            Assert.NotNull(p.Find("EasyLocked2"));
            Assert.NotNull(p.Find("EasyFreeCoin1_1"));
            p.Do("click EasyMission3", "wait 1");
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            p.Do("click EasyMission1");
            Assert.True(p.Find("Overlay").activeSelf);
            p.Do("wait 0.1");
            Assert.Equal("90%", p.Get<Text>("LoadingText").text);
            p.Do("wait 1");
            Assert.Contains("[ads] interstitial shown\nAd Closed by user", p.Log.Replace("\r", ""));
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
            Assert.Null(p.Find("Overlay"));
            Assert.Equal("Mission Easy 1(Clone)", GameManager.instance.currentMissions.name);
            Assert.Equal("CityCar(Clone)", GameManager.instance.currentCar.name);
            Assert.Equal(Vector3.zero, GameManager.instance.currentCar.transform.position);
        }
    }
}
