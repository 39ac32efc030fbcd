/*
 * Static front end for one hidden helper object that checks network access. Activate builds the
 * helper on first use, stores a delay and enables it; the helper's callbacks route back here,
 * disable it and raise InternetReachabilityChange with true or false.
 */
using System;
using UnityEngine;
public static class InternetReachability
{
	public static event Action<bool> InternetReachabilityChange;
	private static void Init()
	{
		// Only the first call builds the helper.
		if (InternetReachability._helper != null)
		{
			return;
		}
		GameObject helperObject = new GameObject("InternetReachabilityHelper");
		InternetReachability._helper = helperObject.AddComponent<InternetReachabilityHelper>();
		// Stays off until Activate has stored its delay.
		InternetReachability._helper.enabled = false;
		InternetReachability._helper.InternetAvailable = InternetReachability.InternetAvailable;
		InternetReachability._helper.InternetIsNotAvailable = InternetReachability.InternetIsNotAvailable;
		// Keeps the helper alive across scene loads, so a check survives a scene change.
		UnityEngine.Object.DontDestroyOnLoad(helperObject);
	}
	public static void Activate(float delay = 0f)
	{
		InternetReachability.Init();
		// While a check is running, later calls are ignored, delay included.
		if (!InternetReachability._helper.enabled)
		{
			InternetReachability._helper.delay = delay;
			InternetReachability._helper.enabled = true;
		}
	}
	private static void InternetAvailable()
	{
		InternetReachability.OnInternetReachabilityChange(true);
	}
	private static void InternetIsNotAvailable()
	{
		InternetReachability.OnInternetReachabilityChange(false);
	}
	private static void OnInternetReachabilityChange(bool available)
	{
		// Disabling ends the check, and the helper's OnDisable disposes its pings.
		InternetReachability._helper.enabled = false;
		InternetReachability.InternetReachabilityChange?.Invoke(available);
	}
	public const float WAIT_TIME = 30f;
	private static InternetReachabilityHelper _helper;
}
