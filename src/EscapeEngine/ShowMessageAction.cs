using UnityEngine;
using System;

namespace EscapeEngine{
	[Serializable]
	public class ShowMessageAction : GameplayAction
	{
		[SerializeField]
		public string MessageKey;
		public override bool Invoke ()
		{
			Debug.Log (string.Format ("Show message: key: {0}, txt: {1} ", MessageKey, Localization.Get (MessageKey)));
			// The text shown is the localized value for MessageKey, not the key itself.
			MentorController.ShowInstruction(Localization.Get (MessageKey));
			return true;
		}
	}
}
