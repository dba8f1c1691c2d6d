// A billing stand-in for Unity IAP: only what the game's scripts call. It never charges and answers
// unpaid unless a test sets it to pay (StoreStandIn.SetPaying). Prices come only from what a test
// puts in StoreStandIn; an unset price is zero with an empty currency code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum InitializationFailureReason { }

    /// <summary>Test-side switches of the stand-in store.</summary>
    public static class StoreStandIn
    {
        static readonly Dictionary<string, ProductMetadata> prices = new Dictionary<string, ProductMetadata>();
        static bool paying;

        /// <summary>Sets the price the store reports for a product at the next UnityPurchasing.Initialize.</summary>
        public static void SetPrice(string id, decimal localizedPrice, string isoCurrencyCode)
        {
            prices[id] = new ProductMetadata(localizedPrice, isoCurrencyCode);
        }

        /// <summary>While true, InitiatePurchase pays; while false (the default), it is declined.</summary>
        public static void SetPaying(bool pay) { paying = pay; }

        /// <summary>Forgets all prices and goes back to answering unpaid.</summary>
        public static void Reset()
        {
            prices.Clear();
            paying = false;
        }

        internal static bool Paying { get { return paying; } }

        internal static ProductMetadata PriceOf(string id)
        {
            return prices.TryGetValue(id, out ProductMetadata m) ? m : new ProductMetadata(0m, "");
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id) { this.id = id; }
        public string id { get; }
        public string storeSpecificId { get { return id; } }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(decimal localizedPrice, string isoCurrencyCode)
        {
            this.localizedPrice = localizedPrice;
            this.isoCurrencyCode = isoCurrencyCode;
        }
        public decimal localizedPrice { get; }
        public string isoCurrencyCode { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get { return true; } }
    }

    public class ProductCollection
    {
        readonly List<Product> products;
        internal ProductCollection(List<Product> products) { this.products = products; }

        /// <summary>The product with that id, or null.</summary>
        public Product WithID(string id)
        {
            return products.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        /// <summary>The stand-in has nothing to restore: it answers true at once.</summary>
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class StandardPurchasingModule
    {
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Answers the listener at once: OnInitialized with the builder's products and the
        /// prices set in StoreStandIn.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> products = builder.products.ConvertAll(d => new Product(d, StoreStandIn.PriceOf(d.id)));
            StandInStore store = new StandInStore(listener, new ProductCollection(products));
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The controller and extensions handed to OnInitialized.</summary>
    class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;

        public StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            if (!StoreStandIn.Paying)
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            else
                listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            callback(true);
        }
    }
}
