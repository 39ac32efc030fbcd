using UnityEngine;

namespace EscapeEngine.UILogic
{
	/// <summary>
	/// This class MUST process only events from WinGame menu UI. No logic bout the game.
	/// </summary>
	public class WinGameMenuController : MonoBehaviour 
	{
		//					   Private Variables					   //
		private GameManager manager;
		//
		[SerializeField]
		public UILabel mentorText;

		//
		//					   Methods						   //

		/// <summary>
		///  Behavior class
		/// </summary>
		void Awake()
		{
			// Equals(null) also catches a destroyed Unity object that still holds a reference.
			if (manager == null || manager.Equals(null))
			{
				manager = GameManager.Instance;
			}
		}

		/// <summary>
		///  Behavior class
		/// </summary>
		void OnDestroy()
		{
			if (manager != null && !manager.Equals(null))
			{
				manager = null;
			}
		}

		/// <summary>
		///  Behavior class
		/// </summary>
		void Update()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					OnProceedButtonClick();
				}
			}
		}

		/// <summary>
		/// Fires when MonoBehaviour will be initialized.
		/// </summary>
		void OnEnable()
		{
			// Awake runs before OnEnable on the same object, so manager is already set here. Text
			// priority: a finished secret room first, then collected items, otherwise the default
			// text.
			if (manager.IsSecretRoom)
			{
				mentorText.text = Localization.Get("mentor_win_game_text");
				return;
			}

			if (manager.IsItemCollected)
			{
				mentorText.text = Localization.Get("mentor_end_with_items");
				return;
			}

			mentorText.text = Localization.Get("mentor_not_full_end_purchased");
		}

        /// <summary>
		/// Fires In OnClick Event Of the ProceedButton.
		/// </summary>
		public void OnProceedButtonClick()
		{
			// PLAY SOUND
			manager.AudioManager.PlaySound("Tap the screen");

			// GO TO APPS
			if (manager.IsSecretRoom)
			{
				// After the secret room, More Games is shown and its back button leads to
				// StartMenu.
				manager.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "StartMenu";
				Application.LoadLevel("MoreGamesMenu"); // last page "MoreGamesMenu"
				return;
			}

			if (manager.IsItemCollected)
			{
				// ItemCollection -> SecretRoom ONCE
				GameObject alertWindow = Instantiate(Resources.Load(GameConstants.AlertPrefabName, typeof(GameObject))) as GameObject;
				// Adding Using Component
				alertWindow.AddComponent<LoadingScreenController>();
				// 
				AlertUIController alert = alertWindow.GetComponent<AlertUIController>();
				alert.SetAlertState(UIMiniMenuState.state_Loading);

				// Force Secret Room
				manager.IsSecretRoom = true;
				Application.LoadLevel("SecretRoom");
				return;
			}

			// ItemCollectionStatus -> (prev)MoreGamesMenu ONCE
			manager.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "StartMenu";
			// Without all items, ItemCollectionStatus is shown. More Games then backs out to
			// StartMenu, and the secret room transition points to MoreGamesMenu.
			manager.lastTransition[TransitionMenuType.transition_SecretRoom] = "MoreGamesMenu";

			// ItemCollectionStatus -> MoreGamesMenu (prev)
			Application.LoadLevel("ItemCollectionStatus");
		}
	}
}
