/*
 * Game-specific purchase manager. On a failure it also shows the error text in a message menu.
 * After any recognized purchase, whatever the product, it turns ads off, asks the player to rate
 * the game and saves GameData.
 */
using WelbeVel.IAP;
using WelbeVel.Menus;
using WelbeVel;

public class IAPManagers : vg_IAPManagers
{
    [MenuName]
    public int failPurchaseMenu;

    protected override void FailPurchaseProduct(string errorMessage, IAPProduct product)
    {
        base.FailPurchaseProduct(errorMessage, product);
        var menu = MenuManager.instance.OpenMenu(failPurchaseMenu, false, true).menu.GetComponent<MessageMenu>();
        menu.text.text = errorMessage;
    }

    protected override void ProductPurchase(IAPProduct product)
    {
        base.ProductPurchase(product);
        GameData.instance.noAds = true;
        LoadingScreen.instance.EnableAd = false;

        MenuManager.instance.MessageBox("Do you like to rate this game", MessageType.RateMe);
        GameData.instance.Save();
    }
}
