/*
 * In-game HUD singleton that other scripts reach through instance. Start loads a top banner unless
 * ads are off, and subscribes to GameData changes. ResetUI runs once the GameManager has a current
 * car: it wires health, shows the play widgets and hooks the park timer to objective progress. The
 * remaining methods are thin setters for objective text, spot target, control side, gear arrows
 * and camera help.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using WelbeVel;

public class GameHud : MonoBehaviour
{
    public static GameHud instance;

    public SliderAnimUI health;
    public GameObject leftControls;
    public GameObject rightControls;
    public CountDownUI countDown;
    public Button pause;
    public TimerUI timerUI;
    public Text ObjectiveCounter;
    public GearShift[] gearShifts;
    public ParkTimer parkTimer;
    public SpotFinder findSpot;
    public Text rewinds;
    public GameObject[] cameraArrow;
    public CamControllerUI[] camController;


    [NonSerialized]
    public CarPlayer currentCar;


    void Awake()
    {
        // The first HUD to wake keeps the slot; later ones do not replace it.
        if (instance == null)
            instance = this;
    }

    void Start()
    {
        if (!GameData.instance.noAds)
        {
            AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.SmartBanner, AdmobAd.AdLayout.Top);
        }
        SetSpotfinder(true);
        // Assignment replaces any earlier callback, so only this HUD hears about game data
        // changes.
        GameData.instance.gameDataChanged = GameDataChanged;
    }

    public void GameDataChanged()
    {
        rewinds.text = GameData.instance.totalCoins.ToString();
    }

    public void ResetUI()
    {
        // Needs GameManager.instance.currentCar to exist; the car's healthChanged callback then
        // drives the health slider.
        currentCar = GameManager.instance.currentCar.GetComponent<CarPlayer>();
        currentCar.healthChanged = SetHealth;
        health.SetMaxValue(currentCar.maxHealth);
        SetHealth(currentCar.health);
        health.gameObject.SetActive(true);
        pause.gameObject.SetActive(true);
        countDown.gameObject.SetActive(true);
        timerUI.gameObject.SetActive(true);
        // The park timer stays hidden until it is used; when it completes, GameManager moves on to
        // the next objective.
        parkTimer.gameObject.SetActive(false);
        if (GameManager.instance != null)
            parkTimer.onComplete = GameManager.instance.NextObjective;
        SwitchControls(GameData.instance.invertControls);
        GameDataChanged();
    }

    public void ObjectiveProgress(int cur, int total)
    {
        ObjectiveCounter.text = cur + " / " + total;
        ObjectiveCounter.transform.DOScale(2f, 0.6f).SetEase(Ease.InOutFlash);
    }

    public void SetSpotTarget(Transform target)
    {
        findSpot.worldObject = target;
        ObjectiveCounter.transform.DOScale(3f, 1f).SetEase(Ease.InOutFlash);
    }

    public void SetHealth(float value)
    {
        if (health != null)
            health.SetValue(value);
    }

    public void SwitchControls(int value)
    {
        // 0 shows the left control set and 1 the right; any other value leaves both as they are.
        switch (value)
        {
            case 0:
                leftControls.SetActive(true);
                rightControls.SetActive(false);
                break;
            case 1:
                leftControls.SetActive(false);
                rightControls.SetActive(true);
                break;
        }
    }

    public void SetSpotfinder(bool value)
    {
        findSpot.gameObject.SetActive(value);
    }

    public void SetGearShiftArrow(int value)
    {
        foreach (GearShift gs in gearShifts)
        {
            gs.SetArrowActive(value);
        }
    }

    public void DisableGearShiftArrow()
    {
        foreach (GearShift gs in gearShifts)
        {
            gs.DisableArrows();
        }
    }


    void OnDestroy()
    {
        AdmobAd.Instance().DestroyBannerAd();
    }

    public void ToggleCameraHelp(bool isOn)
    {
        // Once a camera button has been pressed the flag is 1, and requests to show the arrows are
        // ignored, though hiding them still works.
        bool disableCameraControls = (PlayerPrefs.GetInt("DisableCameraButton") == 1);

        if (disableCameraControls && isOn)
            return;

        for (int i = 0; i < cameraArrow.Length; ++i) {

            if (cameraArrow[i] != null)
                cameraArrow[i].SetActive(isOn);
        }
    }
}
