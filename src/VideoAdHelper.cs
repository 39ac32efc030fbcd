/// <summary>
/// InitVideoAd only logs the stored app id and zone string; GetZoneID returns that zone string.
/// </summary>
public class VideoAdHelper
{
	private string appVersion;
	private string appId;
	private string zoneString;

	public void InitVideoAd()
	{
		UnityEngine.Debug.Log("Ad colony config INIT, app id = " + appId + ", and zone string = " + zoneString);
	}

	public string GetZoneID()
	{
		return zoneString;
	}
}
