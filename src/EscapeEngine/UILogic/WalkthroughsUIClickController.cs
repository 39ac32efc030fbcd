/*
 * Handles a tap on a walkthrough entry. After a tap sound it reads the state of the
 * WalkthroughsUIController on the same object. It then opens the bonus menu or the item collection
 * screen, or, for any state except closed, stores this entry's level index as the current video
 * and checks the internet connection. Each route uses GameMenuController.MakeTransition when a
 * menu controller exists, and otherwise loads a scene with the same name. A closed entry only
 * plays the sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EscapeEngine.UILogic
{
    public class WalkthroughsUIClickController : MonoBehaviour
    {
        [SerializeField]
        AlertUIController alert;

        /// <summary>
        /// Stays -1 until CurrentLevelIndex is set, and this is the value handed to
        /// CurrentVideoIndex.
        /// </summary>
        private int index = -1;
        public int CurrentLevelIndex
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }

        void OnClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");


            if(GameManager.Instance.GameMenuController != null)
            {
                // GoToBonus and Hidden must be checked before the final "not closed" branch, or
                // those entries would start a video instead.
                if (gameObject.GetComponent<WalkthroughsUIController>().GetWalkthroughsState() == UIWalkthroughsState.walkthroughs_GoToBonus)
                    GameManager.Instance.GameMenuController.MakeTransition("BonusMenu");

                else if(gameObject.GetComponent<WalkthroughsUIController>().GetWalkthroughsState() == UIWalkthroughsState.walkthroughs_Hidden)
                {
                    // Saves the walkthroughs menu as the return point for the secret room flow
                    // before leaving for the item collection screen.
                    GameManager.Instance.lastTransition[TransitionMenuType.transition_SecretRoom] = "WalkthroughsMenu";
                    GameManager.Instance.GameMenuController.MakeTransition("ItemCollectionStatus");
                }

                else if (gameObject.GetComponent<WalkthroughsUIController>().GetWalkthroughsState() != UIWalkthroughsState.walkthroughs_Close)
                {
                    // The video index is set before the connection check, so it is already in
                    // place when the video menu opens.
                    GameManager.Instance.CurrentVideoIndex = index;

                    // Hands over two callbacks: one leads to the video menu and the other shows
                    // the error alert.
                    GameManager.Instance.IsInternetAvailable(IsInternetAction, NotInternetAction);
                }
            }
            else
            {
                // Makes the same three choices as above, but loads scenes directly because no menu
                // controller exists.
                if (gameObject.GetComponent<WalkthroughsUIController>().GetWalkthroughsState() == UIWalkthroughsState.walkthroughs_GoToBonus)
                    SceneManager.LoadScene("BonusMenu");

                else if (gameObject.GetComponent<WalkthroughsUIController>().GetWalkthroughsState() == UIWalkthroughsState.walkthroughs_Hidden)
                {
                    GameManager.Instance.lastTransition[TransitionMenuType.transition_SecretRoom] = "WalkthroughsMenu";
                    SceneManager.LoadScene("ItemCollectionStatus");
                }

                else if (gameObject.GetComponent<WalkthroughsUIController>().GetWalkthroughsState() != UIWalkthroughsState.walkthroughs_Close)
                {
                    GameManager.Instance.CurrentVideoIndex = index;

                    GameManager.Instance.IsInternetAvailable(IsInternetAction, NotInternetAction);
                }
            }
        }

        /// <summary>
        /// Saves the walkthroughs menu as the return point for the video screen, then opens it by
        /// menu transition or by scene load.
        /// </summary>
        private void IsInternetAction()
        {
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.lastTransition[TransitionMenuType.transition_WatchVideo] = "WalkthroughsMenu";
                GameManager.Instance.GameMenuController.MakeTransition("WatchVideoMenu");
            }
            else
            {
                GameManager.Instance.lastTransition[TransitionMenuType.transition_WatchVideo] = "WalkthroughsMenu";
                SceneManager.LoadScene("WatchVideoMenu");
            }
        }

        /// <summary>
        /// Shows the internet error alert if one is assigned; without it the failure is only
        /// logged.
        /// </summary>
        private void NotInternetAction()
        {
            Debug.Log("Start");

            if (alert != null)
            {
                alert.SetAlertState(UIMiniMenuState.state_InternetError);
            }
        }
    }
}
