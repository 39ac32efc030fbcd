/*
 * On enable, opens the first N item slots and closes the rest, where N is the game's collected
 * item count.
 */
using EscapeEngine;
using UnityEngine;

public class ItemsOpeningUIController : MonoBehaviour
{
	[SerializeField]
	private ItemController[] itemsMas;

	private void OnEnable()
	{
		ShowAndHideItems();
	}

	public void ShowAndHideItems()
	{
		if (itemsMas == null || itemsMas.Equals(null))
		{
			Debug.Log("Items massive is null");
			return;
		}
		int collectedItemsCount = GameManager.Instance.CollectedItemsCount;
		// If more items are collected than there are slots, every slot is left unchanged. With 3
		// collected and 5 slots, slots 0 to 2 open and slots 3 and 4 close.
		if (itemsMas.Length < collectedItemsCount)
		{
			Debug.Log("Items massive count != CollectedItemsCount");
			return;
		}
		Debug.Log("Items count = " + collectedItemsCount);
		for (int i = 0; i < collectedItemsCount; i++)
		{
			itemsMas[i].OpenItem();
		}
		for (int j = collectedItemsCount; j < itemsMas.Length; j++)
		{
			itemsMas[j].CloseItem();
		}
	}
}
