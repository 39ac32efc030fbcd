/*
 * Pairs a location event with the action to run and a run-once flag, all set in the Unity
 * inspector and exposed through read-only properties.
 */
using UnityEngine;

namespace EscapeEngine
{
	[System.Serializable]
	public class LocationOperation
	{
		#region Raw Data
		[SerializeField]
		private bool onlyOnce;

		[SerializeField]
		private LocationEvent locationEvent;

		[SerializeField]
		private GameplayAction locationAction;

		#endregion

		#region Public Properties
		public LocationEvent LocationEvent { get { return locationEvent; } }
		public GameplayAction LocationAction { get { return locationAction; } }

		public bool IsOnlyOnce { get { return onlyOnce; } }

		#endregion
	}
}
