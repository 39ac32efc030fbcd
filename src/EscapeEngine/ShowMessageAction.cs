/*
 * Passes the configured message key to the mentor controller as an instruction.
 */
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
			// The localized text here only goes to the log.
			Debug.Log (string.Format ("Show message: key: {0}, txt: {1} ", MessageKey, Localization.Get (MessageKey)));
			// The key is passed on; ShowInstructionText localizes it.
			MentorController.ShowInstruction(MessageKey);
			return true;
		}
	}
}
