// Billing stand-in for Unity IAP: answers unpaid (no product has a receipt, every purchase is declined) unless a test's own call completes one.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing.Security
{
    // The project imports this namespace and takes no names from it; one type makes the namespace exist in the assembly.
    public interface IPurchaseReceipt { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IPurchasingModule { }

    public abstract class AbstractPurchasingModule : IPurchasingModule { }

    public class StandardPurchasingModule : AbstractPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance() { return instance; }
    }

    public interface IExtensionProvider { }

    public class ProductDefinition
    {
        internal ProductDefinition(string id) { this.id = id; }

        public string id { get; private set; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string title) { localizedTitle = title; }

        /// <summary>
        /// The title is the product id, the description is empty, the price is zero and the price
        /// string is a dash, instead of the store's listing.
        /// </summary>
        public string localizedTitle { get; private set; }
        public string localizedDescription { get { return ""; } }
        public decimal localizedPrice { get { return 0m; } }
        public string localizedPriceString { get { return "-"; } }
    }

    public class Product
    {
        internal Product(string id) { definition = new ProductDefinition(id); metadata = new ProductMetadata(id); }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool hasReceipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }

        public Product[] all { get; private set; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; private set; }
    }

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
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> productIds = new List<string>();

        /// <summary>
        /// The modules passed in are ignored here, and AddProduct also drops the product type.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!productIds.Contains(id)) productIds.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static StoreController store;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // OnInitialized runs within this call with every added product, whereas Unity IAP
            // answers later and may report OnInitializeFailed.
            store = new StoreController(listener, builder.productIds.Select(id => new Product(id)).ToArray());
            listener.OnInitialized(store, new ExtensionProvider());
        }

        // Test hook, the only way a purchase succeeds: the store confirms the product and the listener processes it.
        public static void TestCompletePurchase(string productId)
        {
            Product product = store == null ? null : store.Find(productId);
            if (product == null)
            {
                Debug.LogError("Store: no initialized product '" + productId + "'");
                return;
            }
            product.hasReceipt = true;
            // The returned PurchaseProcessingResult is ignored, so Pending leaves nothing awaiting
            // confirmation as it would in Unity IAP.
            store.listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        class ExtensionProvider : IExtensionProvider { }

        class StoreController : IStoreController
        {
            internal readonly IStoreListener listener;

            internal StoreController(IStoreListener listener, Product[] all)
            {
                this.listener = listener;
                products = new ProductCollection(all);
            }

            public ProductCollection products { get; private set; }

            internal Product Find(string id) { return products.all.FirstOrDefault(p => p.definition.id == id); }

            /// <summary>
            /// No store opens here: a known product is declined as PaymentDeclined and an unknown
            /// id fails as ProductUnavailable.
            /// </summary>
            public void InitiatePurchase(string productId)
            {
                Product product = Find(productId);
                if (product == null) { listener.OnPurchaseFailed(new Product(productId), PurchaseFailureReason.ProductUnavailable); return; }
                Debug.Log("Store: purchase of '" + productId + "' declined (this build takes no payments)");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
