/*
 * Shows one collectable slot as open or closed by toggling its sign sprite, and both states set
 * the same token sprite name.
 */
using UnityEngine;

public class ItemController : MonoBehaviour
{
	[SerializeField]
	private UISprite ownItemSprite;

	[SerializeField]
	private UISprite signItemSprite;

	public void OpenItem()
	{
		ownItemSprite.spriteName = "art_token";
		signItemSprite.enabled = true;
	}

	public void CloseItem()
	{
		ownItemSprite.spriteName = "art_token";
		signItemSprite.enabled = false;
	}

	public UISprite GetSignItemSprite()
	{
		return signItemSprite;
	}
}
