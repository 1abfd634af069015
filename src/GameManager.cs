/*
 * Runs one mission inside the game scene as a state machine of start-up countdown, play, rewind
 * and game over. Awake builds the mission from the level manager's current selection, and Start
 * spawns the player, wires the HUD timer and enters start-up. Update forwards each frame to the
 * state machine. The Begin_, Update_ and End_ methods carry the state names given to that machine
 * and are not called directly here. Results leave through GameOver, which shows the failure menu,
 * and GameFinish, which hands the elapsed time to the level manager, shows stars and pays the
 * reward.
 */
using UnityEngine;
using WelbeVel.Menus;
using System;
using WelbeVel;

public class GameManager : MonoBehaviour {

    public enum GameOverType
    {
        OutOfTime,
        TooMuchDamage,
        OffRoad
    }

    public enum GameState 
    {
        GameStartUp,
        GameInProgress,
        GameRewind,
        GameOver
    }

    [Header ("Rewind")]
    public Chronos.GlobalClock clock;

    /// <summary>
    /// Seconds left in the current rewind, set from rewindtime when a rewind begins and counted
    /// down each frame.
    /// </summary>
    float rewindCounter;

    /// <summary>
    /// Set by the first GameManager to wake; later ones leave it unchanged.
    /// </summary>
    public static GameManager instance;

    [Header("Menus")]
    [MenuName]
    public int GameOverMenuName;
    [MenuName]
    public int GameFinishMenuName;

    [Header("In Game Music")]
    public AudioClip gameMusic;
    public AudioClip missionfinishSounds;
    public AudioClip missionFailedSounds;

    public GameObject goatWarning;
    public GameObject rockSlide;

    public GameObject nextMission;

    CarPlayer _currentCar;

    GameHud gameHud;
    CameraFilterPack_TV_VHS camFx;

    /// <summary>
    /// rewindSpeed becomes the global clock's local time scale during a rewind, so the default -1
    /// runs clock-driven time backward at normal speed; rewindtime is the longest a rewind lasts,
    /// in seconds.
    /// </summary>
    public float rewindSpeed = -1, rewindtime = 2;

    public StateMachine<GameState> state { get; private set; }

    /// <summary>
    /// Assigning a car also notifies carChanged subscribers with the new value, null included.
    /// </summary>
    public CarPlayer currentCar {
        get{ return _currentCar; }
        set { _currentCar = value; if (carChanged != null) carChanged(_currentCar); }
    }
    public Mission currentMissions { get; set; }

    public Action<CarPlayer> carChanged;

    // Use this for initialization
    void Awake() {

        if (instance == null)
            instance = this;

        // Searches the scene only when no clock was assigned in the inspector.
        if (clock == null)
            clock = FindObjectOfType<Chronos.GlobalClock>();

        state = new StateMachine<GameState>(this);

        // The mission is created in Awake so currentMissions exists by the time Start uses it.
        CreateMission();
    }



    // Use this for initialization
    void Start () {

        gameHud  = GameHud.instance;

        // Begin_GameStartUp dereferences currentCar, so a car must be assigned before GameStartUp
        // is entered below.
        currentMissions.SpawnPlayer();

        camFx = Camera.main.GetComponent<CameraFilterPack_TV_VHS>();
        // The VHS filter is on only while rewinding; Begin_GameRewind enables it and
        // End_GameRewind turns it off.
        camFx.enabled = false;

        // The timer starts at the full mission time, the value GameFinish and Update_GameRewind
        // both measure against.
        gameHud.timerUI.time = currentMissions.missionTime;
        gameHud.timerUI.recordTime = currentMissions.recordTime;
        gameHud.timerUI.onComplete = () =>
        {
            GameOver(GameOverType.OutOfTime);
        };

        state.SetState(GameState.GameStartUp);
    }
	

    void Update ()
    {
        state.Update();
    }

    public void CreateMission()
    {
        if (currentMissions != null)
            Destroy(currentMissions.gameObject);

        currentMissions = Instantiate(LevelManager.instance.GetMission());

        currentMissions.gameObject.SetActive(true);

        currentMissions.StartMission();
    }

    public void NextObjective()
    {
        // ActivateNextParkSpot returning true ends the mission as finished.
        if(currentMissions.ActivateNextParkSpot())
            GameFinish();
    }

    #region GameStartUp State
    void Begin_GameStartUp()
    {
        // The countdown's OnComplete hands control to GameInProgress; until then the car is frozen
        // with input, physics and damage all off.
        gameHud.countDown.StartCountDown();
        gameHud.countDown.OnComplete = () => 
        {
            state.SetState(GameState.GameInProgress);
        };

        gameHud.ResetUI();

        currentCar.axisCarController.disableInput = true;
        currentCar.carRigidbody.isKinematic = true;
        currentCar.disableDamage = true;

    }
    #endregion

    #region GameInProgress State
    void Begin_GameInProgress()
    {
        AudioManager.instance.PlayMusic(gameMusic, 1f);

        // Undoes each of the three freezes set in Begin_GameStartUp.
        currentCar.carRigidbody.isKinematic = false;
        currentCar.disableDamage = false;
        currentCar.axisCarController.disableInput = false;

        gameHud.timerUI.StartTimer();
        gameHud.SetGearShiftArrow(currentMissions.startGearSiftArrow);
    }
    #endregion

    #region GameRewind State
    void Begin_GameRewind()
    {
        // Music plays at 1.5 times pitch during the rewind; End_GameRewind sets it back to 1.
        AudioManager.instance.musicAudioSource.pitch = 1.5f;
        AudioManager.instance.PlayMusic(gameMusic, 1f);

        AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.RewindTime, 1, false);

        gameHud.timerUI.StopTimer();

        clock.localTimeScale = rewindSpeed;

        currentCar.axisCarController.disableInput = true;
        // Kinematic bodies, car and trailer, are not moved by the physics engine while the clock
        // runs backward.
        currentCar.carRigidbody.isKinematic = true;
        currentCar.disableDamage = true;

        if (currentCar.trailer != null)
            currentCar.trailer.GetComponent<Rigidbody>().isKinematic = true;

        rewindCounter = rewindtime;

        camFx.enabled = true;
    }

    void Update_GameRewind()
    {
        rewindCounter -= Time.deltaTime;

        // The rewind stops after rewindtime seconds or once the timer value reaches missionTime
        // minus 1, e.g. 59 or more for a 60 second mission, and then restarts through the
        // countdown.
        if (gameHud.timerUI.time >= currentMissions.missionTime - 1 || rewindCounter < 0)
        {
            state.SetState(GameState.GameStartUp);
        }
    }

    void End_GameRewind()
    {
        AudioManager.instance.musicAudioSource.pitch = 1f;
        camFx.enabled = false;

        // Restores normal time, sets gear input to 3, zeroes the car's velocity before ResetCar,
        // and re-enables trailer physics with zero velocity.
        clock.localTimeScale = 1;
        currentCar.axisCarController.inputGear = 3;

        currentCar.carRigidbody.velocity = Vector3.zero;

        currentCar.disableDamage = false;

        currentCar.ResetCar();
        currentCar.soundController.MuteAudio(false);

        if (currentCar.trailer != null)
        {   
            currentCar.trailer.GetComponent<Rigidbody>().velocity = Vector3.zero;
            currentCar.trailer.GetComponent<Rigidbody>().isKinematic = false;
        }
    }
    #endregion

    #region GameOver State
    void Begin_GameOver()
    {
        // The menu and the time freeze are set up by GameOver or GameFinish before this state is
        // entered.
        currentCar.disableDamage = true;
        gameHud.timerUI.StopTimer();
        currentCar.axisCarController.disableInput = true;
        currentCar.carRigidbody.isKinematic = true;
        currentCar.ResetCar();
        currentCar.axisCarController.disableInput = false;

        AudioManager.instance.StopMusic();
    }

    public void GameOver(GameOverType type)
    {
        // The failure menu is opened first so its text can be set for the given reason.
        MissionFailedMenu mif = MenuManager.instance.OpenMenu(GameOverMenuName, false, true).menu.GetComponent<MissionFailedMenu>();

        switch (type)
        {
            case GameOverType.OutOfTime:
                mif.missionFailText.text = "Out Of Time!";
                break;
            case GameOverType.TooMuchDamage:
                mif.missionFailText.text = "Too Much Damage!";
                break;
            case GameOverType.OffRoad:
                mif.missionFailText.text = "Off Road!";
                break;
        }

        currentCar.ResetCar();
        currentCar.GetComponent<SoundController>().MuteAudio(true);

        // A time scale of 0 freezes everything driven by the global clock behind the menu.
        clock.localTimeScale = 0;

        AudioManager.instance.PlayOneShot(missionFailedSounds, 1f, AudioManager.AudioType.FX);

        state.SetState(GameState.GameOver);
    }

    public void GameFinish()
    {
        currentCar.ResetCar();

        // Elapsed time is the full mission time minus the timer's value, e.g. 60 minus 20 gives
        // 40, which is both stored and shown.
        float record = currentMissions.missionTime - GameHud.instance.timerUI.time;
        LevelManager.instance.CompleteMission(record, GameHud.instance.timerUI.time, LevelManager.instance.difficulty);

        MissionCompletedMenu mcm = MenuManager.instance.OpenMenu(GameFinishMenuName, false, true).menu.GetComponent<MissionCompletedMenu>();

        mcm.currentTime.text = TimerUI.FormatedTimeString(record);
        mcm.yourBestTime.text = TimerUI.FormatedTimeString(LevelManager.instance.GetMissionRecord());

        // Stars are the timer's value over the mission's recordTime, times 3, rounded, e.g. 20 /
        // 30 * 3 = 2; LevelManager stores the same figure clamped to 0..3.
        int stars = Mathf.RoundToInt((GameHud.instance.timerUI.time / currentMissions.recordTime) * 3);

        mcm.SetStars(stars);

        GameData.instance.AddMoney(currentMissions.reward);

        AudioManager.instance.PlayOneShot(missionfinishSounds, 1f, AudioManager.AudioType.FX);

        state.SetState(GameState.GameOver);
    }

    public void RewardVideo()
    {
        // Adds the mission reward again on top of the one GameFinish paid, and reads the finish
        // menu by index, so that menu must already exist.
        GameData.instance.AddMoney(currentMissions.reward);
        

        MissionCompletedMenu mcm = MenuManager.instance.menus[GameFinishMenuName].menu.GetComponent<MissionCompletedMenu>();
        // The animation counts to one and a half times the reward, truncated, e.g. 100 gives 150.
        mcm.CountAdAnim((int)(currentMissions.reward*1.5f));

    }
    #endregion
}
