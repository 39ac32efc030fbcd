/*
 * Clears both the visible and the active flag on every live gameplay object of the configured
 * minigame.
 */
using UnityEngine;
using System;

namespace EscapeEngine{
	[Serializable]
	public class HideAndDeactivateAllGameplayObjectsInMinigameAction : GameplayAction
	{
		[SerializeField]
		public Minigame.Minigame Minigame;
		public override bool Invoke ()
		{
			Debug.Log ("ACTION! HideAndDeactivateAllGameplayObjectsInMinigameAction: " + Minigame.ID.Name);
			foreach(GameplayObject member in Minigame.GetGameplayObjects()) {
				if(member == null || member.Equals(null))
					continue;
				// The flags are set directly rather than through HideObject and DeactivateObject.
				member.IsVisible = false;
				member.IsActive = false;
			}
			return true;
		}
		
	}
}
