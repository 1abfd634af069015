using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Menus;

/// <summary>
/// This file contains the visuals behaviour for the menu
/// when GameData is changed update visuals
/// when direction button is pressed in main menu update visuals
/// </summary>
public class TopBarMenu : MonoBehaviour
{
    public Text money;
    public Text coins;
    public SliderAnimUI health;
    public Text currentMenu;

    void Start()
    {
        MenuManager.instance.menuChanged = MenuNameChanged;
        GameData.instance.gameDataChanged = GameDataChanged;
        MenuNameChanged(MenuManager.instance.currentMenu);
        GameDataChanged();
    }

    /// <summary>
    /// Change the menu title
    /// </summary>
    void MenuNameChanged(MenuManager.Menu menu)
    {
        if (menu != null)
        {
            currentMenu.text = menu.name;
        }
        else
        {
            currentMenu.text = string.Empty;
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Update visuals when player buys something from the shop
    /// </summary>
    void GameDataChanged()
    {
        if (money != null)
            money.text = UtilityFunctions.ConvertToMoney(GameData.instance.totalmoney);
        ShopItem item = GameData.instance.cars[GameData.instance.currentCarNumber].GetComponent<ShopItem>();
        if (item != null && health != null)
        {
            health.SetValue(item.health);
        }
        if (coins != null)
        {
            coins.text = GameData.instance.totalCoins.ToString();
        }
        
    }
}
