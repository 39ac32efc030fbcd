/*
 * Stops the particle system on one gameplay object or on each member of a named group, optionally
 * wiping the particles already on screen.
 */
using UnityEngine;
using System;

namespace EscapeEngine{
	[Serializable]
	public class HideParticle : GameplayAction
	{
		[SerializeField]
		public GameplayObject ActionObject;
		[SerializeField]
		public bool IsGroupAction;
		[SerializeField]
		public string GroupName;
		[SerializeField]
		public bool HideImmediatly;
		[SerializeField]
		public GroupManager LevelGroupManager;
		/// <summary>
		/// Returns false when a live target has no ParticleSystem; in group mode that happens at
		/// the first such member, and the members after it are left untouched.
		/// </summary>
		public override bool Invoke ()
		{
			ParticleSystem particle = null;
			
			if(!IsGroupAction) {
				if(ActionObject != null && !ActionObject.Equals(null)) {
					Debug.Log ("ACTION! Hide particle: " + ActionObject.ID.Name);
					particle = ActionObject.gameObject.GetComponent<ParticleSystem>();
					if(particle != null && !particle.Equals(null)) {

                        // Stop(true) also stops child systems; clearing playOnAwake and emission
                        // keeps the effect from restarting when the object is enabled again.
                        particle.Stop(true);
						particle.playOnAwake = false;
						particle.enableEmission = false;

						// Without Clear, particles already emitted finish their lifetime before
						// vanishing.
						if(HideImmediatly)
							particle.Clear();
					}
					else
						return false;
				}
			}
			else {
                // Null or destroyed members are passed over without ending the loop.
                Group ActionGroup = LevelGroupManager.GetGroup(GroupName);
				for(int i = 0; i < ActionGroup.Members.Count; i++) {
					GameplayObject member = ActionGroup.Members[i];
					if(member != null && !member.Equals(null)) {
						Debug.Log ("ACTION! Hide particle: " + member.ID.Name);
						particle = member.gameObject.GetComponent<ParticleSystem>();
						if(particle != null && !particle.Equals(null)) {

                            particle.Stop(true);
                            particle.playOnAwake = false;
							particle.enableEmission = false;
							
							if(HideImmediatly)
								particle.Clear();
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
