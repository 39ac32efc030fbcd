/*
 * Runs the purchase of the BuyItem product from the items buy panel. A click shows a loading
 * alert, and an internet check leads to StartPurchase or to an error state. An owned or newly
 * bought product fills the collected items count and closes the panel. The alert field must be
 * assigned, because every step sets its state.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
	public class ItemsBuyController : MonoBehaviour {
		public AlertUIController alert = null;
		[SerializeField] ItemsBuyMenuController controller = null;
		
		UIPackageInState packageState;
		[SerializeField] ItemsOpeningUIController itemsOpening = null;

		public void OnClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");

			alert.purchaseType = PurchaseIDType.BuyItem;
			alert.SetAlertState(UIMiniMenuState.state_Loading);

			GameManager.Instance.IsInternetAvailable(StartPurchase, InternetErrorPurchaseCallback);
		}

		void InternetErrorPurchaseCallback()
		{
			alert.SetAlertState(UIMiniMenuState.state_InternetError);
		}

		void StartPurchase()
		{
			// An already owned product skips the store: the pack is unlocked again and the success
			// path runs directly.
			if (GameManager.Instance.IsProductPurchased(PurchaseIDType.BuyItem))
				{
					alert.SetAlertState(UIMiniMenuState.state_Close);
					
					PackConfigManager.Instance.UnlockPack(PurchaseIDType.BuyItem);
					SuccessPurchase();
					return;
				}
			
			GameManager.Instance.PurchaseHelper.MakePurchase(PurchaseIDType.BuyItem, SuccessPurchase, ErrorPurchase, CancelCallback);
			
		}
		
		void SuccessPurchase()
		{
			alert.purchaseType = PurchaseIDType.BuyItem;
			alert.SetAlertState(UIMiniMenuState.state_Purchased);


			GameManager.Instance.CollectedItemsCount = GameManager.Instance.MaxItemsCount;
			controller.OnLaterButtonClick();

			itemsOpening.ShowAndHideItems();
		}
		
		void ErrorPurchase()
		{
			alert.SetAlertState(UIMiniMenuState.state_Error);
		}
		
		void CancelCallback()
		{
			
			alert.SetAlertState(UIMiniMenuState.state_Close);
		}
	}
}
