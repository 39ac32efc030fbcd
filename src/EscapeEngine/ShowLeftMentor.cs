/*
 * Shows the left mentor through the static mentor controller and always returns true.
 */
using UnityEngine;
using System;

namespace EscapeEngine{
	[Serializable]
	public class ShowLeftMentor : GameplayAction
	{
		[SerializeField]
		public string MessageText;
		public override bool Invoke ()
		{
			Debug.Log ("Show left mentor");
			MentorController.ShowLeftMentor();
			return true;
		}
	}
}
