// Stand-in for Unity IAP (UnityEngine.Purchasing): the enums, the IDs class and the listener and
// extension interfaces that the game's UnityIapCore scripts use. Written from the game's calls only.
using System;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Kind of store product. The game registers non-consumables only.
    /// </summary>
    public enum ProductType
    {
        NonConsumable
    }

    /// <summary>
    /// Why a purchase failed. The stand-in store answers PaymentDeclined, or UserCancelled after
    /// StandInStore.CancelPurchase.
    /// </summary>
    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        UserCancelled
    }

    /// <summary>
    /// Why store initialisation failed. The stand-in store never fails to initialise.
    /// </summary>
    public enum InitializationFailureReason
    {
    }

    /// <summary>
    /// What the listener tells the store after ProcessPurchase.
    /// </summary>
    public enum PurchaseProcessingResult
    {
        Complete
    }

    /// <summary>
    /// Store-specific product ids. The game only passes it through to AddProduct.
    /// </summary>
    public class IDs
    {
    }

    /// <summary>
    /// Receives the store's answers. Purchaser implements these four methods explicitly.
    /// </summary>
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    /// <summary>
    /// The initialised store: its products and the way to buy one.
    /// </summary>
    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    /// <summary>
    /// Marker for store-specific extensions.
    /// </summary>
    public interface IStoreExtension
    {
    }

    /// <summary>
    /// Gives access to store-specific extensions.
    /// </summary>
    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    /// <summary>
    /// Apple store extension: restore previous purchases.
    /// </summary>
    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    /// <summary>
    /// A purchasing module passed to ConfigurationBuilder.Instance.
    /// </summary>
    public interface IPurchasingModule
    {
    }
}
