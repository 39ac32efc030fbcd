/*
 * Creates a particle effect from a resource prefab next to an interactive object, plays it and
 * sets up its ParticleController.
 */
using UnityEngine;
using System;


namespace EscapeEngine
{
	[Serializable]
	public class StartParticleAction : GameplayAction
	{
		[SerializeField]
		public string particleName;
		[SerializeField]
		public InteractiveObject actionObject;
		[SerializeField]
		public bool moveWithActionObject = true;
		[SerializeField]
		public bool removeWhenDisable = true;
		
		public override bool Invoke ()
		{
			Debug.Log ("ACTION! StartParticleAction = " + particleName);
			// Without a live action object nothing is created and the action reports failure.
			if(actionObject != null && !actionObject.Equals(null)){
				// The prefab is loaded from Resources under Particles/ followed by particleName
				// and then instantiated.
				ParticleSystem particle =  MonoBehaviour.Instantiate(Resources.Load<GameObject>("Particles/" + particleName)).GetComponent<ParticleSystem>();
				// When attached, the effect follows the object one unit along negative z;
				// otherwise it becomes a sibling placed at the object's local position shifted the
				// same way.
				if(moveWithActionObject){
					particle.transform.parent = actionObject.transform;
					particle.transform.localPosition = Vector3.back * 1f;
				}
				else{
					particle.transform.parent = actionObject.transform.parent;
					particle.transform.localPosition = actionObject.transform.localPosition + Vector3.back * 1.0f;	
				}
				// The local scale is reset to one after reparenting.
				particle.transform.localScale = Vector3.one;
				// A ParticleController is added when the prefab lacks one, so removeWhenDisable
				// always has a component to go on.
				ParticleController particleController = particle.GetComponent<ParticleController>();
				if(particleController == null)
					particleController = particle.gameObject.AddComponent<ParticleController>();
				particleController.removeWhenDisable = removeWhenDisable;

				if(moveWithActionObject){
					particleController.removeWhenDisable = removeWhenDisable;
			}

				particle.Play();
				
				return true;}
			else
				return false;
		}
		
	}
}
