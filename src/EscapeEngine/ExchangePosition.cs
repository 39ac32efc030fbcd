/*
 * Swaps the scene positions of two gameplay objects, taken from the inspector fields or else from
 * the invocation data, and reports whether the swap happened.
 */
using UnityEngine;
using System;

namespace EscapeEngine{
	[Serializable]
	public class ExchangePosition : GameplayAction
	{
		[SerializeField]
		public GameplayObject ActionObject1;
		[SerializeField]
		public GameplayObject ActionObject2;
		public override bool Invoke (object[] data)
		{
			
			// Both casts run before the inspector overrides are applied, so data must hold at
			// least two entries even when both fields are set.
			GameplayObject objectOnScene1 = (GameplayObject)data[0];
			GameplayObject objectOnScene2 = (GameplayObject)data[1];
			if (ActionObject1 != null)
				objectOnScene1 = ActionObject1;
			if(ActionObject2 != null)
				objectOnScene2 = ActionObject2;
			// Equals(null) also catches Unity objects that were destroyed but are still
			// referenced; either object missing makes the action report failure.
			if (objectOnScene1 == null || objectOnScene2 == null || objectOnScene1.Equals(null) || objectOnScene2.Equals(null)) {
				return false;
			}
			Debug.Log (string.Format("ACTION! ExchangePosition: {0} <-> {1}", objectOnScene1.gameObject.name, objectOnScene2.gameObject.name));
			objectOnScene1.ExchangePosition (objectOnScene2);
			return true;
		}

	}
}
