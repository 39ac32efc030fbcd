/*
 * On each enable, sets the label to a localized caption, collected or buy-to-unlock, depending on
 * whether the game reports the item collected.
 */
using EscapeEngine;
using UnityEngine;

public class ItemsMenuCaptionController : MonoBehaviour
{
	private void OnEnable()
	{
		if (GameManager.Instance.IsItemCollected)
		{
			gameObject.GetComponent<UILabel>().text = Localization.Get("items_collected");
		}
		else
		{
			gameObject.GetComponent<UILabel>().text = Localization.Get("buy_to_unlock");
		}
	}
}
