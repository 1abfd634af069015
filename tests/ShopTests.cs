/*
 * Checks buying cars in the garage, store purchases and rewarded videos. Start gives each test a
 * new folder whose prefs answer the restore prompt and hold the starting money, and it clears the
 * manager's static store controller by reflection before the host starts. Buy hands a product
 * straight to ProcessPurchase, so a test can act as if the store had paid. Going through the shop
 * buttons instead ends in a payment that the host's store declines in these tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using WelbeVel.IAP;
using Xunit;

public class ShopTests
{
    // A player who has already answered the cloud-restore prompt, with some money saved.
    static Play Start(int money = 0)
    {
        string folder = Play.NewFolder("{\"ints\":{\"RestoreiCloudData\":1,\"totalmoney\":" + money + "}}");
        // The store controller is static and would outlive the previous run's manager.
        typeof(vg_IAPManagers).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        var p = new Play(folder);
        p.Do("wait 4");
        return p;
    }


    /// <summary>
    /// A consumable product carrying only an id, which the manager checks against the products it
    /// knows.
    /// </summary>
    static void Buy(string id) { vg_IAPManagers.instance.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(id, ProductType.Consumable)))); }

    [Fact]
    public void GarageBrowsesBuysWithConfirmRefusesWithoutMoneyAndSpawnsTheSelectedCar()
    {
        // 3500 pays for the 3000 Sports Car and leaves 500, short of the 5000 bus.
        using var p = Start(3500);
        GameData data = GameData.instance;
        p.Do("click OpenGarage", "wait 1");
        Assert.Equal("City Car", p.Text("CarName"));
        Assert.NotNull(p.Find("SelectedCar"));

        p.Do("click NextCar", "wait 1.5");
        Assert.Equal("Sports Car", p.Text("CarName"));
        Assert.Equal("$3.000", p.Text("CarPrice"));
        // Health, engine, brake and steering bars for the Sports Car, in that order.
        Assert.Equal(new[] { 4f, 3f, 3f, 4f }, new[] { "HealthBar", "EngineBar", "BrakeBar", "SteeringBar" }.Select(s => p.Get<Slider>(s).value));
        var garage = p.Get<GarageMenu>("Garage");
        p.Do("drag CarPreview 200 0", "wait 0.5");
        // A drag turns the preview's spawn point away from zero.
        Assert.NotEqual(0f, garage.currentShopItem.spawnPoint.localEulerAngles.y);
        // At 20 frames a second the turn settles too.
        EngineHost.FrameTime = 1f / 20f;
        p.Do("drag CarPreview 200 0", "wait 1");
        float turned = garage.currentShopItem.spawnPoint.localEulerAngles.y;
        p.Do("wait 1");
        // This is put back to 1/30 before the assert, so a failure still leaves the default rate.
        EngineHost.FrameTime = 1f / 30f;
        // Equal to one decimal place: another second of waiting moves the angle no further, so the
        // turn has stopped at the lower frame rate.
        Assert.Equal(turned, garage.currentShopItem.spawnPoint.localEulerAngles.y, 1);

        p.Do("click BuyCar");
        // The question shows the price without the thousands dot.
        Assert.Equal("Do you want to spend $3000", p.Text("BuyCarQuestion/Message"));
        p.Do("click BuyCarQuestionConfirm");
        // 3500 − 3000 = 500.
        Assert.Equal(500, data.totalmoney);
        Assert.Contains(1, data.purchasedCars);
        Assert.Equal(1, data.currentCarNumber);
        Assert.NotNull(p.Find("SelectedCar"));

        // The bus costs 5000: too little money opens the insufficient-funds menu and buys nothing.
        p.Do("click NextCar", "click BuyCar");
        Assert.NotNull(p.Find("NoMoneyConfirm"));
        Assert.Equal(500, data.totalmoney);
        Assert.DoesNotContain(2, data.purchasedCars);

        // Closing it shows the selected car again; the free City Car can be selected, then the bought one again.
        p.Do("click NoMoneyConfirm", "click PreviousCar", "click SelectCar");
        Assert.Equal(0, data.currentCarNumber);
        p.Do("click NextCar");
        // An owned car shows SelectCar.
        Assert.NotNull(p.Find("SelectCar"));
        p.Do("click SelectCar", "click Back", "click PlayEasy", "wait 1", "click EasyMission1", "wait 6");
        // The mission spawns the car that was selected last, which is the bought Sports Car.
        Assert.Equal("Sports Car", GameManager.instance.currentCar.GetComponent<ShopItem>().itemName);
    }

    [Fact]
    public void ShopPurchaseFailsUnpaidAndGrantsMoneyCoinsAndNoAdsWhenTheStorePays()
    {
        using var p = Start();
        GameData data = GameData.instance;
        p.Do("click NextPage", "wait 1", "click OpenShop", "wait 1", "click MoneyPack", "wait 0.5");
        // Through the shop buttons the store declines the payment, and nothing is granted.
        Assert.Contains("PaymentDeclined", p.Text("PurchaseFailed/Message"));
        Assert.Equal(0, data.totalmoney);
        Assert.False(data.noAds);

        p.Do("click PurchaseFailedConfirm");
        // A paid purchase grants its money at once and also opens the rate prompt.
        Buy("money_5000");
        Assert.Equal(5000, data.totalmoney);
        Assert.Equal("You have received $5000", p.Text("Purchased/Message"));
        Assert.NotNull(p.Find("RateConfirm"));
        Buy("rewind_10");
        // 10 rewind coins on top of the 5 that a new player starts with.
        Assert.Equal(15, data.totalCoins);
        Buy("no_ads");
        Assert.True(data.noAds);

        p.Do("click RateCancel", "click PurchasedConfirm", "click Back");
        // Only log text written after this length is searched, so earlier ad lines don't count.
        int mark = p.Log.Length;
        p.Do("click PreviousPage", "click PlayEasy", "wait 1", "click EasyMission1", "wait 6");
        Assert.NotNull(GameManager.instance.currentCar);
        // With noAds bought, starting a mission logs no ad.
        Assert.DoesNotContain("[ads]", p.Log.Substring(mark));

        // Back in a new main menu, the destroyed shop's buttons no longer answer the store: one pack pays once.
        p.Do("click PauseButton", "click PauseMainMenu", "wait 8", "click NextPage", "wait 1", "click OpenShop");
        Buy("money_5000");
        // 5000 + 5000 = 10000, and no more.
        Assert.Equal(10000, data.totalmoney);
    }

    [Fact]
    public void RewardedVideosGiveMoneyRewindCoinsTheFreeCoinAndTheExtraMissionReward()
    {
        using var p = Start();
        GameData data = GameData.instance;
        p.Do("click FreeMoney", "wait 0.5");
        // The video pays 500 and hides FreeMoney for 30 seconds.
        Assert.Equal(500, data.totalmoney);
        Assert.Equal("You have received $500", p.Text("Message/Message"));
        Assert.Null(p.Find("FreeMoney"));
        p.Do("click MessageConfirm", "wait 30");
        Assert.NotNull(p.Find("FreeMoney"));

        p.Do("click FreeRewind", "wait 0.5");
        // The 5 starting coins plus one rewind coin.
        Assert.Equal(6, data.totalCoins);

        // "No", then Back, then "Yes": the earlier boxes' answers are gone, so one video plays for the one coin.
        int mark = p.Log.Length;
        p.Do("click PlayEasy", "wait 1", "click EasyFreeCoin1_1", "click QuestionCancel", "click EasyFreeCoin1_1", "key Escape",
            "click EasyFreeCoin1_1", "click QuestionConfirm", "wait 1");
        // Splitting on the phrase and dropping the first piece leaves one piece per occurrence, so
        // Single means exactly one video.
        Assert.Single(p.Log.Substring(mark).Split("rewarded video watched").Skip(1));
        Transform coin = p.Find("EasyFreeCoin1_1").transform;
        // While it is counted, the coin sits under the Coins object.
        Assert.Equal("Coins", coin.parent.name);
        p.Do("wait 2");
        // After two seconds the coin is added and its object is hidden.
        Assert.Equal(7, data.totalCoins);
        Assert.False(coin.gameObject.activeSelf);

        // Easy mission 1: the spot is 30 m straight ahead; drive, brake, shift to P and wait for the park timer.
        p.Do("click Back", "click PlayEasy", "wait 1", "click EasyMission1", "wait 6", "slide GearSlider 3", "down Gas", "wait 2.9", "up Gas",
            "down Brake", "wait 2", "up Brake", "slide GearSlider 0", "wait 8");
        // 500 from FreeMoney plus this mission's 500 reward gives 1000.
        Assert.Equal("500", p.Text("Reward"));
        Assert.Equal(1000, data.totalmoney);
        p.Do("click WatchAdReward", "wait 0.5");
        // Half a second in, the shown reward is still counting, strictly between 0 and 750.
        Assert.InRange(int.Parse(p.Text("Reward")), 1, 749);
        p.Do("wait 1");
        Assert.Equal("750", p.Text("Reward"));
        Assert.Equal(1500, data.totalmoney);
        // The extra reward can be watched only once.
        Assert.Null(p.Find("WatchAdReward"));
    }

    [Fact]
    public void WithoutAVideoNoRewardIsGivenAndTheFailureMessageOpens()
    {
        using var p = Start();
        GameData data = GameData.instance;
        // Set after the Play constructor, which clears it, so only this test's clicks find no
        // video.
        Environment.SetEnvironmentVariable("GAME_ADS_NO_VIDEO", "1");
        p.Do("click FreeMoney", "wait 0.5");
        Assert.Equal("Unable to show the video", p.Text("Message/Message"));
        p.Do("click MessageConfirm", "click FreeRewind", "wait 0.5");
        Environment.SetEnvironmentVariable("GAME_ADS_NO_VIDEO", null);
        Assert.Equal(0, data.totalmoney);
        // No coin reward either: still the starting 5.
        Assert.Equal(5, data.totalCoins);
        Assert.NotNull(p.Find("FreeMoney"));
    }

    [Fact]
    public void ShopFailsBeforeTheStoreIsReadyAndIgnoresUnknownProducts()
    {
        using var p = Start();
        // There is no wait after OpenShop, so the click comes before the store has finished
        // starting up.
        p.Do("click NextPage", "wait 1", "click OpenShop", "click RewindPack");
        Assert.Contains("FAIL. To initialize.", p.Text("PurchaseFailed/Message"));
        // The failure freed the button: once the store is ready a second click reaches it.
        p.Do("click PurchaseFailedConfirm", "wait 0.5", "click RewindPack", "wait 0.5");
        // After half a second the store takes the click and declines it.
        Assert.Contains("[store] purchase of rewind_10: payment declined", p.Log);

        p.Do("click PurchaseFailedConfirm");
        // An id the manager does not know is logged and grants nothing.
        Buy("gold_bars");
        Assert.Contains("Unrecognized product", p.Log);
        Assert.Equal(5, GameData.instance.totalCoins);
        Assert.False(GameData.instance.noAds);
    }
}
