/*
 * Sets both the visible and the active flag on every live gameplay object of the configured
 * minigame.
 */
using UnityEngine;
using System;

namespace EscapeEngine{
	[Serializable]
	public class ShowAndActivateAllGameplayObjectsInMinigameAction : GameplayAction
	{
		[SerializeField]
		public Minigame.Minigame Minigame;
		public override bool Invoke ()
		{
			Debug.Log ("ACTION! ShowAndActivateAllGameplayObjectsInMinigameAction: " + Minigame.ID.Name);
			foreach(GameplayObject member in Minigame.GetGameplayObjects()) {
				if(member == null || member.Equals(null))
					continue;
				// The flags are set directly, not through ShowObject and ActivateObject.
				member.IsVisible = true;
				member.IsActive = true;
			}
			return true;
		}
		
	}
}
