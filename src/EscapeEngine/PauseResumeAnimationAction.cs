/*
 * Toggles every animation state on the configured object, so a first call pauses running clips and
 * a second call restores the enabled flags it started with.
 */
using UnityEngine;
using System;

namespace EscapeEngine{
	[Serializable]
	public class PauseResumeAnimationAction : GameplayAction
	{
		[SerializeField]
		public GameplayObject ActionObject;
		public override bool Invoke ()
		{
			// Objects that are missing or not marked as animated are ignored, and the action still
			// returns true.
			if(ActionObject == null || ActionObject.Equals(null) || !ActionObject.HasAnimationComponent)
				return true;
			Animation anim = ActionObject.GetComponent<Animation>();
			Debug.Log (string.Format("ACTION! PauseResumeAnimationAction: {0} : {1}", ActionObject.ID.Name, anim.clip != null ? anim.clip.name : null));
			foreach (AnimationState state in anim) {
				state.enabled = !state.enabled;
			}
			return true;
		}
		
	}
}
