// Stand-ins for the billing services: Unity IAP (UnityEngine.Purchasing) and the phone's Android
// billing activity behind AndroidJavaClass and AndroidJavaObject. Both answer unpaid; only a test's
// own Host.StorePays() lets the IAP store pay.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            object value = fieldName == "currentActivity" ? new AndroidJavaObject("BillingActivity") : null;
            return value is T t ? t : default(T);
        }

        // The billing activity answers every ButtonBuy unpaid, as the phone's billing page would
        // when nothing is paid, by a message to the game's OpenIABEventManager.
        public T Call<T>(string methodName, params object[] args)
        {
            // No Java code is reached here: each call is logged and answered with default(T),
            // unlike Unity, which invokes the Java method.
            Debug.Log(className + "." + methodName + "(" + string.Join(", ", args) + ")");
            if (className == "BillingActivity" && methodName == "ButtonBuy")
                Host.Post(() => GameObject.Find("OpenIABEventManager")?.SendMessage("OnPurchaseFailed", "unpaid"));
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public interface IStoreController { void InitiatePurchase(string productId); }
    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension { void RegisterPurchaseDeferredListener(Action<Product> callback); }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    public class IDs : IEnumerable
    {
        /// <summary>
        /// The store ids are dropped and the object enumerates as empty, unlike Unity IAP, where
        /// IDs keeps each id for its stores.
        /// </summary>
        public void Add(string id, params string[] stores) { }
        public IEnumerator GetEnumerator() { yield break; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> products = new List<string>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs) { products.Add(id); return this; }
    }

    public static class UnityPurchasing
    {
        internal static bool pays;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, products = builder.products };
            Host.Post(() => listener.OnInitialized(store, store));
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal IStoreListener listener;
            internal List<string> products;

            public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }
            public void RegisterPurchaseDeferredListener(Action<Product> callback) { }

            public void InitiatePurchase(string productId)
            {
                var product = new Product { definition = new ProductDefinition { id = productId } };
                if (!products.Contains(productId))
                    Host.Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
                else if (pays)
                {
                    product.receipt = "paid " + productId;
                    Host.Post(() => listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product }));
                }
                else Host.Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    class Validator { }
}
