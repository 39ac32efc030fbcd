/*
 * The back button and the Android back key return to whichever screen last stored its name under
 * the how-to-play key in GameManager.lastTransition. They use the in-scene menu controller when
 * present, else load that scene.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
	public class HowToPlayMenuController : MonoBehaviour
	{
		public void OnBackButtonClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			if (GameManager.Instance.GameMenuController != null)
			{
				GameManager.Instance.GameMenuController.MakeTransition(GameManager.Instance.lastTransition[TransitionMenuType.transition_HowToPlay]);
			}
			else
			{
				Application.LoadLevel(GameManager.Instance.lastTransition[TransitionMenuType.transition_HowToPlay]);
			}
		}

		private void Update()
		{
			if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
			{
				OnBackButtonClick();
			}
		}
	}
}
