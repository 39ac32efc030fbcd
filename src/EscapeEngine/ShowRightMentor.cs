/*
 * Shows the right mentor through the static mentor controller and always returns true.
 */
using UnityEngine;
using System;

namespace EscapeEngine{
	[Serializable]
	public class ShowRightMentor : GameplayAction
	{
		[SerializeField]
		public string MessageText;
		public override bool Invoke ()
		{
			Debug.Log ("Show right mentor");
			MentorController.ShowRightMentor();
			return true;
		}
	}
}
