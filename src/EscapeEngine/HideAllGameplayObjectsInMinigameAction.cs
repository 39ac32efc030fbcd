/*
 * Makes every gameplay object of the configured minigame invisible by clearing its IsVisible flag.
 */
using UnityEngine;
using System;

namespace EscapeEngine{
	[Serializable]
	public class HideAllGameplayObjectsInMinigameAction : GameplayAction
	{
		[SerializeField]
		public Minigame.Minigame Minigame;
		public override bool Invoke ()
		{
			Debug.Log ("ACTION! HideAllGameplayObjectsInMinigameAction: " + Minigame.ID.Name);
			// Entries that are null or destroyed are skipped; the action always returns true.
			foreach(GameplayObject member in Minigame.GetGameplayObjects()) {
				if(member == null || member.Equals(null))
					continue;
				member.IsVisible = false;
			}
			return true;
		}
		
	}
}
