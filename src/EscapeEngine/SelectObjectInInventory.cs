/*
 * Marks the configured inventory object as selected when it is set and not destroyed, always
 * returning true.
 */
using UnityEngine;
using System;

namespace EscapeEngine {
	[Serializable]
	public class SelectObjectInInventory : GameplayAction
	{
		[SerializeField]
		public InventoryObject ActionObject;
		public override bool Invoke ()
		{
			if(ActionObject != null && !ActionObject.Equals(null)) {
				Debug.Log ("ACTION! Select object in inventory: " + ActionObject.ID.Name);
				ActionObject.IsSelected = true;
			}
			return true;
		}
		
	}
}
