/*
 * Clears the static UICamera.IsInverseTouchActive flag, undoing ActivateInverseCameraTouches;
 * Invoke always returns true.
 */
using System;

namespace EscapeEngine
{
	[Serializable]
	public class DeactivateInverseCameraTouches : GameplayAction
	{
		public override bool Invoke()
		{
			UnityEngine.Debug.Log ("ACTION! Deactivate inverse touches on camera");
			UICamera.IsInverseTouchActive = false;
			return true;
		}
	}
}
