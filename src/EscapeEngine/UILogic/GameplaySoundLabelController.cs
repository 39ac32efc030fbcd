/*
 * Keeps the attached UILabel showing the localized sound-effects on/off caption. It sets the
 * caption in Start and again on each sound-change event from the options menu, until destroyed.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
	public class GameplaySoundLabelController : MonoBehaviour
	{
		[SerializeField]
		private GameplayOptionsMenuController optMenuController;

		private void Start()
		{
			optMenuController.eventOnSoundChange += CheckSoundCaption;
			CheckSoundCaption();
		}

		private void OnDestroy()
		{
			optMenuController.eventOnSoundChange -= CheckSoundCaption;
		}

		private void CheckSoundCaption()
		{
			if (GameManager.Instance.AudioManager.MuteSFX)
			{
				GetComponent<UILabel>().text = Localization.Get("sound_fx_off");
			}
			else
			{
				GetComponent<UILabel>().text = Localization.Get("sound_fx_on");
			}
		}
	}
}
