using UnityEngine;

public class MentorImageController : MonoBehaviour
{
	/// <summary>
	/// Both vertical edges follow the banner, and UpdateAnchors applies this at once.
	/// </summary>
	public void AttachImageToAdBanner(GameObject adsBanner)
	{
		UISprite component = base.gameObject.GetComponent<UISprite>();
		component.bottomAnchor.target = adsBanner.transform;
		component.topAnchor.target = adsBanner.transform;
		component.UpdateAnchors();
	}
}
