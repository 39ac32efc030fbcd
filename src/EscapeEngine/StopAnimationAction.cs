/*
 * Action that stops the Animation component on one assigned gameplay object. It always reports
 * success, and does nothing when the object is missing or has no animation.
 */
using UnityEngine;

namespace EscapeEngine
{
	[System.Serializable]
	public class StopAnimationAction : GameplayAction
	{
		[SerializeField]
		public GameplayObject ActionObject;

		#region Public Methods
		public override bool Invoke()
		{
			// Equals(null) also catches a destroyed Unity object that is not a true C# null.
			if (ActionObject == null || ActionObject.Equals(null) || !ActionObject.HasAnimationComponent)
			{
				return true;		
			}

            Animation animationComponent = ActionObject.GetComponent<Animation>();
            Debug.Log(string.Format("ACTION! StopAnimationAction: {0} : {1}", ActionObject.ID.Name, animationComponent.clip.name));
			animationComponent.Stop();

			return true;
		}

		#endregion
	}
}
