/*
 * Action that asks LocationManager to push its target location, passing whether to add it to the
 * location stack and whether to drop the current one, then reports success.
 */
using UnityEngine;

namespace EscapeEngine
{
	[System.Serializable]
	public class SwitchLocationAction : GameplayAction
	{
		#region Raw Data
		[SerializeField]
		public GameLocation LocationToSwitch;

		/// <summary>
		/// Adding the target to the stack is on by default, while removing the current location is
		/// off unless set in the inspector.
		/// </summary>
		[SerializeField]
		public bool AddToLocationsStack = true, RemoveCurrentLocationFromLocationsStack;

		#endregion

		#region Public Methods
		public override bool Invoke()
		{
			Debug.Log("ACTION! Switch location: " + LocationToSwitch.ID.Name);
			LocationManager.Instance.PushLocation(LocationToSwitch, AddToLocationsStack, 
			                                       RemoveCurrentLocationFromLocationsStack);
			
			return true;
		}

		#endregion
	}
}
