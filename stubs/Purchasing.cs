// Stand-in for the Unity IAP SDK UnityEngine.Purchasing (SDK absent): a fake store that initialises at once and
// lists the configured products, available to purchase, without receipts. InitiatePurchase answers
// OnPurchaseFailed: the stand-in never takes payment. Only test code may replace UnityPurchasing.PurchaseApprover.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable = 0, NonConsumable = 1, Subscription = 2 }
    public enum PurchaseProcessingResult { Complete = 0, Pending = 1 }
    public enum InitializationFailureReason { PurchasingUnavailable = 0, NoProductsAvailable = 1, AppNotKnown = 2 }
    public enum PurchaseFailureReason { PurchasingUnavailable = 0, ExistingPurchasePending = 1, ProductUnavailable = 2, SignatureInvalid = 3, UserCancelled = 4, PaymentDeclined = 5, DuplicateTransaction = 6, Unknown = 7 }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IPurchasingModule { }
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

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }
    public class Product
    {
        internal Product(ProductDefinition d) { definition = d; }
        public ProductDefinition definition { get; }
        public bool availableToPurchase { get; internal set; } = true;
        public bool hasReceipt => receipt != null;
        public string receipt { get; internal set; }
    }
    public class ProductCollection : IEnumerable<Product>
    {
        readonly List<Product> m_products;
        internal ProductCollection(List<Product> p) { m_products = p; }
        public Product WithID(string id) => m_products.FirstOrDefault(p => p.definition.id == id);
        public IEnumerator<Product> GetEnumerator() => m_products.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
        public Product purchasedProduct { get; }
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> m_dic = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) m_dic[s] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => m_dic.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule s_instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => s_instance;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // the fake store is none of the named stores, so the product keeps its general id
            m_products.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Decides whether a purchase is paid. Null (the default) refuses every purchase; the stand-in never
        /// sets it. Host.Reset clears it.</summary>
        public static Func<Product, bool> PurchaseApprover;

        /// <summary>Initialises at once: OnInitialized with the configured products (available, no receipt).</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new FakeStore(listener, builder.m_products.Select(d => new Product(d)).ToList());
            listener.OnInitialized(store, store);
        }
        internal static void ResetStandIn() { PurchaseApprover = null; }

        class FakeStore : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener m_listener;
            readonly List<Product> m_products;
            public FakeStore(IStoreListener l, List<Product> p) { m_listener = l; m_products = p; products = new ProductCollection(p); }
            public ProductCollection products { get; }
            public void InitiatePurchase(Product product)
            {
                if (product == null || !m_products.Contains(product)) { m_listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable); return; }
                var approver = PurchaseApprover;
                if (approver == null || !approver(product)) { m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable); return; }
                product.receipt = "{\"Store\":\"fake\"}";
                m_listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;
            public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(true);
        }
    }
}

