/*
 * Wraps Unity Purchasing for an inspector-configured product list and turns store callbacks into
 * UnityEvents. Start registers every product with the store once. BuyProduct looks a product up
 * and asks the store to buy it, while ProcessPurchase and OnPurchaseFailed map the store's answer
 * back to the matching IAPProduct and raise onPurchase or onFailPurchase through overridable
 * hooks. Unlisted IDs raise onUnrecognizedPurchase, and initialization errors raise
 * onInitializeFail. Buying needs the asynchronous initialization to have finished, which
 * OnInitialized marks by storing the controller and extension provider.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using System.Collections.Generic;

namespace WelbeVel.IAP
{
    [System.Serializable]
    public class OnProductPurchaseEvent : UnityEvent<vg_IAPManagers.IAPProduct> { }
    [System.Serializable]
    public class OnFailPurchaseProductEvent : UnityEvent<string, vg_IAPManagers.IAPProduct> { }
    [System.Serializable]
    public class onUnrecognizedPurchaseEvent : UnityEvent<string, string> { }
    [System.Serializable]
    public class onInitializeFailEvent : UnityEvent<string> { }

    public class vg_IAPManagers : Singleton<vg_IAPManagers>, IStoreListener
    {
        [System.Serializable]
        public class IAPProduct
        {
            public ProductType productType;
            public string productID;
            public float price;
            public string readableName = "Money pack";
        }

        public List<IAPProduct> products = new List<IAPProduct>();

        /// <summary>
        /// Static, so the store connection is shared across instances and survives them; Start
        /// skips initialization once it is set.
        /// </summary>
        private static IStoreController m_StoreController;          // The Unity Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
        public bool showDebugLog = true;

        public OnProductPurchaseEvent onPurchase = new OnProductPurchaseEvent();
        public OnFailPurchaseProductEvent onFailPurchase = new OnFailPurchaseProductEvent();
        public onUnrecognizedPurchaseEvent onUnrecognizedPurchase = new onUnrecognizedPurchaseEvent();
        public onInitializeFailEvent onInitializeFail = new onInitializeFailEvent();

        protected virtual void Start()
        {
            if (m_StoreController == null)
            {
                // Begin to configure our connection to Purchasing
                InitializePurchasing();
            }
        }

        private bool IsInitialized()
        {
            // Both references are set together in OnInitialized, so this becomes true only after
            // the store reports success.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        private void InitializePurchasing()
        {
            if (IsInitialized())
            {
                return;
            }

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            foreach (var product in products)
            {
                var ids = new IDs();
                // The same ID is registered for both the Apple and Google stores.
                ids.Add(product.productID, "AppleAppStore");
                ids.Add(product.productID, "GooglePlay");
                builder.AddProduct(product.productID, product.productType, ids);
            }

            // Asynchronous: the result arrives later through OnInitialized or OnInitializeFailed.
            // BuyProduct called before then reports an initialization failure.
            UnityPurchasing.Initialize(this, builder);
        }

        public void BuyProduct(string productID)
        {
            // Unknown IDs are ignored silently, with no failure event.
            int index = products.FindIndex(p => p.productID == productID);
            if (index >= 0)
                BuyProduct(index);
        }

        public void BuyProduct(int index)
        {
            // An index outside the list throws ArgumentOutOfRangeException instead of raising a
            // failure event.
            BuyProduct(products[index]);
        }

        public void BuyProduct(IAPProduct iapProduct)
        {
            Product product = IsInitialized() ? m_StoreController.products.WithID(iapProduct.productID) : null;
            try
            {
                if (IsInitialized())
                {
                    if (product != null && product.availableToPurchase)
                    {
                        // Success is not reported here; the store answers later through
                        // ProcessPurchase or OnPurchaseFailed.
                        m_StoreController.InitiatePurchase(product);
                    }
                    else
                        FailPurchaseProduct("FAIL. Not purchasing product, either is not found or is not available for purchase", iapProduct);
                }
                else
                    FailPurchaseProduct("FAIL. To initialize.", iapProduct);
            }
            catch (System.Exception e)
            {
                // Any exception from the purchase call becomes a failure event instead of
                // propagating.
                FailPurchaseProduct("FAIL. Exception during purchase" + e, iapProduct);
            }
        }

        /// <summary>
        /// An override that skips base also skips the onPurchase listeners, which product buttons
        /// rely on.
        /// </summary>
        protected virtual void ProductPurchase(IAPProduct product)
        {
            if (showDebugLog)
                Debug.Log("-------- Purchasing product: " + product.productID + " --------");
            if (onPurchase != null)
                onPurchase.Invoke(product);
        }

        protected virtual void FailPurchaseProduct(string errorMessage, IAPProduct product)
        {
            if (showDebugLog)
                Debug.Log("--- FailPurchaseProduct:" + errorMessage + " product: " + product.productID + " --------");
            if (onFailPurchase != null)
                onFailPurchase.Invoke(errorMessage, product);
        }
        protected virtual void UnrecognizedPurchaseProduct(string errorMessage, string productID)
        {
            if (showDebugLog)
                Debug.Log("--- UnrecognizedPurchaseProduct:" + errorMessage + " product: " + productID + " --------");
            if (onUnrecognizedPurchase != null)
                onUnrecognizedPurchase.Invoke(errorMessage, productID);
        }

        public virtual void InitializeFail(string errorMessage)
        {
            if (showDebugLog)
                Debug.Log("Initialize Failed, FailureReason:" + errorMessage);
            if (onInitializeFail != null)
                onInitializeFail.Invoke(errorMessage);
        }


        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            var product = products.Find(p => p.productID == args.purchasedProduct.definition.id);
            if (product != null)
                ProductPurchase(product);
            else
                UnrecognizedPurchaseProduct("ProcessPurchase: FAIL. Unrecognized product:", args.purchasedProduct.definition.id);

            // Returns Complete in every case, including unrecognized products, so the store treats
            // each transaction as finished and does not deliver it again.
            return PurchaseProcessingResult.Complete;
        }

        // Called when a purchase fails.
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            var p = products.Find(_p => _p.productID == product.definition.id);
            FailPurchaseProduct("Fail to purchase product. PurchaseFailureReason:" + failureReason, p);
        }

        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // Only Apple platforms restore. The callback only logs; any restored items are
            // delivered by the store through ProcessPurchase.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");

                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions((result) =>
                {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.
            if (showDebugLog)
                Debug.Log("OnInitialized: PASS");

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;
        }


        public void OnInitializeFailed(InitializationFailureReason error)
        {
            InitializeFail(error.ToString());
        }



    }


}
