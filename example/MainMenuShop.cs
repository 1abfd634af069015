/*
 * Fills in the garage and shop pages. Garage builds a car info panel from four stat bars made by
 * Stat, price and navigation controls, and a prefab carrying its own camera and spawn point for
 * showing cars. Shop builds three in-app purchase buttons through Product<T>, plus a restore
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.IAP;
using B = Example.Build;

namespace Example
{
    public static partial class MainMenuScene
    {
        /// <summary>
        /// Each stat is a slider from 0 to 10 with a value label 120 to its right, both at the
        /// given y.
        /// </summary>
        static SliderAnimUI Stat(string name, Transform parent, float y)
        {
            var stat = B.Ui(name, parent, 300, y, 200, 30).Add<SliderAnimUI>();
            stat.slider = B.Slider(name + "Bar", stat.transform, 0, 10, false, 300, y);
            stat.text = B.Label(name + "Value", stat.transform, "", 420, y);
            return stat;
        }

        static GameObject Garage(Transform canvas)
        {
            var page = B.Page("Garage", canvas);
            var garage = page.Add<GarageMenu>();
            var info = B.Ui("CarInfo", page.transform, 300, 400, 300, 300).Add<ItemInfo>();
            info.itemName = B.Label("CarName", info.transform, "", 300, 550);
            info.health = Stat("Health", info.transform, 500);
            info.engine = Stat("Engine", info.transform, 460);
            info.brake = Stat("Brake", info.transform, 420);
            info.steering = Stat("Steering", info.transform, 380);
            garage.itemInfo = info;
            garage.price = B.Label("CarPrice", page.transform, "", 640, 200);
            garage.cameraTouchPanel = B.Ui("CarPreview", page.transform, 800, 400, 500, 400).Add<CameraTouchPanel>();
            garage.nextButton = B.Button("NextCar", page.transform, ">", 1100, 400);
            garage.previousButton = B.Button("PreviousCar", page.transform, "<", 500, 400);
            // Buy, Select and Selected are all placed at 640,120; Selected is made
            // non-interactable, so it can only show state.
            garage.buyButton = B.Button("BuyCar", page.transform, "Buy", 640, 120);
            garage.selectButton = B.Button("SelectCar", page.transform, "Select", 640, 120);
            garage.selectedButton = B.Button("SelectedCar", page.transform, "Selected", 640, 120);
            garage.selectedButton.interactable = false;
            // The showroom root is a new scene-level object, not a child of the canvas.
            garage.shopItemsSpawn = new GameObject("ShowRoom").transform;
            // The setup callback adds the spawn component, a camera 2 up and 6 back from the
            // prefab origin, and a CarSpot node; only the ShopItemSpawn component is kept as the
            // reference.
            garage.shopItemPrefab = EngineHost.CreatePrefab("ShopItemSpawn", go =>
            {
                var spawn = go.Add<ShopItemSpawn>();
                spawn.shopCamera = B.Node("ShopCamera", go.transform, new Vector3(0, 2, -6)).Add<Camera>();
                spawn.spawnPoint = B.Node("CarSpot", go.transform).transform;
            }).GetComponent<ShopItemSpawn>();
            // A 512 by 512 render texture with a 16-bit depth buffer.
            garage.renderTexture = new RenderTexture(512, 512, 16);
            garage.insufficientFunds = NoMoneyPage;
            garage.buyConfirm = BuyCarPage;
            garage.buySound = B.Clip("buy");
            Back(page.transform);
            return page;
        }

        /// <summary>
        /// Works for any vg_IAPProductButton subtype: the product image sits at x with y 400, its
        /// name label 80 above and price label 40 below, and IAPProductIndex ties it to a product
        /// by index (0, 1 and 2 below).
        /// </summary>
        static T Product<T>(Transform page, string name, int index, float x) where T : vg_IAPProductButton
        {
            var product = B.Image(name, page, name, x, 400).gameObject.Add<T>();
            product.IAPProductIndex = index;
            product.readableNameText = B.Label(name + "Name", product.transform, "", x, 480);
            product.priceText = B.Label(name + "Price", product.transform, "", x, 360);
            return product;
        }

        static GameObject Shop(Transform canvas)
        {
            var page = B.Page("Shop", canvas);
            var money = Product<IAPMoneyProductButton>(page.transform, "MoneyPack", 0, 400);
            money.productPurchaseMessage = Purchased;
            money.money = 5000;
            money.moneyText = B.Label("MoneyPackAmount", money.transform, "", 400, 440);
            var coins = Product<IAPCoinsProductButton>(page.transform, "RewindPack", 1, 640);
            coins.productPurchaseMessage = Purchased;
            coins.coins = 10;
            coins.coinsText = B.Label("RewindPackAmount", coins.transform, "", 640, 440);
            Product<vg_IAPProductButton>(page.transform, "NoAdsPack", 2, 880);
            // vg_IAPManagers.instance is read when the button is clicked, not while the page is
            // built.
            B.Button("RestorePurchases", page.transform, "Restore purchases", 640, 200).onClick.AddListener(() => vg_IAPManagers.instance.RestorePurchases());
            Back(page.transform);
            return page;
        }
    }
}
