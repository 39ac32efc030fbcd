/*
 * Handles the in-game options menu's buttons. Navigation buttons play a tap sound, then either ask
 * GameManager's GameMenuController to switch menus within the scene or, if there is no such
 * controller, load the target as a scene. Before opening the bonus, more-games, how-to-play or
 * walkthroughs screens, they store "GameplayOptionsMenu" in GameManager.lastTransition under that
 * screen's key, which tells the screen where to return. The sound and music buttons flip
 * AudioManager mute flags and raise events that label controllers use to update their captions.
 */
using System;
using UnityEngine;

namespace EscapeEngine.UILogic
{
	public class GameplayOptionsMenuController : MonoBehaviour
	{
		/// <summary>
		/// Raised after MuteMusic has been flipped; subscribers read the new value from
		/// AudioManager.
		/// </summary>
		public event Action eventOnMusicChange;

		public event Action eventOnSoundChange;

		/// <summary>
		/// When menus run inside a scene, the bonus screen's return target is set here on entry, as
		/// well as in OnBonusButtonClick.
		/// </summary>
		private void Start()
		{
			if (GameManager.Instance.GameMenuController != null)
			{
				GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus] = "GameplayOptionsMenu";
			}
		}

		/// <summary>
		/// On Android the hardware back key arrives as KeyCode.Escape and is handled like the back
		/// button.
		/// </summary>
		private void Update()
		{
			if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
			{
				OnButtonBackClick();
			}
		}

		/// <summary>
		/// With an in-scene menu controller the menu is closed; otherwise the current level's
		/// scene, taken from PackConfigManager, is loaded again.
		/// </summary>
		public void OnButtonBackClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			if (GameManager.Instance.GameMenuController != null)
			{
				GameManager.Instance.GameMenuController.CloseMenu();
			}
			else
			{
				Application.LoadLevel(PackConfigManager.Instance.GetActualLevel().LevelSceneName);
			}
		}

		/// <summary>
		/// The return target is written in both branches, so the bonus screen can come back here
		/// whether it opens as an in-scene menu or as its own scene.
		/// </summary>
		public void OnBonusButtonClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			if (GameManager.Instance.GameMenuController != null)
			{
				GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus] = "GameplayOptionsMenu";
				GameManager.Instance.GameMenuController.MakeTransition("BonusMenu");
			}
			else
			{
				GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus] = "GameplayOptionsMenu";
				Application.LoadLevel("BonusMenu");
			}
		}

		public void OnMoreGamesButtonClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			if (GameManager.Instance.GameMenuController != null)
			{
				GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "GameplayOptionsMenu";
				GameManager.Instance.GameMenuController.MakeTransition("MoreGamesMenu");
			}
			else
			{
				GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "GameplayOptionsMenu";
				Application.LoadLevel("MoreGamesMenu");
			}
		}

		public void OnHowToPlayButtonClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			if (GameManager.Instance.GameMenuController != null)
			{
				GameManager.Instance.lastTransition[TransitionMenuType.transition_HowToPlay] = "GameplayOptionsMenu";
				GameManager.Instance.GameMenuController.MakeTransition("HowToPlayMenu");
			}
			else
			{
				GameManager.Instance.lastTransition[TransitionMenuType.transition_HowToPlay] = "GameplayOptionsMenu";
				Application.LoadLevel("HowToPlayMenu");
			}
		}

		public void OnWalkthroughsButtonClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			if (GameManager.Instance.GameMenuController != null)
			{
				GameManager.Instance.lastTransition[TransitionMenuType.transition_Walkthroughs] = "GameplayOptionsMenu";
				GameManager.Instance.GameMenuController.MakeTransition("WalkthroughsMenu");
			}
			else
			{
				GameManager.Instance.lastTransition[TransitionMenuType.transition_Walkthroughs] = "GameplayOptionsMenu";
				Application.LoadLevel("WalkthroughsMenu");
			}
		}

		/// <summary>
		/// The flag is flipped and listeners are told before the tap sound is requested.
		/// </summary>
		public void OnSoundButtonClick()
		{
			AudioManager audioManager = GameManager.Instance.AudioManager;
			audioManager.MuteSFX = !audioManager.MuteSFX;
			if (this.eventOnSoundChange != null)
			{
				this.eventOnSoundChange();
			}
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		}

		public void OnMusicButtonClick()
		{
			AudioManager audioManager = GameManager.Instance.AudioManager;
			audioManager.MuteMusic = !audioManager.MuteMusic;
			if (this.eventOnMusicChange != null)
			{
				this.eventOnMusicChange();
			}
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		}

		/// <summary>
		/// Unlike the buttons above, this and OnSelectLevelButtonClick always load a scene and
		/// store no return target.
		/// </summary>
		public void OnMenuButtonClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			Application.LoadLevel("StartMenu");
		}

		public void OnSelectLevelButtonClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			Application.LoadLevel("SelectLevelMenu");
		}
	}
}
