/*
 * Shows a modal alert for purchase results, errors and loading, styled from the current state.
 * SetAlertState is the single entry point: it records the state, resizes and reskins the centre
 * and side sprites, sets the localized caption and body text, then shows the object with the
 * blackout or hides both. OnClick and Update read the stored state and close only result and error
 * alerts, never a loading one.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
	public class AlertUIController: MonoBehaviour
	{
		/// <summary>
		/// Starts closed; exposed through MenuState and changed only by SetAlertState.
		/// </summary>
		private	UIMiniMenuState			menuState = UIMiniMenuState.state_Close;

		/// <summary>
		/// Must be set before SetAlertState(state_Purchased), which reads it through
		/// SetPurchaseText to pick the body text.
		/// </summary>
		public PurchaseIDType purchaseType;

		[SerializeField]
		private	UILabel					resultCaption;
		[SerializeField]
		private	UILabel					text;
		[SerializeField]
		private UISprite leftBackground;
		[SerializeField]
		private UISprite background;
		[SerializeField]
		private	UISprite rightBackground;

		private const	string				strSignPurchased = "icon_correct";
		private const	string				strSignError = "icon_error";

		public	UIMiniMenuState		MenuState{ get { return menuState; } }

		/// <summary>
		/// Every state except state_Close activates this object and enables the blackout for it; a
		/// state with no case here only updates menuState and leaves the visuals unchanged.
		/// </summary>
		public	void		SetAlertState(UIMiniMenuState newState)
		{
			menuState = newState;
			switch(menuState)
			{
			case UIMiniMenuState.state_Purchased:
				background.spriteName = "alert_success_tile";
				background.width = 315;
				background.height = 180;

				leftBackground.spriteName = "alert_success_side";
				leftBackground.width = 14;
				leftBackground.height = 180;
				rightBackground.spriteName = "alert_success_side";
				rightBackground.width = 14;
				rightBackground.height = 180;

				resultCaption.text = Localization.Get ("purchase_success");
				// The caption sits 50 units up to leave room for the body text below it; the
				// loading alert centres it at 0 because it has no body text.
				resultCaption.transform.localPosition = new Vector3 (0f, 50f, 0f);
				SetPurchaseText ();
				gameObject.SetActive(true);
				BlackoutController.SetEnableBlackout(true, this.gameObject);
				break;
			case UIMiniMenuState.state_DownloadPackError:
			case UIMiniMenuState.state_Error:
				background.spriteName = "alert_error_tile";
				background.width = 315;
				background.height = 180;

				leftBackground.spriteName = "alert_error_side";
				leftBackground.width = 14;
				leftBackground.height = 180;
				rightBackground.spriteName = "alert_error_side";
				rightBackground.width = 14;
				rightBackground.height = 180;
				// Both error states share the error skin; only the caption key depends on which
				// one was passed.
				resultCaption.text = Localization.Get (menuState == UIMiniMenuState.state_DownloadPackError ? "downloading_fail" : "purchase_wrong");
				resultCaption.transform.localPosition = new Vector3 (0f, 50f, 0f);
				// Body text is cleared so text from an earlier purchase alert is not left showing.
				text.text = "";
				gameObject.SetActive(true);
				BlackoutController.SetEnableBlackout(true, this.gameObject);
				break;
			// Loading uses a smaller 260 by 120 tile, with side pieces cut to the same 120 height.
			case UIMiniMenuState.state_Loading:
				background.spriteName = "alert_default_tile";
				background.width = 260;
				background.height = 120;

				leftBackground.spriteName = "alert_default_side";
				leftBackground.width = 14;
				leftBackground.height = 120;
				rightBackground.spriteName = "alert_default_side";
				rightBackground.width = 14;
				rightBackground.height = 120;

				resultCaption.text = Localization.Get ("loading");
				resultCaption.transform.localPosition = new Vector3 (0f, 0f, 0f);
				text.text = "";
				gameObject.SetActive(true);
				BlackoutController.SetEnableBlackout(true, this.gameObject);
				break;
			case UIMiniMenuState.state_InternetError:
				background.spriteName = "alert_error_tile";
				background.width = 315;
				background.height = 180;

				leftBackground.spriteName = "alert_error_side";
				leftBackground.width = 14;
				leftBackground.height = 180;
				rightBackground.spriteName = "alert_error_side";
				rightBackground.width = 14;
				rightBackground.height = 180;

				resultCaption.text = Localization.Get ("internet_is_not_available");
				resultCaption.transform.localPosition = new Vector3 (0f, 50f, 0f);
				text.text = "";
				gameObject.SetActive(true);
				BlackoutController.SetEnableBlackout(true, this.gameObject);
				break;
			case UIMiniMenuState.state_Close:
				// The blackout is switched off before the object is hidden; unlike the open
				// states, no object is passed.
				BlackoutController.SetEnableBlackout(false);
				gameObject.SetActive(false);
				break;
			}
		}

		/// <summary>
		/// Maps purchaseType to a localized body message; any type not listed gets empty text.
		/// </summary>
		void SetPurchaseText()
		{
			switch (purchaseType) {
			case PurchaseIDType.Pack1:
				text.text = Localization.Get("alert_you_just_bought_bonus_pack1");
				break;
			case PurchaseIDType.Pack2:
				text.text = Localization.Get("alert_you_just_bought_bonus_pack2");
				break;
			case PurchaseIDType.Pack3:
				text.text = Localization.Get("alert_you_just_bought_bonus_pack3");
				break;
			case PurchaseIDType.Pack4:
				text.text = Localization.Get("alert_you_just_bought_bonus_pack4");
				break;
			case PurchaseIDType.RemoveAds:
				text.text = Localization.Get("alert_remove_ads_purchased");
				break;
			case PurchaseIDType.AllPacks:
				text.text = Localization.Get("alert_all_bonuses_purchased");
				break;
			case PurchaseIDType.BuyItem:
				text.text = Localization.Get("alert_all_items_purchased");
				break;
			default:
				text.text = "";
				break;
			}
		}

		/// <summary>
		/// Only result and error alerts close on a click; a loading alert ignores clicks and stays
		/// until code calls SetAlertState again.
		/// </summary>
		void	OnClick()
		{
			if (menuState == UIMiniMenuState.state_Purchased || menuState== UIMiniMenuState.state_Error || menuState == UIMiniMenuState.state_InternetError || menuState == UIMiniMenuState.state_DownloadPackError)
			{
				SetAlertState(UIMiniMenuState.state_Close);
			}
		}
		
		void Update ()
		{
			// Escape is polled once per frame and follows the same closing rule as OnClick.
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				if (menuState == UIMiniMenuState.state_Purchased || menuState == UIMiniMenuState.state_Error || menuState == UIMiniMenuState.state_InternetError || menuState == UIMiniMenuState.state_DownloadPackError)
				{
					SetAlertState(UIMiniMenuState.state_Close);
				}
			}
		}
	}
}
