/*
 * Shows and then activates one gameplay object or, in group mode, each live member of the named
 * group.
 */
using UnityEngine;
using System;

namespace EscapeEngine {
	[Serializable]
	public class ShowAndActivateAction : GameplayAction
	{
		[SerializeField]
		public GameplayObject ActionObject;
		[SerializeField]
		public bool IsGroupAction;
		[SerializeField]
		public string GroupName;
		[SerializeField]
		public GroupManager LevelGroupManager;
		/// <summary>
		/// Always returns true, even when the single target is unset.
		/// </summary>
		public override bool Invoke ()
		{
			if(!IsGroupAction) {
				if(ActionObject != null && !ActionObject.Equals(null)) {
					Debug.Log ("ACTION! Show & Activate: " + ActionObject.ID.Name);
					// Showing comes before activating, the same order as in the group loop.
					ActionObject.ShowObject ();
					ActionObject.ActivateObject ();
				}
			}
			else {
                Group ActionGroup = LevelGroupManager.GetGroup(GroupName);
				for(int i = 0; i < ActionGroup.Members.Count; i++) {
					GameplayObject member = ActionGroup.Members[i];
					// Stale entries are skipped so the remaining members are still shown and
					// activated.
					if(member == null || member.Equals(null))
						continue;
					Debug.Log ("ACTION! Show & Activate: " + member.ID.Name);
					member.ShowObject();
					member.ActivateObject();
				}
			}
			return true;
		}
		
	}
}
