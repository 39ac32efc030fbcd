// Stand-in for Unity IAP (UnityEngine.Purchasing): UnityPurchasing.Initialize and the store behind it.
// The store contacts nothing and answers synchronously: it initialises at once, declines every
// purchase (PaymentDeclined, or UserCancelled after StandInStore.CancelPurchase) unless
// StandInStore.AllowPurchase was called for that id, and its Apple
// restore reports success without restoring anything. Written from the game's calls only.
using System;
using System.Linq;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Entry point: builds the store from the builder's products and reports it to the listener.
    /// </summary>
    public static class UnityPurchasing
    {
        /// <summary>
        /// Calls listener.OnInitialized(controller, extensions) before returning. The controller holds
        /// one Product per id added to the builder.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null)
            {
                throw new ArgumentNullException("listener");
            }

            if (builder == null)
            {
                throw new ArgumentNullException("builder");
            }

            var products = builder.Definitions.Select(d => new Product(d)).ToList();
            var controller = new StandInStoreController(listener, new ProductCollection(products));

            listener.OnInitialized(controller, new StandInExtensionProvider());
        }
    }

    /// <summary>
    /// The store the listener receives. Purchases are answered to the listener it was created for.
    /// </summary>
    internal sealed class StandInStoreController : IStoreController
    {
        private readonly IStoreListener listener;

        internal StandInStoreController(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        /// <summary>
        /// If StandInStore.AllowPurchase was called for this id since its last purchase, the product
        /// gets a receipt and listener.ProcessPurchase is called; otherwise listener.OnPurchaseFailed
        /// is called with PaymentDeclined (UserCancelled after StandInStore.CancelPurchase). Both
        /// happen before this returns.
        /// </summary>
        public void InitiatePurchase(Product product)
        {
            if (product == null)
            {
                throw new ArgumentNullException("product");
            }

            if (StandInStore.TryCompleteAllowedPurchase(product.definition.id))
            {
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            else
            {
                listener.OnPurchaseFailed(product, StandInStore.TryCancelPurchase(product.definition.id) ? PurchaseFailureReason.UserCancelled : PurchaseFailureReason.PaymentDeclined);
            }
        }
    }

    /// <summary>
    /// Provides the Apple extension; any other extension type gives null.
    /// </summary>
    internal sealed class StandInExtensionProvider : IExtensionProvider
    {
        private readonly StandInAppleExtensions apple = new StandInAppleExtensions();

        public T GetExtension<T>() where T : IStoreExtension
        {
            object extension = apple;

            if (extension is T)
            {
                return (T)extension;
            }

            return default(T);
        }
    }

    /// <summary>
    /// Restore finds nothing to restore and reports success.
    /// </summary>
    internal sealed class StandInAppleExtensions : IAppleExtensions
    {
        /// <summary>
        /// Calls callback(true) before returning. No product gets a receipt.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(true);
            }
        }
    }
}
