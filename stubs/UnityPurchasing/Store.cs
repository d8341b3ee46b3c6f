// Stand-in for UnityEngine.Purchasing (Unity IAP) store: a billing stand-in written for this project from its caller, PurchasesService.
// Initialize answers OnInitialized synchronously with the products the builder was given; nothing is owned;
// every purchase fails as cancelled by the user, unless a test itself calls StandInStore.AnswerNextPurchaseAsPaid()
// after the store has initialized (initializing clears it, so it never carries into the next run).
using System;

namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        UserCancelled
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product item, PurchaseFailureReason r);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore.TakePaidAnswer();
            var products = builder.products.ConvertAll(definition => new Product(definition)).ToArray();
            var controller = new StandInStoreController(listener, new ProductCollection(products));
            listener.OnInitialized(controller, controller);
        }
    }

    // Stand-in only, a test hook: nothing in the game, the example or its config calls it.
    public static class StandInStore
    {
        private static bool _answerNextPurchaseAsPaid;

        // The next InitiatePurchase is answered as paid (ProcessPurchase) instead of failing.
        public static void AnswerNextPurchaseAsPaid()
        {
            _answerNextPurchaseAsPaid = true;
        }

        internal static bool TakePaidAnswer()
        {
            bool paid = _answerNextPurchaseAsPaid;
            _answerNextPurchaseAsPaid = false;
            return paid;
        }
    }

    internal class StandInStoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener _listener;

        public ProductCollection products { get; }

        internal StandInStoreController(IStoreListener listener, ProductCollection products)
        {
            _listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(string productId)
        {
            Product product = Array.Find(products.all, p => p.definition.id == productId);
            if (!StandInStore.TakePaidAnswer())
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                return;
            }
            product.transactionID = "stand-in-" + Guid.NewGuid().ToString("N");
            _listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>()
        {
            return (T)(object)this;
        }

        // No purchase is ever deferred here.
        public void RegisterPurchaseDeferredListener(Action<Product> callback)
        {
        }
    }
}
