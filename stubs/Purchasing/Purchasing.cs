// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service: it initializes with the
// products asked for, and every purchase answers unpaid (OnPurchaseFailed) on the next frame.
// Only a test's own call (StandardPurchasingModule.SetNextPurchasePaid) makes one go through.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable = 0 }
    public enum InitializationFailureReason { }
    public enum PurchaseFailureReason { PaymentDeclined = 5 }
    public enum PurchaseProcessingResult { Complete = 0 }

    public interface IExtensionProvider { }
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        /// <summary>
        /// This stub returns the id itself, whereas in Unity IAP a product can carry a
        /// store-specific id that differs from its id.
        /// </summary>
        public string storeSpecificId => id;
    }
    public class ProductMetadata { public string localizedPriceString { get; internal set; } }
    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        /// <summary>
        /// This stub always answers true, whereas Unity IAP reports whether the store actually
        /// offers the product.
        /// </summary>
        public bool availableToPurchase => true;
        public string receipt { get; internal set; }
    }
    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }
    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
        public Product purchasedProduct { get; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        internal static bool nextPaid;
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
        /// <summary>For tests only: the next purchase is paid and comes back with a store receipt.</summary>
        public static void SetNextPurchasePaid() => nextPaid = true;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> ids = new List<string>();
        /// <summary>
        /// This stub ignores the module argument, whereas Unity IAP builds the configuration for
        /// the given purchasing module.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type) { ids.Add(id); return this; }
    }

    public abstract class UnityPurchasing
    {
        /// <summary>The store's own price list.</summary>
        static readonly Dictionary<string, string> Prices = new Dictionary<string, string>
        {
            ["coin_package_s"] = "0.99 USD", ["coin_package_m"] = "2.99 USD", ["coin_package_l"] = "5.99 USD", ["coin_package_xl"] = "11.99 USD",
            ["gem_package_s"] = "1.99 USD", ["gem_package_m"] = "4.99 USD", ["gem_package_l"] = "9.99 USD", ["gem_package_xl"] = "19.99 USD",
            ["revive_item"] = "0.49 USD",
        };

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener);
            foreach (string id in builder.ids)
                store.products.all.Add(new Product
                {
                    definition = new ProductDefinition { id = id },
                    metadata = new ProductMetadata { localizedPriceString = Prices[id] }
                });
            Engine.Later(() => listener.OnInitialized(store, store));
        }

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            public Store(IStoreListener listener) { this.listener = listener; }
            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(Product product)
            {
                bool paid = StandardPurchasingModule.nextPaid;
                StandardPurchasingModule.nextPaid = false;
                Debug.Log("store: purchase of " + product.definition.id + (paid ? " paid" : " unpaid"));
                if (!paid) { Engine.Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined)); return; }
                string payload = JsonUtility.ToJson(new Payload { json = "{\"productId\":\"" + product.definition.id + "\"}", signature = "test" });
                product.receipt = JsonUtility.ToJson(new Receipt { Payload = payload });
                // This stub does not read what ProcessPurchase returns, whereas Unity IAP keeps a
                // purchase pending until the listener returns Complete.
                Engine.Later(() => listener.ProcessPurchase(new PurchaseEventArgs(product)));
            }
        }

        [Serializable] class Payload { public string json; public string signature; }
        [Serializable] class Receipt { public string Payload; }
    }
}
