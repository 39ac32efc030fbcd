/*
 * Plays the configured clip on one gameplay object and copies the three animation notify settings
 * onto that object first.
 */
using UnityEngine;
using System;


namespace EscapeEngine{
	[Serializable]
	public class PlayAnimationAction : GameplayAction
	{
		[SerializeField]
		public GameplayObject ActionObject;
		[SerializeField]
		public AnimationClip AnimationClip;
		[SerializeField]
		public bool AnimationNotifyEveryFrame;
		[SerializeField]
		public bool AnimationNotifyOnBeginFrame;
		[SerializeField]
		public bool AnimationNotifyOnEndFrame = true;
		public override bool Invoke ()
		{
			// A missing or destroyed target is skipped and still counts as success.
			if(ActionObject == null || ActionObject.Equals(null))
				return true;
			
			Debug.Log (string.Format("ACTION! PlayAnimationAction: {0} : {1}", ActionObject.ID.Name, AnimationClip.name));
			
			// The object is marked as animated before its Animation component is fetched below.
			if(!ActionObject.HasAnimationComponent)
				ActionObject.HasAnimationComponent = true;
			
			Animation anim = ActionObject.GetComponent<Animation>();
			anim.clip = AnimationClip;
			// The clip is registered under its own name so that Play can find it by that name.
			anim.AddClip(AnimationClip, AnimationClip.name);
			
			// The notify flags are copied before Play starts the clip; end-frame notification
			// defaults to on.
			ActionObject.AnimationNotifyEveryFrame = AnimationNotifyEveryFrame;
			ActionObject.AnimationNotifyOnBeginFrame = AnimationNotifyOnBeginFrame;
			ActionObject.AnimationNotifyOnEndFrame = AnimationNotifyOnEndFrame;
			
			anim.Play(AnimationClip.name);
			return true;
		}
		
	}
}
