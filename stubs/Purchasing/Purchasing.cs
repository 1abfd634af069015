// Stand-in for Unity IAP (UnityEngine.Purchasing): a local store that lists the configured products and answers every purchase unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IPurchasingModule
    {
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance() => s_Instance;
    }

    public class IDs
    {
        /// <summary>
        /// Both arguments are ignored here, unlike Unity IAP, which records the store-specific
        /// product IDs.
        /// </summary>
        public void Add(string id, params string[] stores)
        {
        }
    }

    public class ProductDefinition
    {
        /// <summary>
        /// The product type is dropped here, while Unity IAP keeps it on the definition.
        /// </summary>
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
        }

        public string id { get; }
    }

    public class Product
    {
        public Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; }
        /// <summary>
        /// True for any product with a definition, unlike Unity IAP, where the store decides
        /// availability.
        /// </summary>
        public bool availableToPurchase => definition != null;
    }

    public class ProductCollection
    {
        internal readonly List<Product> m_Products = new List<Product>();

        public Product WithID(string id) => m_Products.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection m_Products = new ProductCollection();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            if (m_Products.WithID(id) == null)
            {
                m_Products.m_Products.Add(new Product(new ProductDefinition(id, type)));
            }
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            LocalStore store = new LocalStore(listener, builder.m_Products);
            EngineHost.Defer(() =>
            {
                Debug.Log("[store] initialised with " + store.products.m_Products.Count + " products");
                listener.OnInitialized(store, store);
            });
        }

        private class LocalStore : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener m_Listener;

            public LocalStore(IStoreListener listener, ProductCollection products)
            {
                m_Listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            /// <summary>
            /// No purchase can succeed here: a listed product fails as payment declined and any
            /// other as unavailable, one frame later, while Unity IAP charges through the store and
            /// calls ProcessPurchase.
            /// </summary>
            public void InitiatePurchase(Product product)
            {
                bool known = product != null && products.m_Products.Contains(product);
                Debug.Log("[store] purchase of " + product?.definition.id + ": " + (known ? "payment declined" : "product unavailable"));
                EngineHost.Defer(() => m_Listener.OnPurchaseFailed(product, known ? PurchaseFailureReason.PaymentDeclined : PurchaseFailureReason.ProductUnavailable));
            }

            public T GetExtension<T>() where T : IStoreExtension => this is T ext ? ext : default(T);

            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("[store] restore: nothing to restore");
                callback?.Invoke(true);
            }
        }
    }
}
