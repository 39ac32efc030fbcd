/*
 * Toggles the enabled flag of every animation state on each live, animated gameplay object in the
 * configured minigame.
 */
using UnityEngine;
using System;

namespace EscapeEngine{
	[Serializable]
	public class PauseResumeAnimationInMinigameAction : GameplayAction
	{
		[SerializeField]
		public Minigame.Minigame Minigame;
		public override bool Invoke ()
		{
			Debug.Log ("ACTION! PauseResumeAnimationInMinigameAction: " + Minigame.ID.Name);
			foreach(GameplayObject member in Minigame.GetGameplayObjects()) {
				if(member != null && !member.Equals(null) && member.HasAnimationComponent){
					Animation anim = member.GetComponent<Animation>();
					// Flipping the flag means calling the action twice restores each state to how
					// it was.
					foreach (AnimationState state in anim) {
						state.enabled = !state.enabled;
					}}
			}
			return true;
		}
		
	}
}
