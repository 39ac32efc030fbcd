/*
 * Hides the game mentor through the static mentor controller and always succeeds.
 */
using UnityEngine;
using System;

namespace EscapeEngine{
	[Serializable]
	public class HideMentor : GameplayAction
	{
		public override bool Invoke ()
		{
			Debug.Log ("Hide mentor");
			MentorController.HideGameMentor();
			return true;
		}
	}
}
