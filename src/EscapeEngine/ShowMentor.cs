/*
 * Shows the right-hand mentor through the static mentor controller and always succeeds.
 */
using UnityEngine;
using System;

namespace EscapeEngine{
	[Serializable]
	public class ShowMentor : GameplayAction
	{
		[SerializeField]
		public string MessageText;
		public override bool Invoke ()
		{
			Debug.Log ("Show mentor");
			MentorController.ShowRightMentor();
			return true;
		}
	}
}
