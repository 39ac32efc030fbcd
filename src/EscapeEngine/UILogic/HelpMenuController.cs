/*
 * Runs the in-level help menu. The watch button checks for internet and, when connected, sets the
 * video index for the current level, records the help menu as the return target and opens the
 * video menu; without a connection an internet-error alert is shown. The later button, or
 * Android's back key, returns to the level by closing the overlay menu or reloading the level
 * scene.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

namespace EscapeEngine.UILogic
{
    public class HelpMenuController : MonoBehaviour
    {


        #region Serialize Variables
        [SerializeField]
        private AlertUIController alert;
        #endregion

        #region MonoBehaviour Methods
        void Start()
        {

        }

        void Update()
        {
            // Android's hardware back key acts like the later button.
            if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
            {
                OnLaterButtonClick();
            }
        }
        #endregion

        #region OnClick Methods
        public void OnWatchButtonClick()
        {
            // The tap sound plays inside StartWatchVideo, so it is heard only once the connection
            // check succeeds.
            GameManager.Instance.IsInternetAvailable(StartWatchVideo, NotInternet);
        }

        private void StartWatchVideo()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            // The video is chosen from the current pack and level indexes; the secret room's is
            // the one after the last level's.
            GameManager.Instance.CurrentVideoIndex = GameManager.Instance.IsSecretRoom ? PackConfigManager.Instance.GetFullLevelList().Count : PackConfigManager.Instance.GetFullIndex(PackConfigManager.Instance.ActualPackIndex, PackConfigManager.Instance.ActualLevelIndex);
            Action openVideoMenu = null;
            // The delegate chooses between an in-scene menu transition and a full scene load,
            // depending on whether a GameMenuController exists. Both paths record HelpMenu as the
            // return target first.
            if (GameManager.Instance.GameMenuController != null)
            {
                openVideoMenu = () =>
                {
                    GameManager.Instance.lastTransition[TransitionMenuType.transition_WatchVideo] = "HelpMenu";
                    GameManager.Instance.GameMenuController.MakeTransition("WatchVideoMenu");
                };
            }
            else
            {
                openVideoMenu = () =>
                {
                    GameManager.Instance.lastTransition[TransitionMenuType.transition_WatchVideo] = "HelpMenu";
                    SceneManager.LoadScene("WatchVideoMenu");
                };
            }
            if (openVideoMenu != null)
            {
                openVideoMenu();
            }
        }

        private void NotInternet()
        {
            // The alert is optional; without it a missing connection gives no feedback.
            if (alert != null)
            {
                alert.SetAlertState(UIMiniMenuState.state_InternetError);
            }
        }

        public void OnLaterButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            // With a menu controller the help menu is closed in place; otherwise the current
            // level's scene is loaded by name.
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.GameMenuController.CloseMenu();
            }
            else
            {
                Application.LoadLevel(PackConfigManager.Instance.GetActualLevel().LevelSceneName);
            }
        }
        #endregion

        #region HelpMenu Methods
        private void WatchVideo()
        {
            GameManager.Instance.PlayVideoWithParameters(0, true, true);
        }
        #endregion
    }
}
