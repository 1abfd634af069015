/*
 * A store button for a money pack. It shows the amount on start; when its product is bought, it
 * opens a message menu with the dollar amount, records BuyIAP achievement progress and credits the
 * money through GameData.AddMoney, which persists it.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.IAP;
using WelbeVel;
using WelbeVel.Menus;

public class IAPMoneyProductButton : vg_IAPProductButton
{
    [MenuName]
    public int productPurchaseMessage;
    public int money;

    public Text moneyText;

    protected override void Awake()
    {
        base.Awake();

        if (moneyText != null)
            moneyText.text = money.ToString();

    }

    protected override void ProductPurchase(vg_IAPManagers.IAPProduct product)
    {
        var menu = MenuManager.instance.OpenMenu(productPurchaseMessage).menu.GetComponent<MessageMenu>();
        menu.text.text = "You have received $" + money;
        AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.BuyIAP, 1);
        GameData.instance.AddMoney(money);
    }
}
