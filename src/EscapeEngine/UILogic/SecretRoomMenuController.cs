/*
 * Screen shown before the secret room. When IsItemCollected is true, a tap shows the loading alert
 * and loads SecretRoom. Otherwise the tap hides the back button and shows the buy panel. Buying
 * moves the alert to its loading state and checks for internet. The code then either unlocks an
 * already purchased BuyItem or starts a purchase whose success, error and cancel callbacks each
 * set the alert state. Success fills the collected count, closes the buy panel and plays the item
 * opening.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class SecretRoomMenuController : MonoBehaviour
    {
        public AlertUIController alert;

        [SerializeField]
        private GameObject sceneButton;

        [SerializeField]
        private GameObject buyObject;

        [SerializeField]
        private UILabel mentorLabel;
        
        [SerializeField]
        private GameObject backButton;

        [SerializeField]
        private ItemsOpeningUIController itemsOpening;

        /// <summary>
        /// When true, back closes the items menu inside the GameMenuController instead of using the
        /// stored transition.
        /// </summary>
        public bool isStatusMenu;

        private void Start()
        {
            // The buy panel starts hidden. OnScreenClick and OnLaterButtonClick toggle it and the
            // back button in opposite directions.
            NGUITools.SetActive(buyObject, false);
        }

        public void OnBackButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");

            if (GameManager.Instance.GameMenuController != null)
            {
                if (isStatusMenu)
                {
                    GameManager.Instance.GameMenuController.CloseItemsMenu();
                    return;
                }
                GameManager.Instance.GameMenuController.MakeTransition(
                    GameManager.Instance.lastTransition[TransitionMenuType.transition_SecretRoom]);
            }
            else
            {
                Application.LoadLevel(GameManager.Instance.lastTransition[TransitionMenuType.transition_SecretRoom]);
            }
        }

        public void OnScreenClick()
        {
            if (!GameManager.Instance.IsItemCollected)
            {
                GameManager.Instance.AudioManager.PlaySound("Tap the screen");
                backButton.SetActive(false);
                NGUITools.SetActive(buyObject, true);
            }
            else
            {
                if (alert != null)
                {
                    alert.SetAlertState(UIMiniMenuState.state_Loading);
                }

                // Sets the secret-room flag on GameManager before the scene loads.
                GameManager.Instance.IsSecretRoom = true;
                Application.LoadLevel("SecretRoom");
            }
        }

        public void OnLaterButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            NGUITools.SetActive(buyObject, false);
            backButton.SetActive(true);
        }

        public void OnBuyButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            // The whole purchase flow changes state through alert, and unlike OnScreenClick it
            // never checks it for null, so alert has to be assigned.
            alert.purchaseType = PurchaseIDType.BuyItem;
            alert.SetAlertState(UIMiniMenuState.state_Loading);
            GameManager.Instance.IsInternetAvailable(StartPurchase, InternetErrorPurchaseCallback);
        }

        private void InternetErrorPurchaseCallback()
        {
            alert.SetAlertState(UIMiniMenuState.state_InternetError);
        }

        private void StartPurchase()
        {
            // A product already owned skips the store: the alert is closed, the pack unlocked, and
            // the same success path runs as after a new purchase.
            if (GameManager.Instance.IsProductPurchased(PurchaseIDType.BuyItem))
            {
                alert.SetAlertState(UIMiniMenuState.state_Close);
                PackConfigManager.Instance.UnlockPack(PurchaseIDType.BuyItem);
                SuccessPurchase();
            }
            else
            {
                GameManager.Instance.PurchaseHelper.MakePurchase(PurchaseIDType.BuyItem, SuccessPurchase, ErrorPurchase, CancelCallback);
            }
        }

        private void SuccessPurchase()
        {
            alert.purchaseType = PurchaseIDType.BuyItem;
            alert.SetAlertState(UIMiniMenuState.state_Purchased);
            // Copies MaxItemsCount into the collected count.
            GameManager.Instance.CollectedItemsCount = GameManager.Instance.MaxItemsCount;
            // Reuses the later handler to hide the buy panel and bring back the back button.
            OnLaterButtonClick();
            itemsOpening.ShowAndHideItems();
        }

        private void ErrorPurchase()
        {
            alert.SetAlertState(UIMiniMenuState.state_Error);
        }

        private void CancelCallback()
        {
            alert.SetAlertState(UIMiniMenuState.state_Close);
        }

        public GameObject GetBuyPanel()
        {
            return buyObject;
        }

        public GameObject GetSceneButton()
        {
            return sceneButton;
        }
    }
}
