/*
 * Collects a scene object as a counted item. Invoke records the object's ID in ItemSettings,
 * raises the saved CollectedItems count, flies a sign from the object's position toward the
 * inventory and removes the object. On later enables, OnEnable removes the object again if its ID
 * is already recorded or all items are collected, and it hooks RemoveObject to
 * GameManager.onItemsCollected. GameManager's own count is updated only when the sign animation
 * finishes.
 */
using UnityEngine;

namespace EscapeEngine
{
    // ! Removes target as an object and adds games item

    [System.Serializable]
    public class AddItemAndRemoveObject : GameplayAction
    {
        [SerializeField]
        public GameplayObject ActionObject;

        /// <summary>
        /// Set only in play mode by OnEnable; OnDestroy uses it to unsubscribe, so null means there
        /// is nothing to unhook.
        /// </summary>
        private GameManager manager;
        private GameObject moveObject = null;// obj for moving animation
        private ItemSettings settings;

        public override bool Invoke()
        {
            if (ActionObject == null || ActionObject.Equals(null))
            {
                return true;
            }

            settings = (ItemSettings)SettingsSystem.UserSettings.Get(typeof(ItemSettings));
            // An ID already in ItemSettings means the item was collected before, so a repeat
            // Invoke changes nothing and still returns true.
            if (!settings.Contains(ActionObject.ID.ID))
            {
                // add item to user settings
                settings.AddID(ActionObject.ID.ID);
                SettingsSystem.UserSettings.Set(settings);
                
                UserData data = (UserData)SettingsSystem.UserSettings.Get(typeof(UserData));
                // The count is clamped to [0, MaxItemsCount]; with MaxItemsCount 5 and
                // CollectedItems already 5, the saved value stays 5.
                data.CollectedItems =  Mathf.Clamp(data.CollectedItems + 1, 0,
                						GameManager.Instance.MaxItemsCount);
                SettingsSystem.UserSettings.Set(data);
                
                // Animation moving obj where it was to Inventory
                StartMoveAnimation(ActionObject.transform.position);

                RemoveObject(); // Remove target
            }

            return true;
        }

        void OnEnable()
        {
	        // In the editor outside play mode nothing is removed or subscribed.
	        if (!Application.isPlaying)
	        {
		        return;
	        }

	        // An action with no target, which Invoke tolerates, removes nothing.
	        if (ActionObject != null && !ActionObject.Equals(null))
	        {
				ItemSettings itemSettings = (ItemSettings)SettingsSystem.UserSettings.Get(typeof(ItemSettings));
				// The object is also removed once the saved CollectedItems has reached ItemsCount,
				// e.g. ItemsCount 3 with 3 collected, even if this ID is not recorded.
				if (itemSettings.Contains(ActionObject.ID.ID) ||
					itemSettings.ItemsCount <= ((UserData)SettingsSystem.UserSettings.Get(typeof(UserData))).CollectedItems)
	        	{
					RemoveObject();
	        	}
	        }

	        manager = GameManager.Instance;
	        // After this, raising onItemsCollected removes this action's target.
	        manager.onItemsCollected += RemoveObject;
        }

        void OnDestroy()
        {
	        if (manager != null)
	        {
		        manager.onItemsCollected -= RemoveObject;
	        }
        }

        private void RemoveObject()
        {
            if (ActionObject != null && !ActionObject.Equals(null))
            {
                ActionObject.Remove();
            }
        }


		private void StartMoveAnimation(Vector3 startPos)
		{
			Debug.Log("AddItemAndRemoveObject.StartMoveAnimation start");
			// The flying sign is created from the prefab at GameConstants.ItemSignPrefabPath and
			// destroyed in FinishAction.
			moveObject = Instantiate(Resources.Load(GameConstants.ItemSignPrefabPath, typeof(GameObject))) as GameObject;
			Debug.Log("AddItemAndRemoveObject.StartMoveAnimation moveObject created");

			// The inventory target is looked up three ways in turn: by the Inventory tag, then any
			// Inventory component, then a GameObject named Inventory.
			GameObject target = GameObject.FindGameObjectWithTag("Inventory");

			if(target == null)
			{
				Inventory[] inv = GameObject.FindObjectsOfType<Inventory>();
				for(int i = 0; i < inv.Length; i++)
				{
					if(inv[0] != null && inv[0].gameObject != null)
					{
						target = inv[0].gameObject;
						break;
					}
				}
			}

			if(target == null)
			{
				target = GameObject.Find("Inventory");
			}

			Debug.Log("AddItemAndRemoveObject.StartMoveAnimation target finded");
			Debug.Log("AddItemAndRemoveObject.StartMoveAnimation moveObject in" + (moveObject == null ?"" : " not") + " null\ntarget in"
					+ (target == null ?"" : " not") +" null");

			Debug.Log("AddItemAndRemoveObject.StartMoveAnimation moveObject is " + moveObject.name +"\ntarget is " + target.name);
			Debug.Log("AddItemAndRemoveObject.StartMoveAnimation moveObject.transform in" + (moveObject.transform == null ?"" : " not") + " null\ntarget.transform in" 
					+ (target.transform == null ?"" : " not") +" null");
			
			// The sign goes under the inventory's parent with unit scale, then is moved to the
			// collected object's world position.
			moveObject.transform.parent = target.transform.parent;
			Debug.Log("AddItemAndRemoveObject.StartMoveAnimation point 0");
			moveObject.transform.localScale = Vector3.one;
			Debug.Log("AddItemAndRemoveObject.StartMoveAnimation point 1");
			
			moveObject.transform.position = startPos;
			Debug.Log("AddItemAndRemoveObject.StartMoveAnimation point 2");

			MoveHelper helper = moveObject.gameObject.GetComponent<MoveHelper>();
			if(helper == null || helper.Equals(null))
			{
				helper = moveObject.gameObject.AddComponent<MoveHelper>();
			}
			Camera cam = GameObject.Find("UI Root").GetComponentInChildren<Camera>();
			// The end point is 50 pixels in from the left and 50 pixels down from the top of the
			// first camera under UI Root; with pixelHeight 768 that is screen point (50, 718).
			Vector3 endPos = cam.ScreenToWorldPoint(new Vector3(50f, cam.pixelHeight - 50f, 0f));
			
			Debug.Log("AddItemAndRemoveObject.StartMoveAnimation point 3");
			float time = ((AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings))).GetSpecialSignAnimationTime();
			Debug.Log("AddItemAndRemoveObject.StartMoveAnimation point 4");

			// FinishAction is handed to MoveHelper as the callback that updates the count and
			// destroys the sign.
			helper.StartMoveAnimation(moveObject.gameObject.transform.position, endPos, time, () => FinishAction() );
			Debug.Log("AddItemAndRemoveObject.StartMoveAnimation done");
		}

		private void FinishAction()
		{
			// GameManager's count lags the saved CollectedItems until this runs.
			GameManager.Instance.CollectedItemsCount = ((UserData)SettingsSystem.UserSettings.Get(typeof(UserData))).CollectedItems;

			if(moveObject != null && !moveObject.Equals(null))
			{
				Object.Destroy(moveObject);
			}
		}
    }
}
