// Stand-in for Unity IAP (a billing service: a plain stand-in that answers unpaid). The store starts
// with the configured products, none owned; every purchase fails. Only a test may mark a product owned.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelledPayment, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : class;
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IAppleConfiguration
    {
        bool canMakePayments { get; }
    }

    public interface IGooglePlayConfiguration
    {
        void SetPublicKey(string key);
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class ProductMetadata
    {
        public string localizedTitle = "", localizedDescription = "", isoCurrencyCode = "", localizedPriceString = "";
        public decimal localizedPrice;
    }

    public class Product
    {
        public ProductDefinition definition = new ProductDefinition();
        public ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase = true;
        public bool hasReceipt { get; internal set; }
        public string receipt { get { return hasReceipt ? definition.id : null; } }
        public override string ToString() { return definition.id; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; private set; }
        public Product WithStoreSpecificID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder : IAppleConfiguration, IGooglePlayConfiguration
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public T Configure<T>() where T : class { return this as T; }
        public bool canMakePayments { get { return true; } }
        /// <summary>Checks nothing.</summary>
        public void SetPublicKey(string key) { }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Product p = new Product();
            p.definition.id = id;
            p.metadata.localizedTitle = id;
            products.Add(p);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener, builder.products.ToArray());
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;

            public Store(IStoreListener listener, Product[] all)
            {
                this.listener = listener;
                products = new ProductCollection(all);
            }

            public ProductCollection products { get; private set; }
            public T GetExtension<T>() where T : class { return this as T; }
            public void RestoreTransactions(Action<bool> callback) { callback(true); }

            public void InitiatePurchase(Product product)
            {
                EngineHost.Print("store: purchase of " + product + " not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
