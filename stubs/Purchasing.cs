// Stand-in for Unity IAP (UnityEngine.Purchasing): the store initialises with the products the game
// asks for, and every purchase answers unpaid through the listener's failure callback. Only code
// among the tests may set PaymentsAccepted.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IPurchasingModule { }
    public interface IStoreConfiguration { }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = "";
        public decimal localizedPrice { get; internal set; }
        public string localizedTitle { get; internal set; } = "";
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class ConfigurationBuilder : IGooglePlayConfiguration
    {
        internal readonly List<Product> products = new List<Product>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public T Configure<T>() where T : IStoreConfiguration { return (T)(object)this; }
        public void SetPublicKey(string key) { }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product
            {
                definition = new ProductDefinition { id = id, storeSpecificId = id, type = type },
                metadata = new ProductMetadata { localizedTitle = id },
                availableToPurchase = true
            });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>The store's own listing of prices in US dollars, by product id (set up by the host, as a store console is).</summary>
        public static readonly Dictionary<string, decimal> Listing = new Dictionary<string, decimal>();

        /// <summary>Set only by tests: purchases then go through ProcessPurchase.</summary>
        public static bool PaymentsAccepted { get; set; }

        /// <summary>
        /// Initialisation is synchronous and always succeeds, even with no products, where Unity
        /// IAP reports later. A product absent from Listing keeps price 0 and an empty price string
        /// yet stays available to buy.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            foreach (var p in builder.products)
                if (Listing.TryGetValue(p.definition.id, out var price))
                {
                    p.metadata.localizedPrice = price;
                    p.metadata.localizedPriceString = "$" + price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                }
            var store = new LocalStore { listener = listener, products = new ProductCollection { all = builder.products.ToArray() } };
            listener.OnInitialized(store, store);
        }

        class LocalStore : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal IStoreListener listener;
            /// <summary>
            /// Ownership lasts only as long as this store object, and non-consumables bought before
            /// are never redelivered at initialisation as Google Play's restore does.
            /// </summary>
            readonly HashSet<string> owned = new HashSet<string>();
            public ProductCollection products { get; internal set; }
            public void InitiatePurchase(Product product)
            {
                if (product.definition.type == ProductType.NonConsumable && owned.Contains(product.definition.id))
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.DuplicateTransaction);
                else if (!PaymentsAccepted)
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                else
                {
                    if (product.definition.type == ProductType.NonConsumable) owned.Add(product.definition.id);
                    // The returned result is ignored; Unity IAP redelivers a Pending purchase
                    // until it is confirmed.
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                }
            }
            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
            /// <summary>
            /// Reports success without replaying any purchase; Apple's restore sends each owned
            /// non-consumable through ProcessPurchase first.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) { callback(true); }
        }
    }
}
