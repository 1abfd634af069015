/*
 * Runs the car garage screen: it builds one hidden preview per car in GameData, shows one at a
 * time, and switches the buy, select and selected buttons to match whether that car is owned,
 * unlocked or already chosen. Awake builds the previews and wires the buttons, MenuActive jumps to
 * the player's current car, and next and previous step through the list with wrap-around. Buying
 * goes through BuyItemConfirm, which opens a confirm dialog whose confirm action calls BuyItem.
 * currentShopItemIndex is the shared cursor every method reads.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Menus;
using System.Collections.Generic;

public class GarageMenu : MonoBehaviour, IMenuActive
{
    [Header("UI")]
    public ItemInfo itemInfo;
    public Text price;

    [Header("Buttons")]
    public CameraTouchPanel cameraTouchPanel;
    public Button nextButton;
    public Button previousButton;
    public Button buyButton;
    public Button selectButton;
    public Button selectedButton;

    [Header("Shop")]
    public Transform shopItemsSpawn;
    public ShopItemSpawn shopItemPrefab;
    public RenderTexture renderTexture;
    public float itemsSpace = 10;
    [Header("Menu's")]      [MenuNameAttribute]
    public int insufficientFunds;
    [MenuNameAttribute]
    public int buyConfirm;


    [HideInInspector]
    public List<ShopItemSpawn> shopItems;

    public ShopItemSpawn currentShopItem
    {
        // Clamps the cursor into the list range, so with 5 items an index of 7 reads item 4 and -1
        // reads item 0.
        get { return shopItems[Mathf.Clamp(currentShopItemIndex, 0, shopItems.Count - 1)]; }
    }

    [HideInInspector]
    public int currentShopItemIndex;

    [Header("Audio")]
    public AudioClip buySound;

    /// <summary>
    /// Which one of the three purchase-state buttons ShowButton leaves visible.
    /// </summary>
    public enum ButtonType {buy, select, selected }

    private void Awake()
    {
        // Previews must exist before any ShowItem call, since every show path indexes shopItems.
        CreateShopItem(GameData.instance.cars);

        if (nextButton != null)
        {
            nextButton.gameObject.SetActive(true);
            nextButton.onClick.AddListener(ShowNextItem);
        }

        if (previousButton != null)
        {
            previousButton.gameObject.SetActive(true);
            previousButton.onClick.AddListener(ShowPreviousItem);
        }

        if (buyButton != null)
        {
            buyButton.onClick.AddListener(BuyItemConfirm);
        }

        if (selectButton != null)
        {
            selectButton.onClick.AddListener(SelectItem);
        }

        if (selectedButton != null)
        {
            selectedButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows only the button matching buttonType and hides the other two; unassigned buttons are
    /// ignored.
    /// </summary>
    public void ShowButton(ButtonType buttonType)
    {
        if (buyButton != null)
        {
            buyButton.gameObject.SetActive(buttonType == ButtonType.buy);
        }

        if (selectButton != null)
        {
            selectButton.gameObject.SetActive(buttonType == ButtonType.select);
        }

        if (selectedButton != null)
        {
            selectedButton.gameObject.SetActive(buttonType == ButtonType.selected);
        }
    }

    public void CreateShopItem(CarPlayer[] items)
    {
        // Each call replaces the list, so previews from an earlier call are no longer tracked
        // here.
        shopItems = new List<ShopItemSpawn>();

        for (int i = 0; i < items.Length; i++)
        {
            ShopItemSpawn shopItem = Instantiate<ShopItemSpawn>(shopItemPrefab);
            shopItem.transform.parent = shopItemsSpawn;
            shopItem.transform.localPosition = Vector3.zero;
            shopItem.transform.localRotation = Quaternion.identity;
            shopItem.gameObject.SetActive(false);
            // Every preview camera draws into the shared renderTexture; previews stay inactive
            // until ShowItem turns one on.
            shopItem.shopCamera.targetTexture = renderTexture;

            ShopItem item = items[i].GetComponent<ShopItem>();
            GameObject obj = Instantiate<GameObject>(items[i].GetComponent<ShopItem>().shopCar);

            if (item == null)
            {
                Debug.LogWarning("ShopItem Component is missing!!!!");
                continue;
            }

            // The car model goes under the preview's spawnPoint, the transform Update rotates from
            // touch input.
            obj.transform.parent = shopItem.spawnPoint.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            shopItem.shopItem = item;
            shopItems.Add(shopItem);
        }
    }

    private void OnDisable()
    {
        // Hides the shown preview when the garage is disabled so its camera stops rendering.
        if (shopItems[currentShopItemIndex] != null)
        {
            shopItems[currentShopItemIndex].gameObject.SetActive(false);
        }
    }

    public void MenuActive()
    {
        ShowItem(GameData.instance.currentCarNumber);
    }

    void Update()
    {
        if (currentShopItem.isActiveAndEnabled)
        {
            // Turns the visible car to the touch panel's rotation every frame while its preview is
            // active.
            currentShopItem.spawnPoint.localRotation = cameraTouchPanel.GetRotation();
        }
    }

    public void ShowCurrentItem()
    {
        ShowItem(currentShopItemIndex);
    }

    public void ShowNextItem()
    {
        // Wraps past the end: with 4 items, next from index 3 shows index 0.
        if (currentShopItemIndex + 1 < shopItems.Count)
        {
            ShowItem(currentShopItemIndex + 1);
        }
        else
        {
            ShowItem(0);
        }
    }

    public void ShowPreviousItem()
    {
        // Wraps before the start: previous from index 0 shows the last item.
        if (currentShopItemIndex - 1 >= 0)
        {
            ShowItem(currentShopItemIndex - 1);
        }
        else
        {
            ShowItem(shopItems.Count - 1);
        }
    }

    public void ShowItem(int value)
    {
        // The old preview is hidden before the cursor moves, leaving only the new one switched on
        // by this method.
        shopItems[currentShopItemIndex].gameObject.SetActive(false);
        currentShopItemIndex = Mathf.Clamp(value, 0, shopItems.Count - 1);

        shopItems[currentShopItemIndex].gameObject.SetActive(true);

        ShopItem item = shopItems[currentShopItemIndex].shopItem;

        if (itemInfo != null)
        {
            itemInfo.ItemChanged(item);
        }

        if (price != null)
        {
            price.text = "$" + UtilityFunctions.ConvertToMoney(item.softCost);
        }

        // A car that is owned or not locked gets select, or selected when it is already the
        // current car; any other car gets the buy button.
        if (GameData.instance.purchasedCars.Contains(value) || item.locked == false )
        {
            if (GameData.instance.currentCarNumber == value)
            {
                ShowButton(ButtonType.selected);
            }
            else
            {
                ShowButton(ButtonType.select);
            }
        }
        else
        {
            ShowButton(ButtonType.buy);
        }
    }

    public void BuyItemConfirm()
    {
        BuyItemConfirm(currentShopItemIndex);
    }

    public void BuyItemConfirm(int value)
    {
        // Owned cars never open the purchase dialog.
        if (GameData.instance.purchasedCars.Contains(value))
        {
            return;
        }

        ShopItem item = shopItems[value].shopItem;

        // Spending down to exactly zero is allowed: 300 money against a 300 cost leaves 0 and
        // passes.
        if ((GameData.instance.totalmoney - item.softCost) >= 0)
        {
            // Opens the confirm dialog with parent-close off, so the garage stays open behind it.
            MenuManager.Menu menu = MenuManager.instance.OpenMenu(buyConfirm, false, true);

            MessageMenu messageMenu = menu.menu.GetComponent<MessageMenu>();
            messageMenu.message = "Do you want to spend $" + item.softCost;

            // Clears any listener left from an earlier unanswered dialog so confirming buys only
            // this car.
            messageMenu.onConformClick.RemoveAllListeners();
            messageMenu.onConformClick.AddListener(() =>
            {
                BuyItem(value);
            });
        }
        else
        {
            MenuManager.instance.OpenMenu(insufficientFunds, false, true);
        }
    }

    public void BuyCurrentItem()
    {
        BuyItem(currentShopItemIndex);
    }

    public void BuyItem(int value)
    {
        // Ownership and funds are checked again here because BuyItem is public and callable
        // without the dialog.
        if (GameData.instance.purchasedCars.Contains(value))
        {
            return;
        }

        ShopItem item = shopItems[value].shopItem;

        if ((GameData.instance.totalmoney - item.softCost) >= 0)
        {
            GameData.instance.AddMoney(-item.softCost);
            GameData.instance.purchasedCars.Add(value);

            AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.BuyACar, 1, false);
            AudioManager.instance.PlayOneShot(buySound,1,AudioManager.AudioType.FX);

            // SelectItem also calls GameData.Save after the money and purchase changes above.
            SelectItem(value);
            ShowButton(ButtonType.selected);
        }
        else
        {
            MenuManager.instance.OpenMenu(insufficientFunds, false, true);
        }
    }

    public void SelectItem()
    {
        SelectItem(currentShopItemIndex);
    }

    public void SelectItem(int value)
    {
        GameData.instance.SetCar(value);
        GameData.instance.Save();

        ShowButton(ButtonType.selected);
    }
}
