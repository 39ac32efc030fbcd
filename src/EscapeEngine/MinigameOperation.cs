/*
 * Pairs a minigame event with the action to run and a run-once flag. The event is LeaveMinigame
 * until it is changed in the inspector.
 */
using UnityEngine;

namespace EscapeEngine
{
	[System.Serializable]
	public class MinigameOperation
	{
		#region Raw Data
		[SerializeField]
		private bool onlyOnce;

		[SerializeField]
		private MinigameEvent minigameEvent = MinigameEvent.LeaveMinigame;

		[SerializeField]
		private GameplayAction minigameAction;

		#endregion


		#region Public Properties
		public MinigameEvent MinigameEvent { get { return minigameEvent; } }
		public GameplayAction MinigameAction { get { return minigameAction; } }

		public bool IsOnlyOnce { get { return onlyOnce; } }

		#endregion
	}
}
