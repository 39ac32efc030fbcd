/*
 * Hides and then deactivates one gameplay object or, in group mode, each live member of the named
 * group looked up through the level's group manager.
 */
using UnityEngine;
using System;

namespace EscapeEngine{
	[Serializable]
	public class HideAndDeactivateAction : GameplayAction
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
		/// Always reports success, including when the single target is missing.
		/// </summary>
		public override bool Invoke ()
		{
			if(!IsGroupAction) {
				if(ActionObject != null && !ActionObject.Equals(null)) {
					Debug.Log ("ACTION! Hide & Deactivate: " + ActionObject.ID.Name);
					// The object is hidden before it is deactivated, the same order as in the
					// group loop below.
					ActionObject.HideObject ();
					ActionObject.DeactivateObject ();
				}
			}
			else {
                Group ActionGroup = LevelGroupManager.GetGroup(GroupName);
				for(int i = 0; i < ActionGroup.Members.Count; i++) {
                    // These two lines log the group and its size on every pass of the loop, not
                    // once.
                    Debug.Log("ActionGroup = " + ActionGroup);
                    Debug.Log("ActionGroup.count = " + ActionGroup.Members.Count);
					GameplayObject member = ActionGroup.Members[i];
					if(member == null || member.Equals(null))
						continue;
					Debug.Log ("ACTION! Hide & Deactivate: " + member.ID.Name);
					member.HideObject();
					member.DeactivateObject();
				}
			}
			return true;
		}
		
	}
}
