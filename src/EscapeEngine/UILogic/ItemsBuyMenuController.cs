/*
 * Handles the items menu buttons. While items are still missing, the item button opens the buy
 * panel; once all are collected, it loads the SecretRoom scene. Back either closes the in-game
 * items menu or returns to the scene saved for this menu's transition. Escape closes the buy panel
 * first, then acts as back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EscapeEngine.UILogic
{
	public class ItemsBuyMenuController : MonoBehaviour {
		[SerializeField] GameObject buyObject = null;
		[SerializeField] UILabel mentorLabel;
		
		public void OnItemButtonClick()
		{
			if (!GameManager.Instance.IsItemCollected)
			{
				GameManager.Instance.AudioManager.PlaySound("Tap the screen");
				NGUITools.SetActive(buyObject, true);
			}
			else
			{
				// Expects an ItemsBuyController on the same GameObject, because that is where the
				// alert comes from.
				AlertUIController alert = gameObject.GetComponent<ItemsBuyController>().alert;
				
				if (alert != null)
				{
					alert.SetAlertState(UIMiniMenuState.state_Loading);
				}
				GameManager.Instance.IsSecretRoom = true;
				SceneManager.LoadScene("SecretRoom");
			}
		}
		
		public void OnLaterButtonClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			NGUITools.SetActive(buyObject, false);
		}


		public void OnBackButtonClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");

			if (GameManager.Instance.GameMenuController != null)
			{
				GameObject.FindObjectOfType<InGameMenuController>().CloseItemsMenu();
			}
			else
			{
				SceneManager.LoadScene(GameManager.Instance.lastTransition[TransitionMenuType.transition_ItemsBuyMenu]);
			}
		}

		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				AlertUIController alert = gameObject.GetComponent<ItemsBuyController>().alert;
				
				// Escape is ignored while the alert shows any state other than closed, such as
				// loading or an error.
				if (alert != null && alert.MenuState == UIMiniMenuState.state_Close)
				{
					if (buyObject.activeSelf)
					{
						OnLaterButtonClick();
						return;
					}

					OnBackButtonClick();
				}
			}
		}
	}
}
