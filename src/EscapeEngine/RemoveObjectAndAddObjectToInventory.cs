/*
 * Removes a scene object and adds an inventory object in its place, moving from the scene object
 * passed in the invocation data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace EscapeEngine {
	[Serializable]
	public class RemoveObjectAndAddObjectToInventory : GameplayAction
	{
		[SerializeField]
		public InteractiveObject RemoveObject;
		[SerializeField]
		public InventoryObject AddObject;
		[SerializeField]
		public bool selectWhenFinish;
		[SerializeField]
		public bool needAnimation = true;

		public override bool Invoke (object[] data)
		{
			// If either configured object is missing the action is skipped but still reports
			// success.
			if(RemoveObject == null || AddObject == null || RemoveObject.Equals(null) || AddObject.Equals(null)) {
				return true;
			}
			Debug.Log (string.Format("ACTION! Remove {0} and add {1} to inventory: ", RemoveObject.ID.Name, AddObject.ID.Name));
			// The inventory-full check applies only when RemoveObject has a GameplayObject
			// component; in that case the mentor is shown and nothing is removed.
			if(RemoveObject.GetComponent<GameplayObject>() != null && Inventory.Instance.IsInventoryFull()) {
				Inventory.Instance.ShowFullMentor();
				return false;
			}
			RemoveObject.Remove();
			AddObject.NeedAnimation = needAnimation;
			AddObject.selectWhenFinish = selectWhenFinish;

			// A MoveHelper is added when absent, before the object goes into the inventory.
			if(AddObject.GetComponent<MoveHelper>() == null){
				AddObject.gameObject.AddComponent<MoveHelper>();
			}

			// data[0] must hold a GameObject; it is passed to the inventory along with AddObject.
			GameObject objectOnScene = (GameObject)data[0];
			Inventory.Instance.AddObject(AddObject, objectOnScene);
			return true;
		}
	}
}
