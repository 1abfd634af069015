/*
 * Plays whole missions through the menu with text commands and checks the HUD, the car and the
 * saved records. Start opens the given easy mission and waits out the countdown, asserting play is
 * in progress before handing back the Play, which each test disposes with using. Car and SpotColor
 * read GameManager.instance on every call, so they follow the car and mission that are current
 * after a replay or next level. DriveToSpot is a fixed pedal timing reused for each spot of the
 * second level.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GameManager.GameState;

// Jobs 4-7: drive, park and finish, fail, rewind, played through the example's ParkingGame scene.
public class MissionTests
{
    // Gas from rest for 2 s, coast 1.1 s, brake to a stop: 30.3 m straight ahead, into the next spot of "Easy 1" / "Easy 2".
    static readonly string[] DriveToSpot = { "slide GearSlider 3", "down Gas", "wait 2", "up Gas", "wait 1.1", "down Brake", "wait 1.2", "up Brake" };

    static Play Start(string mission)
    {
        var p = new Play();
        // 6.5 s covers the countdown: the first test shows start-up at 2 s after the click and
        // play at 6 s.
        p.Do("wait 4", "click PlayEasy", "click " + mission, "wait 6.5");
        Assert.Equal(State.GameInProgress, GameManager.instance.state.currentState);
        return p;
    }

    /// <summary>
    /// Re-read on each access rather than cached, since a reload brings a new car.
    /// </summary>
    static CarPlayer Car { get { return GameManager.instance.currentCar; } }


    /// <summary>
    /// Colour of the first renderer's shared material of spot i; the tests read yellow and green as
    /// the spot's states.
    /// </summary>
    static Color SpotColor(int i) { return GameManager.instance.currentMissions.parkSpot[i].meshRenderer[0].sharedMaterial.GetColor("_Color"); }

    [Fact]
    public void DriveAfterTheCountdownWithPedalsWheelGearAndCameraInTheChosenLayout()
    {
        using var p = new Play();
        p.Do("wait 4");
        // Set before the mission loads; the layout assertions below expect right-hand controls
        // only.
        GameData.instance.invertControls = 1;
        p.Do("click PlayEasy", "click EasyMission1", "wait 2");
        Assert.Equal(State.GameStartUp, GameManager.instance.state.currentState);
        // The car is held kinematic while the countdown shows.
        Assert.True(Car.carRigidbody.isKinematic);
        Assert.NotNull(p.Find("Count2"));
        p.Do("wait 4");
        Assert.Equal(State.GameInProgress, GameManager.instance.state.currentState);
        Assert.Null(p.Find("LeftControls"));
        Assert.NotNull(p.Find("RightControls"));
        // The arrow reads 0 while the spot is straight ahead and turns negative once the car has
        // turned left.
        Assert.Equal(0f, Mathf.DeltaAngle(0, p.Find("SpotArrow").transform.eulerAngles.z), 1);

        Assert.NotNull(p.Find("ArrowD"));
        p.Do("slide GearSlider 3");
        // The gear hint disappears once a gear is chosen.
        Assert.Null(p.Find("ArrowD"));
        Assert.Equal(3, Car.axisCarController.inputGear);

        p.Do("down Gas", "wait 1", "drag Wheel -100 -100", "wait 1", "up Wheel");
        Assert.True(Car.transform.position.z > 3);
        Assert.True(Mathf.DeltaAngle(0, Car.transform.eulerAngles.y) < -5, "turned left");
        Assert.True(Mathf.DeltaAngle(0, p.Find("SpotArrow").transform.eulerAngles.z) < -5, "the spot is now to the right");
        p.Do("up Gas", "down Brake", "wait 1.5");
        // Braking for 1.5 s brings the drivetrain's tire speed to exactly zero.
        Assert.Equal(0f, Car.drivetrain.wheelTireVelo);

        p.Do("click CameraFront");
        Assert.Same(Car.cameraSettings[(int)CarPlayer.CamPos.Front].target, Camera.main.GetComponent<CarCameras>().target);
        Assert.NotNull(p.Find("CameraTop"));
        // The clicked camera button is replaced by the one for the next view.
        Assert.Null(p.Find("CameraFront"));

        // A car whose settings hold only the top and back cameras, in that order.
        Car.cameraSettings = new[] { Car.cameraSettings[2], Car.cameraSettings[0] };
        p.Do("click CameraTop");
        // Index 0 now holds the former element 2, and index 2 is out of range, so this passes only
        // if the top camera is found among the settings rather than by a fixed index.
        Assert.Same(Car.cameraSettings[0].target, Camera.main.GetComponent<CarCameras>().target);

        // A reset puts the timer back to the mission's time.
        GameHud.instance.timerUI.ResetTimer();
        Assert.Equal(GameManager.instance.currentMissions.missionTime, GameHud.instance.timerUI.time);
    }

    [Fact]
    public void ParkingInPFinishesBothMissionsOfALevelAndUnlocksTheNext()
    {
        using Play p = Start("EasyMission1");
        int money = GameData.instance.totalmoney;
        p.Do("slide GearSlider 3", "down Gas", "wait 2", "up Gas", "wait 1.1", "down Brake", "wait 0.5");
        // Still rolling under the brake the spot shows yellow; stopped inside, it turns green.
        Assert.Equal(Color.yellow, SpotColor(0));
        p.Do("wait 0.7", "up Brake");
        Assert.Equal(Color.green, SpotColor(0));
        Assert.NotNull(p.Find("ArrowP"));
        // Gear 0 parks; the park timer then counts, and the mission finishes within the next 6 s.
        p.Do("slide GearSlider 0", "wait 2");
        Assert.True(GameHud.instance.parkTimer.isCounting);
        p.Do("wait 6");
        Assert.Equal("1 / 1", p.Text("Objectives"));
        // First finish, so this time is also the best.
        Assert.Equal(p.Text("YourTime"), p.Text("BestTime"));
        Assert.NotNull(p.Find("Star3"));
        Assert.Equal("500", p.Text("Reward"));
        Assert.Equal(money + 500, GameData.instance.totalmoney);
        LevelManager.LevelRecord level = LevelManager.instance.levelRecordsEasy[0];
        Assert.Equal(3, level.missionRecord[0].starsScore);
        Assert.True(level.missionRecord[1].interactable);
        // Only mission 0 of the two is done, so level 1 stays locked.
        Assert.False(LevelManager.instance.levelRecordsEasy[1].unlocked);

        p.Do("click NextLevel", "wait 8");
        Assert.Equal("0 / 2", p.Text("Objectives"));
        p.Do(DriveToSpot);
        p.Do("slide GearSlider 0", "wait 5");
        Assert.Equal("1 / 2", p.Text("Objectives"));
        // After the first spot, the second spot of the level is shown.
        Assert.True(GameManager.instance.currentMissions.parkSpot[1].gameObject.activeSelf);
        p.Do(DriveToSpot);
        p.Do("slide GearSlider 0", "wait 8");
        Assert.Equal("2 / 2", p.Text("Objectives"));
        Assert.Equal("700", p.Text("Reward"));
        // 500 from the first level plus 700 from this one.
        Assert.Equal(money + 1200, GameData.instance.totalmoney);
        Assert.True(level.levelCompleted);
        Assert.True(LevelManager.instance.levelRecordsEasy[1].unlocked);
        // The level's score report appears in the Play log once the level completes.
        Assert.Contains("reported to board_easy_0", p.Log);

        p.Do("click CompletedReplay", "wait 8");
        Assert.Equal("0 / 2", p.Text("Objectives"));
        p.Do("click PauseButton");
        // Replay resets the objective's time to blank.
        Assert.Equal("ParkSpot 0: --:--:--", p.Text("PauseObjectiveText1"));
        p.Do("click PauseMainMenu", "wait 8");
        Assert.NotNull(p.Find("PlayEasy"));
    }

    [Fact]
    public void ParkingBackwardsOrHalfInsideNeverStartsTheParkTimer()
    {
        using Play p = Start("EasyMission1");
        ParkTimer timer = GameHud.instance.parkTimer;
        // Placed at z 30 facing back along the road: the park timer shows the wrong-way sprite and
        // the spot stays yellow.
        Car.transform.position = new Vector3(0, 0, 30);
        Car.transform.rotation = Quaternion.Euler(0, 180, 0);
        p.Do("wait 0.2");
        Assert.Equal("wrong way", timer.GetComponent<Image>().sprite.name);
        Assert.Equal(Color.yellow, SpotColor(0));
        Assert.NotNull(p.Find("CameraHelp"));
        // At z 27, half inside, five seconds pass without the timer or a finish; moved to z 30
        // facing forward, it finishes.
        Car.transform.position = new Vector3(0, 0, 27);
        Car.transform.rotation = Quaternion.identity;
        p.Do("wait 5");
        Assert.False(timer.gameObject.activeSelf);
        Assert.Equal(State.GameInProgress, GameManager.instance.state.currentState);
        Assert.Equal("0 / 1", p.Text("Objectives"));
        Car.transform.position = new Vector3(0, 0, 30);
        p.Do("wait 5");
        Assert.Equal("1 / 1", p.Text("Objectives"));
    }

    [Fact]
    public void RunningOutOfTimeHitsAndTippingOverFailTheMission()
    {
        using Play p = Start("EasyMission1");
        Assert.Equal(Color.white, p.Get<Text>("Time").color);
        p.Do("wait 55");
        // The time text turns red before the time runs out.
        Assert.Equal(Color.red, p.Get<Text>("Time").color);
        p.Do("wait 5");
        Assert.Equal("Out Of Time!", p.Text("FailReason"));
        Assert.Equal("ParkSpot 0: --:--:--", p.Text("MissionFailedObjectiveText1"));

        // Full left lock circles through the wall once a lap: one hit each lap.
        p.Do("click FailedReplay", "wait 8", "slide GearSlider 3", "drag Wheel -100 -100", "drag Wheel 0 -100", "down Gas", "wait 4");
        // Four seconds of circling leave 2 health on the HUD.
        Assert.Equal("2", p.Text("Health"));
        p.Do("wait 13", "up Gas", "up Wheel");
        Assert.Equal("Too Much Damage!", p.Text("FailReason"));
        Assert.Equal(State.GameOver, GameManager.instance.state.currentState);

        p.Do("click FailedReplay", "wait 8");
        // Tipped 60 degrees about z, the car fails as off road after 3 s.
        Car.transform.rotation = Quaternion.Euler(0, 0, 60);
        p.Do("wait 3");
        Assert.Equal("Off Road!", p.Text("FailReason"));
    }

    [Fact]
    public void RewindWithACoinOrAWatchedAdRunsTimeAndHealthBack()
    {
        using Play p = Start("EasyMission1");
        // The same full-lock circle for 17 s wears health down to 0.
        p.Do("slide GearSlider 3", "drag Wheel -100 -100", "drag Wheel 0 -100", "down Gas", "wait 17", "up Gas", "up Wheel");
        Assert.Equal(0f, Car.health);
        float failedAt = GameHud.instance.timerUI.time;
        int coins = GameData.instance.totalCoins;
        // The ad button stays hidden while coins remain.
        Assert.Null(p.Find("WatchAdRewind"));
        p.Do("click Rewind", "wait 1");
        Assert.Equal(State.GameRewind, GameManager.instance.state.currentState);
        Assert.Equal(coins - 1, GameData.instance.totalCoins);
        // The timer counts down, so a rewound timer shows more time left than at the failure.
        Assert.True(GameHud.instance.timerUI.time > failedAt);
        Assert.True(Car.health > 0);
        p.Do("wait 2");
        // Rewind lasts until the start-up countdown, then play resumes after it.
        Assert.Equal(State.GameStartUp, GameManager.instance.state.currentState);
        Assert.Equal(Car.health.ToString(), p.Text("Health"));
        p.Do("wait 4");
        Assert.Equal(State.GameInProgress, GameManager.instance.state.currentState);

        // No coin left: only the video rewinds; a click on the coin button finds nothing.
        GameData.instance.totalCoins = 0;
        Car.transform.rotation = Quaternion.Euler(0, 0, 60);
        p.Do("wait 3", "click Rewind");
        // With zero coins the coin rewind does nothing and the game stays over.
        Assert.Equal(State.GameOver, GameManager.instance.state.currentState);
        p.Do("click WatchAdRewind", "wait 1");
        Assert.Equal(State.GameRewind, GameManager.instance.state.currentState);
        Assert.Equal(0, GameData.instance.totalCoins);
        Car.transform.rotation = Quaternion.identity;
        p.Do("wait 6");
        Assert.Equal(State.GameInProgress, GameManager.instance.state.currentState);
    }
}
