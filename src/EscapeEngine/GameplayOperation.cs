/*
 * Pairs a gameplay event with the action to run, plus a run-once flag and references to an
 * inventory object and a gameplay object. All fields are set in the Unity inspector and exposed
 * only through read-only properties.
 */
using UnityEngine;

namespace EscapeEngine
{
	[System.Serializable]
	public class GameplayOperation
	{
		#region Raw Data
		[SerializeField]
		private bool onlyOnce;

		[SerializeField]
		private GameplayEvent gameEvent;

		[SerializeField]
		private GameplayAction gameAction;

		[SerializeField]
		private InventoryObject holdingInventoryObject;

		[SerializeField]
		private GameplayObject holdingGameplayObject;

		#endregion


		#region Public Properties
		public GameplayEvent GameEvent { get { return gameEvent; } }
		public GameplayAction GameAction { get { return gameAction; } }

		public bool IsOnlyOnce { get { return onlyOnce; } }

		public InventoryObject HoldingInventoryObject { get { return holdingInventoryObject; } }
		public GameplayObject HoldingGameplayObject { get { return holdingGameplayObject; } }

		#endregion
	}
}
