/*
 * Removes the configured object from the inventory when it is set and not destroyed, always
 * returning true.
 */
using UnityEngine;
using System;

namespace EscapeEngine {
	[Serializable]
	public class RemoveObjectFromInventory : GameplayAction
	{
		[SerializeField]
		public InventoryObject ActionObject;
		public override bool Invoke ()
		{
			if(ActionObject != null && !ActionObject.Equals(null)) {
				Debug.Log ("ACTION! Remove object form inventory: " + ActionObject.ID.Name);
				Inventory.Instance.RemoveObject(ActionObject);
			}
			return true;
		}
		
	}
}
