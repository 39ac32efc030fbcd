/*
 * Title screen. Start sets the current pack and level indices to -1, switches to the MainMenu
 * transition state and makes StartMenu the bonus return value. The buttons load the level select,
 * bonus, more-games and options scenes, and Android Escape quits the app.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class StartMenuController : MonoBehaviour
    {
        void Start()
        {
            PackConfigManager.Instance.ActualPackIndex = -1;
            PackConfigManager.Instance.ActualLevelIndex = -1;
            GameManager.Instance.SwitchToGameTransitionState(GameTransitionState.MainMenu);
            GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus] = "StartMenu";
        }

        private void Update()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    Application.Quit();
                }
            }
        }

        public void OnPlayButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");

            // Scans packs from the last one down and keeps the highest open index. For example,
            // with four packs where 0 and 1 are open, it picks 1. If no pack is open,
            // ActualPackIndex keeps its current value, which Start set to -1.
            for (int i = PackConfigManager.Instance.GetPacksCount() - 1; i >= 0; i--)
            {
                 if (PackConfigManager.Instance.GetPackByIndex(i).IsPackOpen)
                 {
                     PackConfigManager.Instance.ActualPackIndex = i;
                     break;
                 }
            }
            Application.LoadLevel("SelectLevelMenu");
        }

        public void OnBonusButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus] = "StartMenu";
            Application.LoadLevel("BonusMenu");
        }

        public void OnMoreGamesButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "StartMenu";
            Application.LoadLevel("MoreGamesMenu");
        }

        public void OnOptionsButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            Application.LoadLevel("OptionsMenu");
        }
    }
}
