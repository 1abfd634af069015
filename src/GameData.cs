/*
 * Holds the player's persistent state (selected car, controls, money, coins, purchased cars, ad
 * and rating flags) and mirrors it to PlayerPrefs. Awake loads it, then checks every 600 seconds
 * for a daily coin top-up, and turns loading-screen ads off when noAds was saved. totalCoins,
 * AddMoney and AddFreeCoin write their own key at once, while Save writes the rest in bulk. Each
 * change path ends in GameDataChanged, so gameDataChanged subscribers can refresh.
 */
using UnityEngine;
using WelbeVel.Serialize;
using WelbeVel;
using System;
using System.Collections.Generic;
using WelbeVel.iCloud;
/// <summary>
/// The game's main managers will be stored here
/// its a singleton so it can be accessed using GameData.instance.XXX
/// </summary>
public class GameData : Singleton<GameData>
{
    [Header("GamePlay")]
    public CarPlayer[] cars;
    public int currentCarNumber;
    public string highScorePrefixEasy;
    public string highScorePrefixHard;

    [Header("Bus Game")]
    public List<Passengers> AllPassengers = new List<Passengers>();
    public int maxPassengers = 15;
    public int maxPassengersBusStop;
    public float stopSpeedBusStop = 5;

    [Header("Controls")]
    public int invertControls;
    public bool vibration;

    [Header("Account")]
    public int totalmoney;
    public Action gameDataChanged;
    public bool noAds;
    /// <summary>
    /// Grant times are stored as Windows file times (100-nanosecond ticks), so they compare
    /// directly with TimeSpan tick constants; they are 0 after a missing or unparsable saved value.
    /// </summary>
    private long freeCoinsDate;
    private long randomCoinDate;
    private int rateMeCount;
    public bool gameGotRated;
    public List<int> purchasedCars = new List<int>();
    private int _totalCoints = 5;

    [Header("Names")]
    public string mainMenuSceneName = "MainMenu";
    public string gameSceneName = "ParkingGame";

    public int totalCoins
    {
        get { return _totalCoints; }
        set
        {
            // Negative results are clamped, so 2 coins minus 5 stores 0. Every set persists the
            // value and notifies listeners, including the set that Load makes.
            _totalCoints = Mathf.Max(value, 0);
            PlayerPrefs.SetInt("totalCoints", _totalCoints);
            GameDataChanged();
        }
    }

    /// <summary>
    /// set a new selected car
    /// </summary>
    public void SetCar(int value)
    {
        currentCarNumber = value;
        GameDataChanged();
    }

    /// <summary>
    /// add money to player's balance
    /// </summary>
    public void AddMoney(int value)
    {
        totalmoney += value;
        // The clamp comes after the addition: 10 plus -25 gives -15, which is stored as 0.
        totalmoney = Mathf.Max(totalmoney, 0);
        PlayerPrefs.SetInt("totalmoney", totalmoney);
        GameDataChanged();
    }

    public void GameDataChanged()
    {
        if (gameDataChanged != null)
            gameDataChanged();
    }

    protected override void Awake()
    {
        base.Awake();
        Load();
        InvokeRepeating("GetFreeCoints", 0, 600);

        LoadingScreen.instance.EnableAd = !noAds;
    }

    private void GetFreeCoints()
    {
        // Grants at most once a day. With freeCoinsDate at 0 (never saved), the test passes at
        // once; after that it passes only once more than a day of file-time ticks has elapsed.
        if (freeCoinsDate + TimeSpan.TicksPerDay < DateTime.Now.ToFileTime())
        {
            freeCoinsDate = DateTime.Now.ToFileTime();
            PlayerPrefs.SetString("freeCoinsDate", freeCoinsDate.ToString());

            // Tops the balance up to 3 but never lowers it, so 1 becomes 3 and 7 stays 7. The day
            // stamp is saved even when no coins are added.
            if (totalCoins < 3)
                totalCoins = 3;
        }
    }

    public bool LastTimeFreeCoin()
    {
        // True when more than an hour has passed since the last AddFreeCoin and the balance is
        // under 80. It only reports, so callers must call AddFreeCoin to grant the coin.
        if (randomCoinDate + TimeSpan.TicksPerHour < DateTime.Now.ToFileTime() && totalCoins < 80)
            return true;

        return false;
    }

    public void AddFreeCoin()
    {
        randomCoinDate = DateTime.Now.ToFileTime();
        PlayerPrefs.SetString("randomCoinDate", randomCoinDate.ToString());
        totalCoins++;
    }


    /// <summary>
    /// Load the game data from memory 
    /// </summary>
    public void Load()
    {
        purchasedCars = SerializeToString.XmlDeserializeFromString<List<int>>(PlayerPrefs.GetString("PurchasedCars")) ?? new List<int>();
        currentCarNumber = PlayerPrefs.GetInt("currentCarNumber", 0);
        invertControls = PlayerPrefs.GetInt("invertControls", 0);
        totalmoney = PlayerPrefs.GetInt("totalmoney", 0);
        noAds = PlayerPrefs.GetInt("noAds", 0) == 1;
        // Goes through the totalCoins setter, which writes the value back and notifies listeners;
        // 5 is the first-run default.
        totalCoins = PlayerPrefs.GetInt("totalCoints", 5);
        long.TryParse(PlayerPrefs.GetString("freeCoinsDate", string.Empty), out freeCoinsDate);
        long.TryParse(PlayerPrefs.GetString("randomCoinDate", string.Empty), out randomCoinDate);
        bool.TryParse(PlayerPrefs.GetString("vibration", bool.TrueString), out vibration);
        gameGotRated = PlayerPrefs.GetInt("gameGotRated", 0) == 1;

        GameDataChanged();
    }


    /// <summary>
    /// Save the game data to memory
    /// </summary>
    public void Save()
    {
        // The two date fields are not written here because GetFreeCoints and AddFreeCoin store
        // them as soon as they change.
        PlayerPrefs.SetString("PurchasedCars", SerializeToString.XmlSerializeToString(purchasedCars));
        PlayerPrefs.SetInt("currentCarNumber", currentCarNumber);
        PlayerPrefs.SetInt("invertControls", invertControls);
        PlayerPrefs.SetInt("totalmoney", totalmoney);
        PlayerPrefs.SetInt("noAds", Convert.ToInt32(noAds));
        PlayerPrefs.SetInt("totalCoints", totalCoins);
        PlayerPrefs.SetString("vibration", vibration.ToString());
        PlayerPrefs.SetInt("gameGotRated", Convert.ToInt32(gameGotRated));

        GameDataChanged();
    }


    public void RestoreGameDataFromCloud()
    {
        // Each value prefers the cloud copy, then the local PlayerPrefs value, then the hard
        // default. Nothing is saved here except totalCoins, whose setter persists it.
        purchasedCars = SerializeToString.XmlDeserializeFromString<List<int>>(iCloudGameSaving.GetString("PurchasedCars", PlayerPrefs.GetString("PurchasedCars"))) ?? new List<int>();
        currentCarNumber = iCloudGameSaving.GetInt("currentCarNumber", PlayerPrefs.GetInt("currentCarNumber", 0));
        invertControls = iCloudGameSaving.GetInt("invertControls", PlayerPrefs.GetInt("invertControls", 0));
        totalmoney = iCloudGameSaving.GetInt("totalmoney", PlayerPrefs.GetInt("totalmoney", 0));
        noAds = iCloudGameSaving.GetInt("noAds", PlayerPrefs.GetInt("noAds", 0)) == 1;
        totalCoins = iCloudGameSaving.GetInt("totalCoints", PlayerPrefs.GetInt("totalCoints", 5));
    }
}
