/*
 * A store button for a coin pack. It shows the pack size on start; when its product is bought, it
 * opens a message menu, records BuyIAP achievement progress and adds the coins through GameData's
 * clamping, persisting totalCoins setter.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.IAP;
using WelbeVel;
using WelbeVel.Menus;

public class IAPCoinsProductButton : vg_IAPProductButton
{
    [MenuName]
    public int productPurchaseMessage;
    public int coins;

    public Text coinsText;

    protected override void Awake()
    {
        base.Awake();

        if (coinsText != null)
            coinsText.text = coins.ToString();
    }

    protected override void ProductPurchase(vg_IAPManagers.IAPProduct product)
    {
        var menu = MenuManager.instance.OpenMenu(productPurchaseMessage).menu.GetComponent<MessageMenu>();
        menu.text.text = "You have received " + coins + " rewind";
        AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.BuyIAP, 1);
        GameData.instance.totalCoins += coins;
    }
}
