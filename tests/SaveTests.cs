/*
 * Runs the game several times on one folder and checks what survives a new start: progress in the
 * prefs file, saves in the cloud folder and the key-value store, and the once-a-day coin top-up.
 * Each run is a fresh Play on the same folder, built through Restart, and each earlier Play is
 * disposed before the next is built. PlayerPrefs values set between runs shape what the next start
 * loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.iCloud;
using WelbeVel.Serialize;
using Xunit;

public class SaveTests
{
    // A new start of the program on the same prefs file and cloud folder; a real restart also clears the game's statics.
    static Play Restart(string folder)
    {
        // Without this, handlers that the previous run's objects added to the static callback
        // would also run on this run's cloud load.
        iCloudGameSaving.OnLoadedDataCompleted = null;
        return new Play(folder);
    }

    /// <summary>
    /// An unknown id makes Find return null, and reading points then throws.
    /// </summary>
    static int Points(string id) { return AchievementsManager.instance.achievements.Find(a => a.GlobalID == id).points; }

    [Fact]
    public void ProgressComesBackAfterTheProgramStartsAgain()
    {
        string folder = Play.NewFolder("{\"ints\":{\"totalmoney\":5000}}");
        using (var p = new Play(folder))
        {
            // Buys the Sports Car for $3000, changes every setting and waits a minute before the
            // first mission.
            p.Do("wait 4", "click MessageCancel", "click OpenGarage", "click NextCar", "click BuyCar", "click BuyCarQuestionConfirm", "click Back",
                "click NextPage", "click OpenSettings", "slide MusicVolume 0.25", "slide SoundVolume 0.5", "click Controls", "toggle Vibration",
                "click Back", "wait 60", "click PreviousPage", "click PlayEasy", "click EasyMission1", "wait 8");
            // The park timer's end of each mission: record, stars, the next mission or level and the reward ($500, then $700).
            GameManager.instance.GameFinish();
            p.Do("wait 1", "click NextLevel", "wait 8");
            GameManager.instance.GameFinish();
            // Set and saved by hand so the flag is in the prefs file before the restart.
            GameData.instance.noAds = true;
            GameData.instance.Save();
            Assert.Empty(EngineHost.Exceptions);
        }

        using (var p = Restart(folder))
        {
            p.Do("wait 4");
            // 5000 − 3000 for the car + 500 + 700 in rewards = 3200, shown with a dot between the
            // thousands.
            Assert.Equal("3.200", p.Get<Text>("Money").text);
            Assert.Equal(1, Points("buycar"));
            Assert.Equal(1, Points("settings"));
            Assert.True(GameData.instance.noAds);
            Assert.False(LoadingScreen.instance.EnableAd);
            p.Do("click OpenGarage");
            Assert.Equal("Sports Car", p.Get<Text>("CarName").text);
            Assert.NotNull(p.Find("SelectedCar"));
            p.Do("click Back", "click NextPage", "click OpenSettings");
            Assert.Equal(0.25f, p.Get<Slider>("MusicVolume").value);
            Assert.Equal(0.5f, p.Get<Slider>("SoundVolume").value);
            Assert.False(p.Get<Toggle>("Vibration").isOn);
            Assert.Null(p.Find("ControlsLeft"));
            Assert.Equal(1, GameData.instance.invertControls);
            p.Do("click Back", "click PreviousPage", "click PlayEasy");
            // Both finished missions keep three stars, mission 3 is open and mission 4 is still
            // locked.
            Assert.NotNull(p.Find("EasyMission1Star3"));
            Assert.NotNull(p.Find("EasyMission2Star3"));
            Assert.True(p.Get<Button>("EasyMission3").interactable);
            Assert.False(p.Get<Button>("EasyMission4").interactable);
            // The minute played before the restart counts with the seconds played since.
            p.Do("click EasyMission1", "wait 1");
            Assert.Equal(1, Points("minutes"));
            Assert.Empty(EngineHost.Exceptions);
        }
    }

    [Fact]
    public void CloudSavesLoadBackAndRestoreAfterThePrefsFileIsDeleted()
    {
        // There is no prefs file yet, so the first start asks whether to restore cloud data.
        string folder = Play.NewFolder(), prefs = Path.Combine(folder, "prefs.json");
        var cars = new List<int> { 0, 1 };
        using (var p = new Play(folder))
        {
            p.Do("wait 4");
            Assert.Contains("Do you want to restore your save data?", p.Host.Look());
            p.Do("click MessageCancel", "click CloudTest");
            Assert.Contains("StringNaam" + Environment.NewLine + "Int5" + Environment.NewLine + "Float1.23", p.Log);
            // Progress that another device saved to the cloud, and a key-value entry.
            iCloudGameSaving.SetInt("totalmoney", 2500);
            // The car list goes into the cloud save as an XML string.
            iCloudGameSaving.SetString("PurchasedCars", cars.XmlSerializeToString());
            iCloudGameSaving.SetString("PlayerName", "Zoë");
            iCloudGameSaving.SaveData();
            // The key-value store is saved apart from the game-saving store.
            iCloud.SetInt("best", 7);
            iCloud.SaveData();
        }

        using (var p = Restart(folder))
        {
            p.Do("wait 4");
            // The answer to the prompt was kept, so it is not asked again.
            Assert.DoesNotContain("restore your save data", p.Host.Look());
        }

        // Twice: the cloud must still hold the progress after a start that saved TestScript's values over it.
        for (int run = 0; run < 2; run++)
        {
            // With the prefs file gone, each start is a first start: confirming the restore
            // records the choice, yet money stays 0 until the restore button runs.
            File.Delete(prefs);
            using var p = Restart(folder);
            p.Do("wait 4", "click MessageConfirm", "wait 0.1");
            Assert.Equal(1, PlayerPrefs.GetInt("RestoreiCloudData"));
            Assert.Equal("0", p.Get<Text>("Money").text);
            iCloud.LoadData();
            Assert.Equal(7f, iCloud.GetInt("best", 0));
            // The restore button hides itself at start; its click is what a shown one would do.
            EngineHost.Objects.First(o => o.name == "RestoreCloud").GetComponent<RestorePurchases>().OnPointerClick(null);
            p.Do("wait 0.1");
            Assert.Equal("2.500", p.Get<Text>("Money").text);
            // The restore brings back the list that was saved as XML.
            Assert.Equal(cars, GameData.instance.purchasedCars);
            Assert.Equal("Zoë", iCloudGameSaving.GetString("PlayerName", ""));
            Assert.Empty(EngineHost.Exceptions);
        }
    }

    [Fact]
    public void DailyTopUpLiftsCoinsToThreeOnceADay()
    {
        // 25 hours back, more than a day, stored as a file-time string.
        string dayAgo = DateTime.Now.AddHours(-25).ToFileTime().ToString();
        string folder = Play.NewFolder("{\"ints\":{\"totalCoints\":1},\"strings\":{\"freeCoinsDate\":\"" + dayAgo + "\"}}");
        string Coins()
        {
            using var p = Restart(folder);
            p.Do("wait 4");
            return p.Get<Text>("Coins").text;
        }

        // One coin is lifted to three.
        Assert.Equal("3", Coins());
        PlayerPrefs.SetInt("totalCoints", 0);
        // The top-up moved the date forward, so an empty purse at the next start stays empty.
        Assert.Equal("0", Coins());
        PlayerPrefs.SetInt("totalCoints", 7);
        PlayerPrefs.SetString("freeCoinsDate", dayAgo);
        // Seven is above three and stays, but the date is still rewritten, as the next assert
        // checks.
        Assert.Equal("7", Coins());
        Assert.NotEqual(dayAgo, PlayerPrefs.GetString("freeCoinsDate"));
    }

    [Fact]
    public void MissingCloudDataLeavesTheKeyValueStoreAsItIs()
    {
        using var p = new Play(Play.NewFolder());
        p.Do("wait 4");
        iCloud.SetInt("best", 7);
        iCloud.LoadData();
        // With no cloud data on file, loading keeps the in-memory entry, and a missing key gives
        // the default.
        Assert.Equal(7f, iCloud.GetInt("best", 0));
        Assert.Equal(-1f, iCloud.GetInt("other", -1));
    }
}
