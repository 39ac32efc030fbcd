/*
 * Handles a click on the secret room entry. It plays a tap sound and records BonusMenu as the
 * return target for the secret room transition. If GameManager reports the item collected, it
 * shows a loading alert, flags the secret room and loads that scene. Otherwise it opens the item
 * collection status screen.
 */
using UnityEngine;

namespace EscapeEngine.UILogic 
{	
	public class SecretRoomUIClickController : MonoBehaviour 
	{
		public BonusMenuController bonusMenu;
		
		private void OnClick()
		{	
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			GameManager.Instance.lastTransition[TransitionMenuType.transition_SecretRoom] = "BonusMenu";
			
			if(GameManager.Instance.IsItemCollected)
			{
                GameObject alert = Object.Instantiate(Resources.Load(GameConstants.AlertPrefabName, typeof(GameObject))) as GameObject;
                alert.AddComponent<LoadingScreenController>();
                alert.GetComponent<AlertUIController>().SetAlertState(UIMiniMenuState.state_Loading);
				
                GameManager.Instance.IsSecretRoom = true;
                Application.LoadLevel("SecretRoom");
			}
			else
			{
				// Uses the game menu's own transition when that controller exists, and otherwise
				// loads the scene directly.
				if (GameManager.Instance.GameMenuController != null)
	            {
	                GameManager.Instance.GameMenuController.MakeTransition("ItemCollectionStatus");
                }
                else
                {
                    Application.LoadLevel("ItemCollectionStatus");
                }
			}
		}		
	}		
}
