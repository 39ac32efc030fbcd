/*
 * Anchors this sprite's top and bottom edges to the given ad banner's transform and applies the
 * anchors at once.
 */
using UnityEngine;

public class MentorImageController : MonoBehaviour
{
	public void AttachImageToAdBanner(GameObject adsBanner)
	{
		UISprite sprite = gameObject.GetComponent<UISprite>();
		sprite.bottomAnchor.target = adsBanner.transform;
		sprite.topAnchor.target = adsBanner.transform;
		sprite.UpdateAnchors();
	}
}
