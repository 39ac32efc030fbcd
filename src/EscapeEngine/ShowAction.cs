/*
 * Shows one configured gameplay object or, in group mode, every live member of the named group.
 */
using UnityEngine;
using System;

namespace EscapeEngine {
	[Serializable]
	public class ShowAction : GameplayAction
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
		/// Returns true in every case, including when the single target is missing.
		/// </summary>
		public override bool Invoke ()
		{
			if(!IsGroupAction) {
				if(ActionObject != null && !ActionObject.Equals(null))
				{
					Debug.Log ("ACTION! Show: " + ActionObject.ID.Name);
					ActionObject.ShowObject();
				}
			}
			else {
                Group ActionGroup = LevelGroupManager.GetGroup(GroupName);
				for(int i = 0; i < ActionGroup.Members.Count; i++) {
					GameplayObject member = ActionGroup.Members[i];
					// Null or destroyed group members are skipped without ending the loop.
					if(member == null || member.Equals(null))
						continue;
					Debug.Log ("ACTION! Show: " + member.ID.Name);
					member.ShowObject();
				}
			}
			return true;
		}
		
	}
}
