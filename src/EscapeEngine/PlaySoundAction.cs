/*
 * Plays the named sound through the game manager's audio manager and always succeeds.
 */
using UnityEngine;
using System;

namespace EscapeEngine{
	[Serializable]
	public class PlaySoundAction : GameplayAction
	{
		[SerializeField]
		public string audioName;
		public override bool Invoke ()
		{
			Debug.Log ("ACTION! PlaySoundAction: " + audioName);
			GameManager.Instance.AudioManager.PlaySound(audioName);
			return true;
		}
		
	}
}
