/*
 * Handles a tap on a level tile. It reads the sibling LevelUIController's state: a locked level
 * sends the player to the bonus menu, a closed level only plays the tap sound, and any other state
 * makes the tile's level current and loads its scene behind a loading alert. CurrentLevelIndex
 * starts at -1 and must be set to a full-list level index before a tap.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EscapeEngine.UILogic
{
	/// <summary>
	/// This class MUST process only events from LevelUI prefab. No logic bout the game, no UI changes.
	/// </summary>
	public class LevelUIClickController : MonoBehaviour 
	{
		//
		//					   Properties							   //

		public int CurrentLevelIndex
		{
			get { return index; }
			set {index = value;}
		}


		//					   Fields								   //
		private int index = -1;

		/// <summary>
		/// Fires In OnClick Event.
		/// </summary>
		private void OnClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			if (this.gameObject.GetComponent<LevelUIController>().GetLevelState() == UILevelState.level_Lock)
			{
				// Stores this scene's name under the bonus transition key before leaving, so code
				// that reads that key can find the way back.
				GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus] = "SelectLevelMenu";
				SceneManager.LoadScene("BonusMenu");			
			}
			else if (this.gameObject.GetComponent<LevelUIController>().GetLevelState() != UILevelState.level_Close)
			{
				// Start new Episode (Packs)
				PackConfigManager.Instance.SetActualPackByFullIndex(index);
				PackConfigManager.Instance.SetActualIndexByFull(index);
				//
				GameObject alertWindow = Instantiate(Resources.Load(GameConstants.AlertPrefabName, typeof(GameObject))) as GameObject;
				// Adding Using Component
				alertWindow.AddComponent<LoadingScreenController>();
				// 
				AlertUIController alert = alertWindow.GetComponent<AlertUIController>();
				alert.SetAlertState(UIMiniMenuState.state_Loading);
				//
				GameManager.Instance.IsSecretRoom = false;

				// Hosted packs are loaded through DownloadPack, which is also given the alert. The
				// early return keeps the plain scene load below from running as well.
				if (PackConfigManager.Instance.GetActualPack().IsHostedContent)
				{
					DownloadPack.LoadSceneAtPackFromSelectMenu(PackConfigManager.Instance.GetActualPack(), PackConfigManager.Instance.GetActualLevel().LevelSceneName, null, alert);
					return;
				}
				SceneManager.LoadScene(PackConfigManager.Instance.GetActualLevel().LevelSceneName);
			}
		}
	}
}
