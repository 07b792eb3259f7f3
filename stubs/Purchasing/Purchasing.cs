// Stand-in for Unity IAP (UnityEngine.Purchasing, 1.x API): a store that answers unpaid; a test may swap in one that pays.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IPurchasingModule
    {
    }

    // Test seam, not part of Unity IAP: decides whether the payment for a purchase goes through.
    // Held in StandardPurchasingModule.payments; null (the default) declines every payment. Only tests set a
    // paying one (its code lies among the tests) and put null back when done, as the engine's Reset leaves it.
    public interface IPaymentDecider
    {
        bool Pay(Product product);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static IPaymentDecider payments;

        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id) { this.id = storeSpecificId = id; }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get { return "$0.99"; } }
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get { return ""; } }
        public string isoCurrencyCode { get { return "USD"; } }
        public decimal localizedPrice { get { return 0.99m; } }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata { localizedTitle = definition.id };
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }

        public Product[] all { get; private set; }

        public Product WithID(string id) { return Array.Find(all, p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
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

    public static class UnityPurchasing
    {
        // OnInitialized comes a frame later, with every product added: on sale at one price, no receipt.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Product[] all = builder.products.ConvertAll(d => new Product(d)).ToArray();
            Store store = new Store(listener, new ProductCollection(all));
            StoreFrame.Later(() => listener.OnInitialized(store, store));
        }
    }

    // The store's controller and extensions. A purchase ends a frame later: paid only when the test seam says so.
    class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener _listener;

        internal Store(IStoreListener listener, ProductCollection products)
        {
            _listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            StoreFrame.Later(() =>
            {
                if (StandardPurchasingModule.payments == null || !StandardPurchasingModule.payments.Pay(product))
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.hasReceipt = true;
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }

        public T GetExtension<T>() where T : IStoreExtension { return this is T ? (T)(object)this : default(T); }

        // Nothing was bought, so nothing comes back.
        public void RestoreTransactions(Action<bool> callback) { StoreFrame.Later(() => callback(false)); }
    }

    // Runs one action on the next frame, from a hidden object kept through scene loads; an engine reset drops it.
    class StoreFrame : MonoBehaviour
    {
        Action _action;

        internal static void Later(Action action)
        {
            GameObject go = new GameObject("Store (stand-in)");
            DontDestroyOnLoad(go);
            go.AddComponent<StoreFrame>()._action = action;
        }

        void Update()
        {
            Destroy(gameObject);
            _action();
        }
    }
}
