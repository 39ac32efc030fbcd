/*
 * Sets the static UICamera.IsInverseTouchActive flag to true; it stays on until something sets it
 * back to false.
 */
using System;

namespace EscapeEngine
{
	[Serializable]
	public class ActivateInverseCameraTouches : GameplayAction
	{
		public override bool Invoke()
		{
			UnityEngine.Debug.Log ("ACTION! Activate inverse touches on camera");
			UICamera.IsInverseTouchActive = true;
			return true;
		}
	}
}
