/*
 * Back, download and rate actions for the more-games menu, with Android Escape acting as back.
 * Going back reads the name stored under the more-games transition key. When a GameMenuController
 * exists, a value equal to the scene-exit flag closes the menu, and any other value is used as a
 * transition target. Without a GameMenuController, the value is loaded as a scene.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class MoreGamesMenuController : MonoBehaviour
    {
        [SerializeField]
        private LoadCustomPromo moreGamesLoader;

        private void Update()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    OnBackButtonClick();
                }
            }
        }

        public void OnBackButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");

            if (GameManager.Instance.GameMenuController != null)
            {
                if (GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid].Equals(GameConstants.SceneExitFlag))
                {
                    GameManager.Instance.GameMenuController.CloseMenu();
                }
                else
                {
                    GameManager.Instance.GameMenuController.MakeTransition(
                        GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid]);
                }
            }
            else
            {
                Application.LoadLevel(GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid]);
            }
        }

        public void OnDownloadButtonClick()
        {
            // Unlike the other buttons, this one plays no tap sound.
            moreGamesLoader.OpenUrl();
        }

        public void OnRateButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");

            if (GameManager.Instance.GameMenuController != null)
            {
                // Both branches store MoreGamesMenu as the rate menu's return value. They differ
                // only in whether RateMenu opens through the GameMenuController or as a scene.
                GameManager.Instance.lastTransition[TransitionMenuType.transition_Rate] = "MoreGamesMenu";
                GameManager.Instance.GameMenuController.MakeTransition("RateMenu");
            }
            else
            {
                GameManager.Instance.lastTransition[TransitionMenuType.transition_Rate] = "MoreGamesMenu";
                Application.LoadLevel("RateMenu");
            }
        }

        public void OnFacebookButtonClick()
        {
            // Only plays the tap sound.
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
        }
    }
}
