using UnityEngine;


namespace EscapeEngine.UILogic
{
	/// <summary>
	/// This class MUST process events from AllInPackage UI only. No logic bout the game.
	/// </summary>
	public class AllInPackageUIClickController : MonoBehaviour 
	{
		// Links
		public BonusMenuController bonusMenu;
		public AllInPackageUIController allIntUIController;
		public AlertUIController alert;
        
		//
		private UIPackageInState packageState;
        
		/// <summary>
		/// Fires In OnClick Event.
		/// </summary>
		private void OnClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			// Everything counts as bought only when packs 1 to 4 are open and ads are off. Then a
			// tap just refreshes the bonus menu.
			if (IsAllPurchase())
			{
				if (bonusMenu != null)
				{
					bonusMenu.CheckSceneState();
				}
			}
			else
			{
				alert.purchaseType = PurchaseIDType.AllPacks;
				alert.SetAlertState(UIMiniMenuState.state_Loading);
				// The loading alert is shown before the connectivity check, and both callbacks
				// replace it.
				GameManager.Instance.IsInternetAvailable(
					() => {
						StartPurchase();
					},
					() => {
						InternetErrorPurchaseCallback();
					});
			}
		}

		// UI State
		private bool IsAllPurchase()
		{
			if (PackConfigManager.Instance.GetPackByIndex(1).IsPackOpen &&
				PackConfigManager.Instance.GetPackByIndex(2).IsPackOpen &&
			    PackConfigManager.Instance.GetPackByIndex(3).IsPackOpen &&
				PackConfigManager.Instance.GetPackByIndex(4).IsPackOpen &&
				!GameManager.Instance.bIsAdsEnabled)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Start purhcase if it doesn't process or open levels if purchased.
		/// </summary>
		private void StartPurchase()
		{
			// && binds tighter than ||, so this means either all four packs plus RemoveAds were
			// bought, or AllPacks was bought. Either one restores the unlocks without a new
			// purchase.
			if (GameManager.Instance.IsProductPurchased(PurchaseIDType.Pack1) && 
				GameManager.Instance.IsProductPurchased(PurchaseIDType.Pack2) && 
				GameManager.Instance.IsProductPurchased(PurchaseIDType.Pack3) && 
				GameManager.Instance.IsProductPurchased(PurchaseIDType.Pack4) &&
				GameManager.Instance.IsProductPurchased(PurchaseIDType.RemoveAds) ||
				GameManager.Instance.IsProductPurchased(PurchaseIDType.AllPacks))
			{
				alert.SetAlertState(UIMiniMenuState.state_Close);
				// Unlock 1
				PackConfigManager.Instance.UnlockPack(1);
				// Unlock 2
				PackConfigManager.Instance.UnlockPack(2);
				// Unlock 3
				PackConfigManager.Instance.UnlockPack(3);
				// Unlock 4
				PackConfigManager.Instance.UnlockPack(4);
				// Disable Ads
				GameManager.Instance.bIsAdsEnabled = false;
				// Check Scene
				if (bonusMenu != null)
				{
					bonusMenu.CheckSceneState();
				}
			}
			else
			{
				// Each purchase outcome sets the alert: success shows purchased, error shows
				// error, and cancel closes it.
				GameManager.Instance.PurchaseHelper.MakePurchase(
					PurchaseIDType.AllPacks,
					() => {SuccessPurchase();},
					() => {ErrorPurchase();},
					() => {CancelCallback();}
					);
			}
		}
		
		// CancelCallback
		private void CancelCallback()
		{
			alert.SetAlertState(UIMiniMenuState.state_Close);
		}

		// InternetErrorPurchaseCallback
		private void InternetErrorPurchaseCallback()
		{
			alert.SetAlertState(UIMiniMenuState.state_InternetError);
		}
		
		// Success Purchase
		private void SuccessPurchase()
		{
			alert.purchaseType = PurchaseIDType.AllPacks;
			alert.SetAlertState(UIMiniMenuState.state_Purchased);
			// The package UI is marked purchased before the packs are unlocked.
			allIntUIController.SetAllInPackageState(UIPackageInState.packageIn_Purchased);

			// Open Pack And Check Scene
			OpenPackAndCheckScene();
		}

		// Open Pack And Check Scene
		private void OpenPackAndCheckScene()
		{
			// Unlock 1
			PackConfigManager.Instance.UnlockPack(1);
			// Unlock 2
			PackConfigManager.Instance.UnlockPack(2);
			// Unlock 3
			PackConfigManager.Instance.UnlockPack(3);
			// Unlock 4
			PackConfigManager.Instance.UnlockPack(4);
			// Disable Ads
			GameManager.Instance.bIsAdsEnabled = false;
			// Check Scene
			if (bonusMenu != null)
			{
				// When bonusMenu is unassigned, only the pack data and the ads flag change.
				bonusMenu.CheckSceneState();
			}
		}
		
		// Error Purchase
		private void ErrorPurchase()
		{
			alert.SetAlertState(UIMiniMenuState.state_Error);
		}
    }
}
