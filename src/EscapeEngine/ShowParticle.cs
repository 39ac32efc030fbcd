/*
 * Starts the particle system on one gameplay object or on each member of a named group, turning
 * emission and play-on-awake back on.
 */
using UnityEngine;
using System;

namespace EscapeEngine{
	[Serializable]
	public class ShowParticle : GameplayAction
	{
		[SerializeField]
		public GameplayObject ActionObject;
		[SerializeField]
		public bool IsGroupAction;
		[SerializeField]
		public string GroupName;
		[SerializeField]
		public GroupManager LevelGroupManager;
		/// <summary>
		/// Returns false when a live target lacks a ParticleSystem; in group mode that happens at
		/// the first such member, and later members are not started.
		/// </summary>
		public override bool Invoke ()
		{
			ParticleSystem particle = null;
			
			if(!IsGroupAction) {
				if(ActionObject != null && !ActionObject.Equals(null)) {
					Debug.Log ("ACTION! Show particle: " + ActionObject.ID.Name);
					particle = ActionObject.gameObject.GetComponent<ParticleSystem>();
					if(particle != null && !particle.Equals(null)) {
						// Emission is enabled before Play, and play-on-awake is set so the effect
						// restarts when the object is enabled again.
						particle.enableEmission = true;
						particle.Play();
						particle.playOnAwake = true;
					}
					else
						return false;
				}
			}
			else {
                // Null or destroyed members are skipped and do not end the loop.
                Group ActionGroup = LevelGroupManager.GetGroup(GroupName);
				for(int i = 0; i < ActionGroup.Members.Count; i++) {
					GameplayObject member = ActionGroup.Members[i];
					if(member != null && !member.Equals(null)) {
						Debug.Log ("ACTION! Show particle: " + member.ID.Name);
						particle = member.gameObject.GetComponent<ParticleSystem>();
						if(particle != null && !particle.Equals(null)) {
							particle.enableEmission = true;
							particle.Play();
							particle.playOnAwake = true;
							}
						else
							return false;
						}
					}
				}
			
			return true;
		}
		
	}
}
