/*
 * Makes every live gameplay object of the configured minigame visible by setting IsVisible.
 */
using UnityEngine;
using System;

namespace EscapeEngine{
	[Serializable]
	public class ShowAllGameplayObjectsInMinigameAction : GameplayAction
	{
		[SerializeField]
		public Minigame.Minigame Minigame;
		public override bool Invoke ()
		{
			Debug.Log ("ACTION! ShowAllGameplayObjectsInMinigameAction: " + Minigame.ID.Name);
			// Null or destroyed entries are skipped, and the action always succeeds.
			foreach(GameplayObject member in Minigame.GetGameplayObjects()) {
				if(member == null || member.Equals(null))
					continue;
				member.IsVisible = true;
			}
			return true;
		}
		
	}
}
