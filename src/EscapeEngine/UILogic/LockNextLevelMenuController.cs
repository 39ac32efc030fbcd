/*
 * Menu that shows a localized message about the first locked pack, then either goes on to the
 * bonus menu or skips back to level selection.
 */
using UnityEngine;


namespace EscapeEngine.UILogic
{
	public class LockNextLevelMenuController : MonoBehaviour
	{
        [SerializeField]
		private UILabel mainText;

		private void OnEnable()
		{
			if (mainText == null)
			{
				return;
			}

			// Checks packs 1, 2 and 3 in order and uses the text of the first closed one. For
			// example, if pack 1 is open and pack 2 is closed, the pack2 text is used. If all
			// three are open, the pack4 text is shown.
			mainText.text = !PackConfigManager.Instance.GetPackByIndex(1).IsPackOpen ? Localization.Get("mentor_bonus_pack1_text"):
				!PackConfigManager.Instance.GetPackByIndex(2).IsPackOpen ? Localization.Get("mentor_bonus_pack2_text"):
					!PackConfigManager.Instance.GetPackByIndex(3).IsPackOpen ? Localization.Get("mentor_bonus_pack3_text"):
						Localization.Get("mentor_bonus_pack4_text");
		}

        private void Update()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    OnSkipButtonClick();
                }
            }
        }

		public void OnContinueButtonClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			// Stores SelectLevelMenu under the bonus transition key before BonusMenu loads.
			GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus] = "SelectLevelMenu";
			Application.LoadLevel("BonusMenu");
		}
		
		public void OnSkipButtonClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			Application.LoadLevel("SelectLevelMenu");
		}
	}
}
