/*
 * Handles taps on a pack button. A pack already marked purchased sends the player to the
 * level-select scene at its first level. Otherwise it shows a loading alert and checks the
 * internet, then either restores the pack if the store already reports it owned or starts a store
 * purchase. The purchase callbacks update the alert, mark and unlock the pack, refresh the bonus
 * menu if one is assigned, and download hosted content.
 */
using EscapeEngine.UILogic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EscapeEngine.UILogic
{
    public class PackUIClickController : MonoBehaviour
    {
        public BonusMenuController bonusMenu;
        public PackUIController pUIController;
        public AlertUIController alert;
        /// <summary>
        /// Copied from pUIController once in Start, so later changes there are not seen here.
        /// </summary>
        private PurchaseIDType purchaseType;
        private UIPackState packState;
        private void Start()
        {
            purchaseType = pUIController.purchaseType;
        }

        private void OnClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            if (pUIController.GetPackState() == UIPackState.pack_Purchased)
            {
                // Any other purchase type leaves forcedUIStartLevelIndex as it was; for Pack2,
                // GetFullIndex(2, 0) selects level 0 of pack 2.
                switch (purchaseType)
                {
                    case PurchaseIDType.Pack1:
                        GameManager.Instance.forcedUIStartLevelIndex = PackConfigManager.Instance.GetFullIndex(1, 0);
                        break;
                    case PurchaseIDType.Pack2:
                        GameManager.Instance.forcedUIStartLevelIndex = PackConfigManager.Instance.GetFullIndex(2, 0);
                        break;
                    case PurchaseIDType.Pack3:
                        GameManager.Instance.forcedUIStartLevelIndex = PackConfigManager.Instance.GetFullIndex(3, 0);
                        break;
                    case PurchaseIDType.Pack4:
                        GameManager.Instance.forcedUIStartLevelIndex = PackConfigManager.Instance.GetFullIndex(4, 0);
                        break;
                }
                SceneManager.LoadScene("SelectLevelMenu");
            }
            else
            {
                // Set before the state change so the alert knows which product it is shown for.
                alert.purchaseType = purchaseType;
                alert.SetAlertState(UIMiniMenuState.state_Loading);
                // StartPurchased runs only when the check succeeds; otherwise the alert switches
                // to the internet error state.
                GameManager.Instance.IsInternetAvailable(StartPurchased, InternetErrorPurchaseCallback);
            }
        }

        private void StartPurchased()
        {
            // An already owned product skips the store and just closes the alert, while still
            // unlocking the pack like a fresh purchase.
            if (GameManager.Instance.IsProductPurchased(purchaseType))
            {
                alert.SetAlertState(UIMiniMenuState.state_Close);
                pUIController.SetPackState(UIPackState.pack_Purchased);
                PackConfigManager.Instance.UnlockPack(purchaseType);
                if (bonusMenu != null)
                {
                    bonusMenu.CheckSceneState();
                }
            }
            else
            {
                GameManager.Instance.PurchaseHelper.MakePurchase(purchaseType, SuccessPurchaseCallback, ErrorPurchaseCallback, CancelCallback);
            }
        }

        private void CancelCallback()
        {
            // The pack state is untouched, so a later tap tries again.
            alert.SetAlertState(UIMiniMenuState.state_Close);
        }

        private void InternetErrorPurchaseCallback()
        {
            alert.SetAlertState(UIMiniMenuState.state_InternetError);
        }

        void SuccessPurchaseCallback()
        {
            alert.SetAlertState(UIMiniMenuState.state_Purchased);
            pUIController.SetPackState(UIPackState.pack_Purchased);
            OpenPackAndCheckScene();
            // Pack1 to Pack4 are pack indexes 1 to 4.
            GamePack pack = PackConfigManager.Instance.GetPackByIndex((int)purchaseType);
            // Only hosted packs are downloaded, and the same alert is passed to the download.
            if (pack.IsHostedContent)
            {
                DownloadPack.LoadPackFromBonusMenu(pack, null, alert);
            }
            Debug.Log("Seccess purchase in Pack");
        }

        private void OpenPackAndCheckScene()
        {
            PackConfigManager.Instance.UnlockPack(purchaseType);
            if (bonusMenu != null)
            {
                bonusMenu.CheckSceneState();
            }
        }

        void ErrorPurchaseCallback()
        {
            Debug.Log("Error purchase in Pack");
            // The pack stays unpurchased after an error.
            alert.SetAlertState(UIMiniMenuState.state_Error);
        }
    }
}
