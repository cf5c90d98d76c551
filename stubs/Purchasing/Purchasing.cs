// Stands in for Unity IAP (UnityEngine.Purchasing): a billing stand-in with no store behind it.
// Initialize reports the products the builder holds (no store catalogue here: metadata empty; none
// held: NoProductsAvailable). A purchase is answered unpaid (OnPurchaseFailed) on the next frame;
// only a test's own call to Approve makes it paid (ProcessPurchase with transactionID and receipt).
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Only Consumable and Subscription exist here; Unity IAP also has NonConsumable.
    /// </summary>
    public enum ProductType { Consumable, Subscription }
    public enum InitializationFailureReason { NoProductsAvailable }
    public enum PurchaseFailureReason { ExistingPurchasePending, ProductUnavailable, PaymentDeclined }
    public enum PurchaseProcessingResult { Complete }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product item, PurchaseFailureReason r);
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class ProductMetadata
    {
        public string isoCurrencyCode = "";
        public decimal localizedPrice;
        public string localizedPriceString = "";
        public string localizedTitle = "";
        public string localizedDescription = "";
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        /// <summary>
        /// Always true in this stub; in Unity IAP the value comes from the store.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
        internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata(); }
    }

    public class ProductCollection
    {
        public Product[] all { get; private set; }
        internal ProductCollection(Product[] all) { this.all = all; }
        internal Product WithID(string id) { foreach (Product p in all) if (p.definition.id == id) return p; return null; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
    }

    public class StandardPurchasingModule
    {
        static StandardPurchasingModule instance;
        internal Store store;
        public static StandardPurchasingModule Instance() { return instance ?? (instance = new StandardPurchasingModule()); }

        /// <summary>The test's own call, standing for a paid purchase: the pending one is answered
        /// through ProcessPurchase with this transaction and receipt. False when none is pending.</summary>
        public bool Approve(string transactionID, string receipt)
        {
            if (store == null || store.pending == null) return false;
            Product p = store.pending;
            store.pending = null;
            p.transactionID = transactionID;
            p.receipt = receipt;
            // The returned result is ignored; Unity IAP also has Pending, which keeps the
            // transaction open until it is confirmed.
            store.listener.ProcessPurchase(new PurchaseEventArgs(p));
            return true;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly StandardPurchasingModule module;
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        ConfigurationBuilder(StandardPurchasingModule module) { this.module = module; }
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(module); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Both answers reach the listener before Initialize returns, whereas Unity IAP answers
            // asynchronously.
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            Product[] all = builder.products.ConvertAll(d => new Product(d)).ToArray();
            Store store = new Store(listener, new ProductCollection(all));
            builder.module.store = store;
            listener.OnInitialized(store, store);
        }
    }

    internal class Store : IStoreController, IExtensionProvider
    {
        internal readonly IStoreListener listener;
        internal Product pending;
        int transactions;
        public ProductCollection products { get; private set; }
        internal Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

        public void InitiatePurchase(string productId)
        {
            Product p = products.WithID(productId);
            if (p == null || pending != null)
            {
                Product unknown = p ?? new Product(new ProductDefinition(productId, ProductType.Consumable));
                listener.OnPurchaseFailed(unknown, p == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.ExistingPurchasePending);
                return;
            }
            // The id is set here before any payment and counts T1, T2 and so on per Store, so a
            // new Initialize restarts it; a real store supplies its own ids.
            p.transactionID = "T" + (++transactions);
            p.receipt = null;
            pending = p;
            new GameObject("PurchaseAnswer").AddComponent<PurchaseAnswer>().store = this;
        }
    }

    /// <summary>No payment is made here: a purchase still pending on the next frame is answered unpaid.</summary>
    internal class PurchaseAnswer : MonoBehaviour
    {
        internal Store store;
        void Update()
        {
            Destroy(gameObject);
            Product p = store.pending;
            if (p == null) return;
            store.pending = null;
            store.listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
