/*
 * Runs a video ad on a temporary GameObject, muting music meanwhile, then restores music, invokes
 * the caller's callback and destroys itself. ShowAd adds the component, which runs Awake and
 * OnEnable at once, and then calls PrivatePlayAd with the callback. With ads off or no ad
 * available, the flow ends at once in ReturnToLastMenu.
 */
using UnityEngine;

internal class VideoAd : MonoBehaviour
{
	public enum VideoProcessState
	{
		videoDefault,
		showVideoAd,
		showMopub,
		DoCallback
	}

	private EscapeEngine.GameManager manager;

	public static void ShowAd(System.Action callback)
	{
		// AddComponent runs Awake and OnEnable before PrivatePlayAd, so the first ReturnToLastMenu
		// sees no callback and the second one invokes it; Destroy is deferred to the end of the
		// frame, so the component still exists for the second call.
		new GameObject("VideoAD").AddComponent<VideoAd>().PrivatePlayAd(callback);
	}

	private System.Action _callback;




	private VideoProcessState currentState;
	private EscapeEngine.AudioManager audioManager;
	private bool isMusicOn;
	
	private void PrivatePlayAd(System.Action callback)
	{
		_callback = callback;
		
		// OnEnable ran the flow before the callback was stored, so it runs again now.
		if (!manager.bIsAdsEnabled)
		{
			ReturnToLastMenu();
		}
		else
		{
			ShowVideoAdIfNeed();
		}
	}
	
	void Awake()
	{
		if(manager == null || manager.Equals(null))
		{
			manager = EscapeEngine.GameManager.Instance;
		}
		audioManager = manager.AudioManager;
	}
	
	void OnDestroy()
	{
	}
	
	void OnApplicationQuit()
	{
		// Music muted by this component is turned back on if the application quits mid-ad.
		if (isMusicOn)
		{
			audioManager.MuteMusic = false;
		}
		
		isMusicOn = false;
	}
	
	private void OnApplicationPause (bool isPause)
	{
		PauseAction(isPause);
	}
	
	private void OnApplicationFocus (bool isFocus)
	{
		PauseAction(!isFocus);
	}
	
	private void PauseAction(bool isPause)
	{
		Debug.Log("Pause Action");
	}
	
	private void OnEnable()
	{
		Debug.Log("Enable");
		if (currentState != VideoProcessState.videoDefault)
		return;
		
		// Music is muted only if it was playing, and isMusicOn records this so only this
		// component's mute is undone later.
		isMusicOn = !EscapeEngine.GameManager.Instance.AudioManager.MuteMusic;
		if (isMusicOn)
		{
			EscapeEngine.GameManager.Instance.AudioManager.MuteMusic = true;
		}
		
		
		if (!manager.bIsAdsEnabled)
		{	
			ReturnToLastMenu();
			return;
		}
		
		Debug.Log("Start video AD");
		
		ShowVideoAdIfNeed();
	}
	
	private void ShowVideoAdIfNeed()
	{
		// No video ad network is built in, so every ad counts as unavailable.
		OnVideoAdUnavailable();
	}
	
	private void OnVideoAdUnavailable()
	{
		ReturnToLastMenu();
	}
	
	public void StopShowAd()
	{
		Debug.Log("Stop ad");
		ReturnToLastMenu();
	}
	
	public void ReturnToLastMenu()
	{
        Debug.Log("Return to last menu");
		currentState = VideoProcessState.videoDefault;
		// Music is unmuted only if this component muted it and it is still muted, and the flag is
		// cleared so it is not restored twice.
		if(isMusicOn && manager.AudioManager.MuteMusic)
		{
			manager.AudioManager.MuteMusic = false;
			isMusicOn = false;
		}

		if(_callback != null)
			_callback();

        GameObject.Destroy(gameObject);
	}
}
