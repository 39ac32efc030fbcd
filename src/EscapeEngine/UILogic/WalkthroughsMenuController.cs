using UnityEngine;


namespace EscapeEngine.UILogic
{
	/// <summary>
	/// This class MUST process only events from Walkthroughs menu UI.
	/// </summary>
	public class WalkthroughsMenuController : MonoBehaviour 
	{
		public WalkthroughsPrefabsController walkUIController;
		//
		public GameObject leftButton;
		public GameObject rightButton;
		//
		//					   Methods						   //
		void Start () 
		{
			// The tile controller's Start is called here so that StartPrefabIndex is set before
			// CheckButtons reads it. Its wasInit guard turns Unity's own later Start call into a
			// no-op.
			walkUIController.Start();

			CheckButtons();
		}

		// CheckButtons
		private void CheckButtons()
		{
			// The left button hides only at index 0, the first level.
			if (walkUIController.StartPrefabIndex == 0)
			{
				leftButton.SetActive(false);
			}
			else
			{
				leftButton.SetActive(true);
			}
			//
			int nWalkLevelsCount = PackConfigManager.Instance.GetFullLevelList().Count - 3;	// "- activePrefabsCount" - Max count of active prefabs in walkthrough menu
			nWalkLevelsCount++;
			//
			if (walkUIController.StartPrefabIndex >= nWalkLevelsCount)
			{
				rightButton.SetActive(false);
			}
			else
			{
				rightButton.SetActive(true);
			}
		}

		// Process HardWare Back Button
		void Update()
		{
			// The hardware back key is handled only on Android.
			if (Application.platform == RuntimePlatform.Android)
			{
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					OnBackButtonClick();
				}
			}
		}

		#region UI Events
		/// <summary>
		///  Fires In OnClick Event Of the BackButton.
		/// </summary>
		public void OnBackButtonClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			if (GameManager.Instance.GameMenuController != null)
			{
				GameManager.Instance.GameMenuController.MakeTransition(GameManager.Instance.lastTransition[TransitionMenuType.transition_Walkthroughs]);
			}
			else
			{
				Application.LoadLevel(GameManager.Instance.lastTransition[TransitionMenuType.transition_Walkthroughs]);
			}
		}


		/// <summary>
		///  Fires In OnClick Event Of the BonusMenuButton.
		/// </summary>
		public void OnBonusMenuClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus] = "WalkthroughsMenu";
			if (GameManager.Instance.GameMenuController != null)
			{
				GameManager.Instance.GameMenuController.MakeTransition("BonusMenu");
			}
			else
			{
				Application.LoadLevel("BonusMenu");
			}
		}

		/// <summary>
		///  Fires In OnClick Event Of the MoreGamesMenu.
		/// </summary>
		public void OnMoreGamesClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			if (GameManager.Instance.GameMenuController != null)
			{
				// This menu is recorded as the back target before leaving, so More Games returns
				// here in both branches.
				GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "WalkthroughsMenu";
				GameManager.Instance.GameMenuController.MakeTransition ("MoreGamesMenu");
			}
			else
			{
				GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "WalkthroughsMenu";
				Application.LoadLevel("MoreGamesMenu");
			}
		}
		#endregion

		#region LinkClicks
		/// <summary>
		///  Fires In OnClick Event Of the LeftButton.
		/// </summary>
		public void OnLeftButtonClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			if (walkUIController != null)
			{
				// MovePrefabsToSide ignores the request while a slide is running. CheckButtons
				// then reflects the unchanged index.
				walkUIController.MovePrefabsToSide(walkUIController.StartPrefabIndex - 1, false);
				//
				CheckButtons();
			}
		}
		
		/// <summary>
		///  Fires In OnClick Event Of the RightButton.
		/// </summary>
		public void OnRightButtonClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			if (walkUIController != null)
			{
				walkUIController.MovePrefabsToSide(walkUIController.StartPrefabIndex + 1, true);
				//
				CheckButtons();
			}
		}

		/// <summary>
		///  Fires In OnClick Event Of the FacebookButton.
		/// </summary>
		public void OnFacebookButtonClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		}
		#endregion
	}
}
