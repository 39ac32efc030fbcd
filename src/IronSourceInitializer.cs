/*
 * When ads are enabled, waits frame by frame until the IronSource agent and config exist, then
 * initializes the SDK with the Android app key from settings and shows a 320x50 banner at the
 * bottom. It subscribes to the game manager's ad-change event so the banner is hidden once ads are
 * turned off. If the application stops playing during the wait, the coroutine throws and
 * initialization stops.
 */
using UnityEngine;
using SettingsSystem;
using System.Collections;

public class IronSourceInitializer : MonoBehaviour
{
	private void Awake()
	{
		// Returning here also skips the OnAdChanged subscription, so HideBanner is not wired up
		// when ads start disabled.
		if(EscapeEngine.GameManager.Instance.bIsAdsEnabled == false)
		{
			return;
		}

		EscapeEngine.GameManager.Instance.OnAdChanged += HideBanner;

		Debug.Log ("IronSourceInitializer.Awake start to IronSource init.");

		// initialize IronSource
		var iSourceSettings = ApplicationSettings.Get(typeof(IronSourceSettings)) as IronSourceSettings;

		if (iSourceSettings != null)
        {

			InitIronSource (iSourceSettings);
        }
        else
            Debug.LogError("IronSourceInitializer.Awake IronSourceSettings is null!");
	}

    private void InitIronSource(IronSourceSettings settings)
    {
        StartCoroutine(InitIronSourceWhenAvailable(settings));
    }

    private IEnumerator InitIronSourceWhenAvailable(IronSourceSettings settings)
    {
		// Polls once per frame, because both objects must exist before any agent or config call
		// below.
		while (IronSource.Agent == null || IronSourceConfig.Instance == null) {
			yield return 0;
			Debug.Log ("IronSourceInitializer.InitIronSourceWhenAvailable check app is alive.");

			if (!Application.isPlaying) {
				throw new System.ApplicationException ("IronSource initialization is failed!\nReason: application was closed."); 
			}
		}		

		Debug.Log("IronSourceInitializer.InitIronSourceWhenAvailable initialization is available.");

		// Client-side callbacks are switched on before init runs.
		IronSourceConfig.Instance.setClientSideCallbacks (true);

		var advertiserId = IronSource.Agent.getAdvertiserId();
		IronSource.Agent.validateIntegration();
		
		Debug.Log ("IronSourceInitializer.InitIronSourceWhenAvailable integration validation is done.");

		try
		{
			string actualAppKey = "";

		    // The Android key is used whatever the platform.
		    actualAppKey = settings.AndroidAppKey;
		
			Debug.Log ("IronSourceInitializer.InitIronSourceWhenAvailable actual app key: [" + actualAppKey + "]");


			// SDK init
			IronSource.Agent.init(actualAppKey);

			Debug.Log ("IronSourceInitializer.InitIronSourceWhenAvailable IronSource.Agent has initialized.");
		} catch (System.Exception e) {

			// On an init exception the error is logged and no banner is loaded or shown.
			Debug.LogError ("IronSourceInitializer.InitIronSourceWhenAvailable IronSource init failed: " + e);
			yield break;
		}

		// The banner is loaded only after init returned without throwing.
		IronSource.Agent.loadBanner (new IronSourceBannerSize(320,50), IronSourceBannerPosition.BOTTOM);

		IronSource.Agent.displayBanner ();
		
		Debug.Log ("IronSourceInitializer.InitIronSourceWhenAvailable done");

		yield return 0;
    }

	private void HideBanner()
	{
		// The event handler runs on every ad change, but the banner is hidden only when ads are
		// now disabled.
		if(EscapeEngine.GameManager.Instance.bIsAdsEnabled == true)
		{
			return;
		}
		
		Debug.Log("IronSourceInitializer.InitIronSourceWhenAvailable HideBanner");
		IronSource.Agent.hideBanner();
	}

}
