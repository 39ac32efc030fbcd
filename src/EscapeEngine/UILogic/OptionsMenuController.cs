/*
 * Options menu. Each navigation button plays the tap sound, stores OptionsMenu under the matching
 * transition key and loads the target scene, so menus that read that key can come back here. The
 * mute buttons flip the AudioManager flags and raise eventOnMusicChange or eventOnSoundChange, so
 * the label controllers refresh their captions. When the app resumes, the game switches to the
 * MainMenu transition state.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class OptionsMenuController : MonoBehaviour
    {
        /// <summary>
        /// Raised after the music mute flag flips. OptionsMenuMusicLabelController subscribes to it
        /// to update its caption.
        /// </summary>
        public event System.Action eventOnMusicChange;

        public event System.Action eventOnSoundChange;

        void OnApplicationPause(bool isPause)
        {
            // Runs only on resume (isPause false), not when the app pauses.
            if (!isPause)
            {
                GameManager.Instance.SwitchToGameTransitionState(GameTransitionState.MainMenu);
            }
        }

        private void Update()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    OnButtonBackClick();
                }
            }
        }

        public void OnButtonBackClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            Application.LoadLevel("StartMenu");
        }

        public void OnBonusButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus] = "OptionsMenu";
            Application.LoadLevel("BonusMenu");
        }

        public void OnMoreGamesButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "OptionsMenu";
            Application.LoadLevel("MoreGamesMenu");
        }

        public void OnHowToPlayButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            GameManager.Instance.lastTransition[TransitionMenuType.transition_HowToPlay] = "OptionsMenu";
            Application.LoadLevel("HowToPlayMenu");
        }

        public void OnRateButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            GameManager.Instance.lastTransition[TransitionMenuType.transition_Rate] = "OptionsMenu";
            Application.LoadLevel("RateMenu");
        }

        public void OnWalkthroughsButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            GameManager.Instance.lastTransition[TransitionMenuType.transition_Walkthroughs] = "OptionsMenu";
            Application.LoadLevel("WalkthroughsMenu");
        }

        public void OnMuteMusicButtonClick()
        {
            // Here the tap sound plays before music mute is toggled.
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            GameManager.Instance.AudioManager.MuteMusic = !GameManager.Instance.AudioManager.MuteMusic;

            if (eventOnMusicChange != null)
            {
                eventOnMusicChange();
            }
        }

        public void OnMuteSFXButtonClick()
        {
            // SFX mute is toggled before the tap sound plays, so the sound is played under the new
            // setting.
            GameManager.Instance.AudioManager.MuteSFX = !GameManager.Instance.AudioManager.MuteSFX;

            if (eventOnSoundChange != null)
            {
                eventOnSoundChange();
            }
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
        }
    }
}
