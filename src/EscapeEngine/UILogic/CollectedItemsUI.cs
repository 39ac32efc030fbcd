/*
 * Shows or hides a list of collected-item icons to match GameManager's collected count. Start
 * subscribes showItems to the count-changed event and runs it once with the current count.
 * OnDestroy unsubscribes through the cached manager.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EscapeEngine.UILogic
{
	public class CollectedItemsUI : MonoBehaviour
	{
        [SerializeField]
		private List<CollectedItem> items = new List<CollectedItem>();

		private GameManager manager;

		void Start()
		{
			GameManager.Instance.onItemsCountChanged += showItems;
			showItems(GameManager.Instance.CollectedItemsCount);
			manager = GameManager.Instance;
		}
		
		private void showItems(int count)
		{
			int i = 0;
			for(; i < count && i < items.Count; i++) 
			{
				if (items [i] != null) 		
				{
					items [i].Hide(false);
				}

			}
			
			for (; i < items.Count; i++)
			{
				if (items [i] != null) 		
				{
					items [i].Hide(true);
				}
				
			}
		}
		
		public void AddItems(CollectedItem[] newItems)
		{
            items = new List<CollectedItem>();
			// The array is stored reversed, so with three items and count 1 only newItems[2] is
			// shown.
			for (int i = newItems.Length-1; i >= 0 ; i--) 
			{
				items.Add(newItems[i]);
			}

		}
		
		public IEnumerable<CollectedItem> GetItems()
		{
			return items;
		}
		
		void OnDestroy()
		{
			if (manager != null)
			{
				manager.onItemsCountChanged -= showItems;
			}
		}
	}
}
