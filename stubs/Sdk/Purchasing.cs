// Plain stand-in for Unity IAP (UnityEngine.Purchasing): the billing service can't be had here.
// The store initialises with the products the code configures and answers every purchase unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IPurchasingModule { }

    public interface IStoreExtension { }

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
        /// <summary>
        /// This stub never calls ProcessPurchase, because every purchase it starts fails; with
        /// Unity IAP it is called for each completed purchase.
        /// </summary>
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definiciones = new List<ProductDefinition>();

        /// <summary>
        /// The modules passed in are ignored here; in Unity IAP they decide which store the builder
        /// configures.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definiciones.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public Product(ProductDefinition definition, string price)
        {
            this.definition = definition;
            metadata = new ProductMetadata { localizedPriceString = price };
        }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>
        /// This stub always gives true, unlike Unity IAP, where the value reflects whether the
        /// store offers the product.
        /// </summary>
        public bool availableToPurchase => true;
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; }
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public static class UnityPurchasing
    {
        /// <summary>What the store stand-in answers: the price it shows for a product id (host setting).</summary>
        public static Dictionary<string, string> prices = new Dictionary<string, string>();

        /// <summary>Whether the device's billing is on (host setting); off fails initialisation.</summary>
        public static bool billingAvailable = true;

        /// <summary>Initialises on the next frame, as the real call answers asynchronously.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Host.RunNextFrame(() =>
            {
                if (!billingAvailable)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
                    return;
                }
                if (builder.definiciones.Count == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                Product[] productos = builder.definiciones
                    .Select(d => new Product(d, prices.TryGetValue(d.id, out string precio) ? precio : "-"))
                    .ToArray();
                listener.OnInitialized(new Tienda(listener, new ProductCollection(productos)), new Extensiones());
            });
        }

        private class Tienda : IStoreController
        {
            private readonly IStoreListener listener;

            public Tienda(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

            public ProductCollection products { get; }

            /// <summary>Nobody pays here: every purchase fails as declined on the next frame.</summary>
            public void InitiatePurchase(Product product)
            {
                Host.RunNextFrame(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
            }
        }

        private class Extensiones : IExtensionProvider, IAppleExtensions
        {
            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

            /// <summary>No purchase was ever paid, so there is nothing to restore.</summary>
            public void RestoreTransactions(Action<bool> callback) { Host.RunNextFrame(() => callback(true)); }
        }
    }
}
