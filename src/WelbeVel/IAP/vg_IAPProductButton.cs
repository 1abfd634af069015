/*
 * A clickable UI element bound by index to one product in the IAP manager's list. It shows the
 * product's name and price, starts a purchase on click, and listens to the manager's shared
 * events, reacting only to those for its own product object. Subclasses override ProductPurchase
 * and FailPurchaseProduct to grant rewards or show errors.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace WelbeVel.IAP
{
    public class vg_IAPProductButton : MonoBehaviour, IPointerClickHandler
    {
        public int IAPProductIndex;

        public vg_IAPManagers.IAPProduct IAPProduct
        {
            get
            {
                if (vg_IAPManagers.instance == null)
                    return null;

                // Returns null when the manager is absent or the index is past the end of its
                // product list.
                if (vg_IAPManagers.instance.products.Count <= IAPProductIndex)
                    return null;

                return vg_IAPManagers.instance.products[IAPProductIndex];
            }
        }

        [Space]
        public Text readableNameText;
        public Text priceText;

        [Space]
        public OnProductPurchaseEvent onPurchase = new OnProductPurchaseEvent();
        public OnFailPurchaseProductEvent onFailPurchase = new OnFailPurchaseProductEvent();

        /// <summary>
        /// True from a click until that purchase succeeds, fails or comes back unrecognized; while
        /// set, further clicks are ignored.
        /// </summary>
        private bool onClick;

        protected virtual void Awake()
        {
            var instance = vg_IAPManagers.instance;
            // If the manager or the product is missing at Awake, the button never subscribes and
            // its labels keep their scene text.
            if (instance == null || IAPProduct == null)
                return;

            instance.onPurchase.AddListener(OnProductPurchase);
            instance.onFailPurchase.AddListener(OnFailPurchaseProduct);
            instance.onUnrecognizedPurchase.AddListener((a,b)=> { onClick = false; });
            if (readableNameText != null)
                readableNameText.text = IAPProduct.readableName;
            if (priceText != null)
                priceText.text = IAPProduct.price.ToString();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IAPProduct != null && !onClick)
            {
                onClick = true;
                vg_IAPManagers.instance.BuyProduct(IAPProduct);
            }
        }

        protected void OnProductPurchase(vg_IAPManagers.IAPProduct product)
        {
            if (IAPProduct == product)
            {
                if (onPurchase != null && onClick)
                    onPurchase.Invoke(product);
                // ProductPurchase runs for any success of this product, even one this button did
                // not start, but onPurchase fires only after a click here.
                ProductPurchase(product);
                onClick = false;
            }
        }

        protected void OnFailPurchaseProduct(string errorMessage, vg_IAPManagers.IAPProduct product)
        {
            if (IAPProduct == product && onClick)
            {
                if (onFailPurchase != null)
                    onFailPurchase.Invoke(errorMessage, product);
                FailPurchaseProduct(errorMessage, product);
                onClick = false;
            }
        }

        protected virtual void ProductPurchase(vg_IAPManagers.IAPProduct product)
        {
        }

        protected virtual void FailPurchaseProduct(string errorMessage, vg_IAPManagers.IAPProduct product)
        {
        }

    }

}
