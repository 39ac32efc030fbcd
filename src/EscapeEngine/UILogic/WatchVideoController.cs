/*
 * When enabled, it builds the walkthrough video URL for GameManager.CurrentVideoIndex from the
 * application settings. It asks GameManager to show a Unity ad whose callback opens that URL, then
 * returns at once to the scene stored under the watch-video transition key. Pressing Escape
 * triggers the same return. The return and OnDestroy unmute the music only when isMusicOn is set
 * and the music is currently muted.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using VideoProcessState = VideoAd.VideoProcessState;


namespace EscapeEngine.UILogic
{	
	/// <summary>
	/// This class MUST process events from Alert menu UI only. No logic bout the game.
	/// It shows an ad and then opens the walkthrough video.
	/// </summary>
	public class WatchVideoController : MonoBehaviour
	{
		private VideoProcessState currentState = VideoProcessState.videoDefault;
		private bool cantLoadYouTube = false;
		public bool isPurchased = false;
		private bool muteMusic = false;
		private bool youtubeIsPlayingNow = false;
		public bool isYoutubePlayerDisabled = true;
		private AudioManager audioManager;
		private bool isSDKVesrionAvailable = false;
		private bool wasReturnTransition = false;

		private bool isVideoShowing = false;

		private bool isMusicOn = false;

		private void OnEnable()
		{
            Debug.Log("WatchVideoController.OnEnable called");
			//
			WalkthroughLinks linksData = SettingsSystem.ApplicationSettings.Get(typeof(WalkthroughLinks)) as WalkthroughLinks;
			// The URL is the YouTube prefix constant followed by the stored link.
			// CurrentVideoIndex must be a valid index into Links.
			string videoUrl = GameConstants.kYouTubePrefix + linksData.Links[GameManager.Instance.CurrentVideoIndex];
			//
			Debug.Log("WatchVideoController.OnEnable video uri is [" + videoUrl + "]");
			//
			GameManager.Instance.ShowUnityAds(
				()=>{
					// This runs only when the ad flow calls back. The return to the previous menu
					// after this call starts without waiting for it.
					Application.OpenURL(videoUrl);
				});
			//
			ReturnToLastMenu();
		}
        
        private void OnDestroy()
        {
            Debug.Log("WatchVideoController.OnDestroy called.");
			if (this.isMusicOn && GameManager.Instance.AudioManager.MuteMusic)
				GameManager.Instance.AudioManager.MuteMusic = false;
            Debug.Log("WatchVideoController.OnDestroy done.");
        }

		private void OnApplicationPause(bool isPause)
		{
            Debug.Log("Pause");
			PauseAction(isPause);
		}
		
		private void OnApplicationFocus(bool isFocus)
		{
			PauseAction(!isFocus);
		}
		
		private void PauseAction(bool isPause)
		{
		}


		//
		public void StopShowAd()
		{
			Debug.Log("Stop ad");
			ShowWalkthroughVideo(GameManager.Instance.CurrentVideoIndex);
		}

        //
        private void ShowWalkthroughVideo(int levelVideoIndex)
        {
			
		}


		//
		public void ReturnToLastMenu()
		{
            Debug.Log("WatchVideoController.ReturnToLastMenu called.");
            //
			if (this.isMusicOn && GameManager.Instance.AudioManager.MuteMusic) 
				GameManager.Instance.AudioManager.MuteMusic = false;

			// Uses the menu controller's transition when one exists, and otherwise loads the scene
			// directly. Both paths go to the same stored scene name.
			currentState = VideoProcessState.videoDefault;
			if (GameManager.Instance.GameMenuController != null)
			{
                Debug.Log("GameManager.Instance.GameMenuController != null");
				GameManager.Instance.GameMenuController.MakeTransition(GameManager.Instance.lastTransition[TransitionMenuType.transition_WatchVideo]);
			}
			else
			{
                Debug.Log("GameManager.Instance.GameMenuController == null");
				SceneManager.LoadScene(GameManager.Instance.lastTransition[TransitionMenuType.transition_WatchVideo]);
			}
		}

        //
		void Update()
		{
			// GetKeyDown fires once per press, on all platforms.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
                Debug.Log("Back button");
				ReturnToLastMenu();
			}
		}
    }
}
