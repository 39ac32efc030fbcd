/*
 * Rate prompt. Rate checks for internet through GameManager and, when it is available, opens the
 * rate URL and sets the WasRate flag; otherwise the alert shows an internet error. Skip, which
 * Android Escape also triggers, returns according to the value stored under the rate transition
 * key.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class RateMenuController : MonoBehaviour
    {
        [SerializeField]
        private AlertUIController alert;

        private bool isMusic;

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

        void OnApplicationPause(bool isPause)
        {
        }

        void OnApplicationFocus(bool isFocus)
        {
        }

        public void OnRateButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            GameManager.Instance.IsInternetAvailable(StartRate, NotInternet);
        }

        private void StartRate()
        {
            // Looks up RateMeSettings in the application settings by type and casts the result to
            // read its URL.
            Application.OpenURL(((RateMeSettings)SettingsSystem.ApplicationSettings.Get(typeof(RateMeSettings))).URL);
            UIGamePlayPanelControllerWithRate.WasRate = true;
        }

        private void NotInternet()
        {
            if (alert != null)
            {
                alert.SetAlertState(UIMiniMenuState.state_InternetError);
            }
        }

        public void OnSkipButtonClick()
        {
            DestroyRateMeObject();
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");

            if (GameManager.Instance.GameMenuController != null)
            {
                // With a GameMenuController, two special values are checked first. The
                // close-action constant closes the whole menu, and the in-scene flag closes only
                // the rate menu. Any other value is treated as a menu name to transition to.
                if (GameManager.Instance.lastTransition[TransitionMenuType.transition_Rate].Equals(GameConstants.RateMeCloseAction))
                {
                    GameManager.Instance.GameMenuController.CloseMenu();
                }
                else if (GameManager.Instance.lastTransition[TransitionMenuType.transition_Rate].Equals(GameConstants.FlagRateMeInScene))
                {
                    GameManager.Instance.GameMenuController.CloseRateMeMenu();
                }
                else
                {
                    GameManager.Instance.GameMenuController.MakeTransition(
                        GameManager.Instance.lastTransition[TransitionMenuType.transition_Rate]);
                }
            }
            else
            {
                // Without a menu controller, the stored value is loaded as a scene name. For
                // example, after coming from the options menu it loads OptionsMenu.
                Application.LoadLevel(GameManager.Instance.lastTransition[TransitionMenuType.transition_Rate]);
            }
        }

        void OnDestroy()
        {
        }

        void DestroyRateMeObject()
        {
        }
    }
}
