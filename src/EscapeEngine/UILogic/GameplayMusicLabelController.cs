/*
 * Keeps the attached UILabel showing the localized music on/off caption. It sets the caption in
 * Start and again on each music-change event from the options menu, until destroyed.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
	public class GameplayMusicLabelController : MonoBehaviour
	{
		[SerializeField]
		private GameplayOptionsMenuController optMenuController;

		private void Start()
		{
			optMenuController.eventOnMusicChange += CheckMusicCaption;
			CheckMusicCaption();
		}

		private void OnDestroy()
		{
			optMenuController.eventOnMusicChange -= CheckMusicCaption;
		}

		private void CheckMusicCaption()
		{
			if (GameManager.Instance.AudioManager.MuteMusic)
			{
				GetComponent<UILabel>().text = Localization.Get("music_off");
			}
			else
			{
				GetComponent<UILabel>().text = Localization.Get("music_on");
			}
		}
	}
}
