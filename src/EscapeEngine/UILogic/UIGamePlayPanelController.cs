/*
 * Handles the gameplay HUD buttons. Each button plays a tap sound and then opens its menu in place
 * through the GameManager's registered menu controller, or loads a scene of the same name when no
 * controller is registered. The subclass decides at scene start whether a rating prompt is needed,
 * using flags kept in UserPrefs through the settings system.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class UIGamePlayPanelController : MonoBehaviour
    {

        public void OnHintButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.GameMenuController.OpenMenu("HelpMenu");
            }
            else
            {
                Application.LoadLevel("HelpMenu");
            }
        }

        public void OnSettingsButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.GameMenuController.OpenMenu("GameplayOptionsMenu");
            }
            else
            {
                Application.LoadLevel("GameplayOptionsMenu");
            }
        }

        /// <summary>
        /// This button has no scene fallback, so nothing opens when no menu controller is
        /// registered.
        /// </summary>
        public void OnItemButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");

            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.GameMenuController.OpenMenu("ScarabsStatus");
            }
        }

        public void OnMoreGamesButtonClick()
        {
            Debug.Log("MORE GAMES");
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            if (GameManager.Instance.GameMenuController != null)
            {
                // The transition is marked with the scene-exit flag only on the in-place path. The
                // scene fallback does not set it.
                GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = GameConstants.SceneExitFlag;
                GameManager.Instance.GameMenuController.OpenMenu("MoreGamesMenu");
            }
            else
            {
                Application.LoadLevel("MoreGamesMenu");
            }
        }
    }
    /// <summary>
    /// On Start, sets GameManager.NeedRate to true only if the user has not rated yet and the
    /// current level qualifies. Otherwise it clears the flag.
    /// </summary>
    public class UIGamePlayPanelControllerWithRate : UIGamePlayPanelController
    {
        private bool rateAlertCreated;
        private GameObject rateAlert;

        void Start()
        {
            if (!WasRate && NeedToShowRateMenu())
            {
                GameManager.Instance.NeedRate = true;
            }
            else
            {
                GameManager.Instance.NeedRate = false;
            }
        }

        /// <summary>
        /// True only in pack 0 at level index 3 or 7, and only when LastRatedLevel is below the
        /// current index. With LastRatedLevel at 3, level 7 qualifies but level 3 does not.
        /// </summary>
        bool NeedToShowRateMenu()
        {
            bool result = false;

            if (PackConfigManager.Instance.ActualPackIndex == 0)
            {
                if (
                        (PackConfigManager.Instance.ActualLevelIndex == 3) ||
                        (PackConfigManager.Instance.ActualLevelIndex == 7)
                    )
                {
                    result = true;
                }
            }

            if (result==true)
            {
                if (LastRatedLevel >= PackConfigManager.Instance.ActualLevelIndex)
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Both properties read UserPrefs from the user settings. The setters change one field and
        /// write the whole object back.
        /// </summary>
        public static bool WasRate
        {
            get
            {
                return ((UserPrefs)SettingsSystem.UserSettings.Get(typeof(UserPrefs))).WasRate;
            }
            set
            {
                UserPrefs userPrefs = ((UserPrefs)SettingsSystem.UserSettings.Get(typeof(UserPrefs)));
                userPrefs.WasRate = value;
                SettingsSystem.UserSettings.Set(userPrefs);
            }
        }

        public static int LastRatedLevel
        {
            get
            {
                return ((UserPrefs)SettingsSystem.UserSettings.Get(typeof(UserPrefs))).LastRateLevel;
            }
            set
            {
                UserPrefs userPrefs = ((UserPrefs)SettingsSystem.UserSettings.Get(typeof(UserPrefs)));
                userPrefs.LastRateLevel = value;
                SettingsSystem.UserSettings.Set(userPrefs);
            }
        }
    }	
}
