/*
 * Clears IsSelected on the inventory's currently selected object, if there is one; with no
 * selection it does nothing and still returns true.
 */
using System;

namespace EscapeEngine
{
	[Serializable]
	public class DeselectObjectInInventory : GameplayAction
	{
		public override bool Invoke()
		{
			UnityEngine.Debug.Log ("ACTION! Deselect object in inventory");
			InventoryObject selected = Inventory.Instance.SelectedObject;
			if (selected != null && !selected.Equals(null))
			{
				selected.IsSelected = false;
			}
			return true;
		}
	}
}
