/*
 * Moves an InventoryObject target into the inventory. Before Inventory.AddObject runs, it copies
 * the animation flags onto the object and makes sure the object carries a MoveHelper.
 */
using UnityEngine;

namespace EscapeEngine
{
    // ! Adds target to inventory

    [System.Serializable]
    public class AddObjectToInventory : GameplayAction
    {
        [SerializeField]
        public InventoryObject ActionObject;
		[SerializeField]
		public bool needAnimation = true;
		[SerializeField]
		public bool selectWhenFinish;

		public override bool Invoke (object[] data)
        {
            if (ActionObject == null || ActionObject.Equals(null))
            {
                return true;
            }
            Debug.Log("ACTION! Add object to inventory: " + ActionObject.ID.Name);

            // A full inventory shows the mentor and returns false, the only failing result;
            // nothing on the object is changed.
            if (Inventory.Instance.IsInventoryFull())
            {
                Inventory.Instance.ShowFullMentor();
                return false;
            }

            ActionObject.NeedAnimation = needAnimation;
			ActionObject.selectWhenFinish = selectWhenFinish;
			if(ActionObject.GetComponent<MoveHelper>() == null)
			{
				ActionObject.gameObject.AddComponent<MoveHelper>();
			}

            // data must hold a GameObject at index 0, the start point of the animation; a null or
            // empty array, or another type there, throws.
            GameObject startAnimationObj = (GameObject)data[0];
            Inventory.Instance.AddObject(ActionObject, startAnimationObj);

            return true;
        }
    }
}
