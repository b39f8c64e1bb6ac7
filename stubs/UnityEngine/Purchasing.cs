// Stand-in for Unity IAP: a store that answers every purchase unpaid unless a test calls FakeStore.PayPurchases(true).
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, UserCancelled, PaymentDeclined, ProductUnavailable, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product p, PurchaseFailureReason r);
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public ProductDefinition definition;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal List<string> ids = new List<string>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            ids.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            FakeStore store = new FakeStore { listener = listener, ids = builder.ids };
            // Initialization succeeds at once, inside this call, whereas Unity IAP reports back to
            // the listener later.
            listener.OnInitialized(store, store);
        }
    }

    public class FakeStore : IStoreController, IExtensionProvider
    {
        static bool pay;
        internal IStoreListener listener;
        internal List<string> ids;

        /// <summary>
        /// Test hook: only a test's own call may make purchases paid.
        /// </summary>
        public static void PayPurchases(bool paid) { pay = paid; }

        public void InitiatePurchase(string productId)
        {
            Product p = new Product { definition = new ProductDefinition { id = productId } };
            if (!ids.Contains(productId))
                listener.OnPurchaseFailed(p, PurchaseFailureReason.ProductUnavailable);
            else if (pay)
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = p });
            else
            {
                Debug.Log("Billing stand-in: " + productId + " not paid");
                listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
