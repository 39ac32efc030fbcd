/*
 * Follows the same flow as LoadCustomPromo: loads promotion info on start, shows its image with
 * matching aspect ratio in an NGUI texture, and opens its link on OpenUrl.
 */
using CustomPromotion;
using UnityEngine;
public class LoadMainPromo : MonoBehaviour
{
	[SerializeField]
	private UITexture texture;
	private FeatureInfo _info;
	private void Start()
	{
		Debug.Log("LoadMainPromo.Start  ");
		this.SetupDefaultInfo();
	}
	private void SetupDefaultInfo()
	{
		Debug.Log("LoadMainPromo.SetupDefaultInfo");
		// Runs as a coroutine on this component; FearureLoaded receives the loaded info.
		StartCoroutine(PromotionManager.LoadDefaultInfoForServer(FearureLoaded, 10f));
	}
	private void FearureLoaded(FeatureInfo info)
	{
		Debug.Log("LoadCustomPromo.FearureLoaded");
		this._info = info;
		Debug.Log("LoadCustomPromo.FearureLoaded set image texture.");
		this.texture.mainTexture = info.Image;
		Vector2 imageSize = new Vector2(info.Image.width, info.Image.height);
		// Aspect is width over height, e.g. 300x600 gives 0.5.
		float aspect = imageSize.x / imageSize.y;
		Debug.Log("LoadCustomPromo.FearureLoaded image aspect is " + aspect.ToString());
		this.texture.aspectRatio = aspect;
		// The +1 on the side the ratio drives makes SetDimensions see a change, so the widget
		// applies the new ratio.
		if (this.texture.keepAspectRatio == UIWidget.AspectRatioSource.BasedOnWidth)
		{
			this.texture.SetDimensions(this.texture.width, this.texture.height + 1);
		}
		else if (this.texture.keepAspectRatio == UIWidget.AspectRatioSource.BasedOnHeight)
		{
			this.texture.SetDimensions(this.texture.width + 1, this.texture.height);
		}
		Debug.Log("LoadCustomPromo.FearureLoaded done.");
	}
	public void OpenUrl()
	{
		// Before loading finishes, or with an empty link, this only logs an error.
		if (this._info == null || string.IsNullOrEmpty(this._info.Link))
		{
			Debug.LogError("LoadCustomPromo.OpenUrl error: url is missing!");
			return;
		}
		Debug.Log("try open URL = " + this._info.Link);
		Application.OpenURL(this._info.Link);
	}
}
