/*
 * Hides one configured gameplay object or, in group mode, every live member of the named group
 * from the level's group manager.
 */
using UnityEngine;
using System;

namespace EscapeEngine{
	[Serializable]
	public class HideAction : GameplayAction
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
		/// Always returns true, even when the single target is unset and nothing is hidden.
		/// </summary>
		public override bool Invoke ()
		{
			if(!IsGroupAction) {
				if(ActionObject != null && !ActionObject.Equals(null)) {
					Debug.Log ("ACTION! Hide: " + ActionObject.ID.Name);
					ActionObject.HideObject ();
				}
			}
			else {
				Group ActionGroup = LevelGroupManager.GetGroup(GroupName);
				for(int i = 0; i < ActionGroup.Members.Count; i++) {
					GameplayObject member = ActionGroup.Members[i];
					// Null or destroyed group members are skipped so one stale entry does not stop
					// the rest of the group.
					if(member == null || member.Equals(null))
						continue;
					Debug.Log ("ACTION! Hide: " + member.ID.Name);
					member.HideObject();
				}
			}
			return true;
		}
		
	}
}
