/*
 * Wraps Unity IAP for buying, restoring and checking products. The constructor registers the given
 * products and calls UnityPurchasing.Initialize with this object as listener. Purchases and checks
 * work only after OnInitialized has stored the controller and extension provider; these are static
 * fields, so every Purchaser shares them. BuyProduct records the product id and three callbacks
 * for one purchase at a time. ProcessPurchase or OnPurchaseFailed later clears the in-progress
 * flag and calls the matching callback.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace UnityIapCore
{
    public class Purchaser : IStoreListener
    {        
        /// <summary>
        /// Static, so a Purchaser constructed after initialization skips InitializePurchasing and
        /// reuses this controller.
        /// </summary>
        private static IStoreController m_StoreController;          
        private static IExtensionProvider m_StoreExtensionProvider; 
        /// <summary>
        /// Product id of the pending purchase; ProcessPurchase compares the delivered product
        /// against it.
        /// </summary>
        private string actualProductId;
        private Action onPurchaseSuccess;
        private Action onPurchaseFailed;
        private Action onPurchaseCancelled;

        public bool IsPurchaseInProgress { get; private set; }

        public Purchaser(IapProduct[] products)
        {
            InitializePurchasing(products);
        }                

        /// <summary>
        /// Every failure path calls failedCallback right away and returns. Only an available
        /// product starts a store purchase, and its outcome arrives later through the
        /// IStoreListener methods. A second call while IsPurchaseInProgress is set fails at once
        /// and leaves the first purchase's callbacks in place.
        /// </summary>
        public void BuyProduct(IapProduct iapProduct, Action successCallback, Action failedCallback, Action cancelledCallback = null)
        {
            if (!IsInitialized())
            {                
                Debug.Log("BuyProductID FAIL. Not initialized.");

                if (failedCallback != null)
                    failedCallback();

                return;
            }

            if (IsPurchaseInProgress)
            {                
                Debug.Log("BuyProductID FAIL. Purchase already in progress.");

                if (failedCallback != null)
                    failedCallback();

                return;
            }                

            Product product = m_StoreController.products.WithID(iapProduct.productID);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                // These are set before InitiatePurchase, so the listener methods find them however
                // soon the store responds.
                IsPurchaseInProgress = true;                
                actualProductId = product.definition.id;
                onPurchaseSuccess = successCallback;
                onPurchaseFailed = failedCallback;
                onPurchaseCancelled = cancelledCallback;

                m_StoreController.InitiatePurchase(product);                    
            }            
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");

                if (failedCallback != null)
                    failedCallback();                
            }
        }       

        /// <summary>
        /// Restoring is only attempted on iPhone and macOS players. On any other platform, or
        /// before initialization, the callback gets false; on those two platforms it gets the
        /// store's result.
        /// </summary>
        public void RestorePurchases(Action<bool> callback)
        {
            if (!IsInitialized())
            {                
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                callback?.Invoke(false);
                return;
            }

            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {      
                Debug.Log("RestorePurchases started ...");

                IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions((result) =>
                {                    
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                    callback?.Invoke(result);                
                });
            }
            else
            {                
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
                callback?.Invoke(false);
            }
        }

        /// <summary>
        /// Checks only the store's local product data: returns true when the product exists and has
        /// a receipt. m_StoreController is used without a check, so call this only after
        /// initialization.
        /// </summary>
        public bool IsProductPurchased(IapProduct iapProduct)
        {
            Product product = m_StoreController.products.WithID(iapProduct.productID);

            if (product != null && product.hasReceipt)                
                return true;            
            else
                return false;
        }

        /// <summary>
        /// Does nothing if already initialized. Otherwise each IapProduct adds its id, type and
        /// store-specific ids to the configuration before Initialize is called.
        /// </summary>
        private void InitializePurchasing(IapProduct[] products)
        {
            // If we have already connected to Purchasing ...
            if (IsInitialized())            
                return;            

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            foreach (var product in products)
            {                
                builder.AddProduct(product.productID, product.productType, product.ids);
            }

            UnityPurchasing.Initialize(this, builder);
        }

        
        private bool IsInitialized()
        {            
            // OnInitialized assigns both together, so they are either both set or both null.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        #region IStoreListener

        // Called when Unity IAP is ready to make purchases.
        void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("OnInitialized: PASS");

            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
        }


        /// <summary>
        /// Only logs; the controller stays null, so BuyProduct and RestorePurchases keep failing at
        /// once.
        /// </summary>
        void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }        

        /// <summary>
        /// Reports success only if the delivered product matches the one BuyProduct requested; a
        /// transaction for any other product calls the stored failure callback. Returning Complete
        /// tells Unity IAP the purchase is finished, so it is not delivered again.
        /// </summary>
        PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs args)
        {
            IsPurchaseInProgress = false;

            if (string.Equals(args.purchasedProduct.definition.id, actualProductId, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

                onPurchaseSuccess?.Invoke();                
            }
            else
            {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
                onPurchaseFailed?.Invoke();
            }

            return PurchaseProcessingResult.Complete;
        }


        /// <summary>
        /// A UserCancelled failure goes to the cancel callback when one was given. Otherwise, and
        /// for every other reason, the failure callback runs.
        /// </summary>
        void IStoreListener.OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
            
            IsPurchaseInProgress = false;
            if (failureReason == PurchaseFailureReason.UserCancelled && onPurchaseCancelled != null)
                onPurchaseCancelled();
            else
                onPurchaseFailed?.Invoke();
        }

        #endregion
    }
}
