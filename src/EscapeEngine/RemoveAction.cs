/*
 * Removes one interactive object or, in group mode, each live member of the named group.
 */
using UnityEngine;
using System;

namespace EscapeEngine {
	[Serializable]
	public class RemoveAction : GameplayAction
	{
		[SerializeField]
		public InteractiveObject ActionObject;
		[SerializeField]
		public bool IsGroupAction;
		[SerializeField]
		public string GroupName;
		[SerializeField]
		public GroupManager LevelGroupManager;
		/// <summary>
		/// Always returns true, even when nothing was removed.
		/// </summary>
		public override bool Invoke ()
		{
			if(!IsGroupAction) {
				if(ActionObject != null && !ActionObject.Equals(null)) {
					Debug.Log ("ACTION! Remove: " + ActionObject.ID.Name);
					ActionObject.Remove();
				}
			}
			else {
				Group ActionGroup = LevelGroupManager.GetGroup(GroupName);
				for(int i = 0; i < ActionGroup.Members.Count; i++) {
					GameplayObject member = ActionGroup.Members[i];
					// Null or destroyed members are skipped so the rest of the group is still
					// removed.
					if(member == null || member.Equals(null))
						continue;
					Debug.Log ("ACTION! Remove: " + member.ID.Name);
					member.Remove();
				}
			}
			return true;
		}
		
	}
}
