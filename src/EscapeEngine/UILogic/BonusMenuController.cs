/*
 * Drives the bonus menu: it shows each of four packs as purchased or locked, sets an all-in bundle
 * state and the remove-ads label, and handles the menu's buttons. Start subscribes to the purchase
 * helper's restore event and the game manager's ad-change event, and OnDestroy removes both
 * handlers. The remove-ads and restore buttons show a loading alert, check for internet, then
 * reach the store. Success, failure and cancel callbacks move the alert between states and call
 * CheckSceneState so the display matches the new purchase state. Navigation buttons record this
 * menu as the return target before leaving.
 */
using UnityEngine;
using System;

namespace EscapeEngine.UILogic
{
    public class BonusMenuController : MonoBehaviour
    {

        #region Serialize Variables
        [SerializeField]
        private AlertUIController alert;
        [SerializeField]
        private PackUIController pack1Item;
        [SerializeField]
        private PackUIController pack2Item;
        [SerializeField]
        private PackUIController pack3Item;
        [SerializeField]
        private PackUIController pack4Item;
        [SerializeField]
        private AllInPackageUIController allInPackage;
        [SerializeField]
        private UILabel adButtonLabel;
        #endregion

        #region Private Variables
        /// <summary>
        /// Cached in Start. It stays null if Start never ran, and OnDestroy then skips
        /// unsubscribing.
        /// </summary>
        private GameManager _gameManager;
        #endregion

        #region Monobehaviour Methods
        void Start()
        {
            _gameManager = GameManager.Instance;
            // Restore results arrive only through this event, so StartRestore runs when the
            // purchase helper reports back, not when the button is pressed.
            _gameManager.PurchaseHelper.OnRestoreEvent += StartRestore;
            _gameManager.OnAdChanged += CheckSceneState;
            // Applies the current state once at start; later changes arrive through OnAdChanged or
            // the purchase callbacks.
            CheckSceneState();
        }

        void OnDestroy()
        {
            // The second check covers an object that reports itself equal to null, as a destroyed
            // Unity object does when the manager is torn down before this menu.
            if (_gameManager == null || _gameManager.Equals(null))
            {
                return;
            }
            _gameManager.PurchaseHelper.OnRestoreEvent -= StartRestore;
            _gameManager.OnAdChanged -= CheckSceneState;
        }

        void Update()
        {
            // On Android the Escape key is the hardware back button, so it acts like this menu's
            // back button.
            if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
            {
                OnBackButtonClick();
            }
        }
        #endregion

        #region Check State Methods
        /// <summary>
        /// Called from Start, on each OnAdChanged event, and after purchase or restore outcomes. It
        /// reads pack and ad state fresh each time and sets every view, so repeated calls just
        /// redraw.
        /// </summary>
        public void CheckSceneState()
        {
            // Pack indexes 1, 2, 3 and 4 map to pack1Item, pack2Item, pack3Item and pack4Item.
            if (PackConfigManager.Instance.GetPackByIndex(1).IsPackOpen)
            {
                pack1Item.SetPackState(UIPackState.pack_Purchased);
            }
            else
            {
                pack1Item.SetPackState(UIPackState.pack_Lock);
            }

            if (PackConfigManager.Instance.GetPackByIndex(2).IsPackOpen)
            {
                pack2Item.SetPackState(UIPackState.pack_Purchased);
            }
            else
            {
                pack2Item.SetPackState(UIPackState.pack_Lock);
            }

            if (PackConfigManager.Instance.GetPackByIndex(3).IsPackOpen)
            {
                pack3Item.SetPackState(UIPackState.pack_Purchased);
            }
            else
            {
                pack3Item.SetPackState(UIPackState.pack_Lock);
            }

            if (PackConfigManager.Instance.GetPackByIndex(4).IsPackOpen)
            {
                pack4Item.SetPackState(UIPackState.pack_Purchased);
            }
            else
            {
                pack4Item.SetPackState(UIPackState.pack_Lock);
            }
            // The bundle shows as purchased only when packs 1, 2 and 3 are open and ads are off.
            // For example, all three packs open with ads still enabled shows it locked.
            if (PackConfigManager.Instance.GetPackByIndex(1).IsPackOpen && PackConfigManager.Instance.GetPackByIndex(2).IsPackOpen && PackConfigManager.Instance.GetPackByIndex(3).IsPackOpen
                && !GameManager.Instance.bIsAdsEnabled)
            {
                allInPackage.SetAllInPackageState(UIPackageInState.packageIn_Purchased);
            }
            else
            {
                allInPackage.SetAllInPackageState(UIPackageInState.packageIn_Lock);
            }
            if (GameManager.Instance.bIsAdsEnabled)
            {
                // The label is optional; without it only the pack and bundle views change.
                if (adButtonLabel != null)
                {
                    adButtonLabel.text = Localization.Get("remove_ads");
                }
            }
            else
            {
                if (adButtonLabel != null)
                {
                    adButtonLabel.text = Localization.Get("remove_ads_purchased"); 
                }
            }
        }
        #endregion

        #region OnClick Methods
        public void OnBackButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            // With a GameMenuController present the switch goes through its transition; otherwise
            // the scene is loaded directly. The other navigation handlers use the same split.
            if (GameManager.Instance.GameMenuController != null)
            {
                // The return scene is whatever the opening menu stored under the bonus transition
                // key.
                GameManager.Instance.GameMenuController.MakeTransition(GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus]);
            }
            else
            {
                Application.LoadLevel(GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus]);
            }
        }

        public void OnMoreGamesButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            // Stores this menu's scene name so the more-games menu can come back here.
            GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "BonusMenu";
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.GameMenuController.MakeTransition("MoreGamesMenu");
            }
            else
            {
                Application.LoadLevel("MoreGamesMenu");
            }
        }

        public void OnWalkthroughsButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            GameManager.Instance.lastTransition[TransitionMenuType.transition_Walkthroughs] = "BonusMenu"; 
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.GameMenuController.MakeTransition("WalkthroughsMenu");
            }
            else
            {
                Application.LoadLevel("WalkthroughsMenu");
            }
        }

        public void OnRemoveAdsButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            // With ads already off there is nothing to buy, so only the display is refreshed.
            if (!GameManager.Instance.bIsAdsEnabled)
            {
                CheckSceneState();
                return;
            }
            alert.purchaseType = PurchaseIDType.RemoveAds;
            alert.SetAlertState(UIMiniMenuState.state_Loading);
            // With a connection StartRemoveAdPurchase runs; without one the alert switches from
            // loading to the internet-error state.
            GameManager.Instance.IsInternetAvailable(StartRemoveAdPurchase, InternetErrorPurchaseCallback);
        }

        public void OnRestoreButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            alert.SetAlertState(UIMiniMenuState.state_Loading);
            // With a connection the store restore starts, and its result comes back through
            // OnRestoreEvent to StartRestore, which ends the loading alert.
            GameManager.Instance.IsInternetAvailable(GameManager.Instance.PurchaseHelper.RestorePurchases, InternetErrorPurchaseCallback);
        }
        #endregion

        #region Remove Ads OnClick Control
        private void InternetErrorPurchaseCallback()
        {
            alert.SetAlertState(UIMiniMenuState.state_InternetError);
        }

        public void OnRateNowButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.lastTransition[TransitionMenuType.transition_Rate] = "BonusMenu";
                GameManager.Instance.GameMenuController.MakeTransition("RateMenu");
            }
            else
            {
                GameManager.Instance.lastTransition[TransitionMenuType.transition_Rate] = "BonusMenu";
                Application.LoadLevel("RateMenu");
            }
        }

        private void StartRemoveAdPurchase()
        {
            // If the manager already reports the product as owned, the store is skipped and ads
            // are turned off directly.
            if (GameManager.Instance.IsProductPurchased(PurchaseIDType.RemoveAds))
            {
                alert.SetAlertState(UIMiniMenuState.state_Close);
                GameManager.Instance.bIsAdsEnabled = false;
                CheckSceneState();
            }
            else
            {
                // Hands over success, error and cancel handlers, each of which sets the alert's
                // final state.
                GameManager.Instance.PurchaseHelper.MakePurchase(PurchaseIDType.RemoveAds, SuccessRemoveAdPurchase, ErrorRemoveAdPurchase, CancelCallback);
            }
        }
        void CancelCallback()
        {
            alert.SetAlertState(UIMiniMenuState.state_Close);
        }

        private void SuccessRemoveAdPurchase()
        {
            alert.SetAlertState(UIMiniMenuState.state_Purchased);
            // Turning ads off before CheckSceneState makes the label show the purchased text and
            // lets the bundle show as purchased.
            GameManager.Instance.bIsAdsEnabled = false;
            CheckSceneState();
        }

        private void ErrorRemoveAdPurchase()
        {
            alert.SetAlertState(UIMiniMenuState.state_Error);
        }
        #endregion

        #region Restore OnClick Control
        private void StartRestore(bool restored)
        {
            Debug.Log("restored ? " + restored);
            // On failure the alert is set to the error state and then closed through
            // CancelCallback, and the views are redrawn.
            if (!restored)
            {
                alert.SetAlertState(UIMiniMenuState.state_Error);
                CancelCallback();
                Debug.Log("restored failed ");
                CheckSceneState();
            }
            else
            {
                // Invoke finds the method by its name string after 0.4 seconds, so renaming
                // StopRestore breaks this call without a compile error.
                Invoke("StopRestore", 0.4f);
            }
        }

        private void StopRestore()
        {
            Debug.Log("After restore Change UI ");
            // Closes the loading alert and redraws the views against the restored purchases.
            alert.SetAlertState(UIMiniMenuState.state_Close);
            CheckSceneState();
        }
        #endregion
    }
}
