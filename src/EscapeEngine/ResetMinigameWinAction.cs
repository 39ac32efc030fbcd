/*
 * Resets one configured minigame or, in group mode, each distinct minigame that is the direct
 * parent of a member of the named group.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EscapeEngine{
	[Serializable]
	public class ResetMinigameWinAction : GameplayAction
	{
		[SerializeField]
		public Minigame.Minigame MinigameToReset;
        private GameLocation _myLocation;
        [SerializeField]
		public GameplayAction ActionObject;
		[SerializeField]
		public bool IsGroupAction;
		[SerializeField]
		public string GroupName;
		[SerializeField]
		public GroupManager LevelGroupManager;
		public override bool Invoke ()
		{
            if (!IsGroupAction)
            {
                // ActionObject is only used for logging; the reset below runs whether or not it is
                // set.
                if (ActionObject != null && !ActionObject.Equals(null))
                {
                    Debug.Log("ACTION! Minigame!!!: " + ActionObject.ID.Name);
                }
                MinigameToReset.ResetMinigame();
            }
            else
            {

                Group ActionGroup = LevelGroupManager.GetGroup(GroupName);

                List<Minigame.Minigame> MinigameList = new List<Minigame.Minigame>();
                // Where is evaluated lazily, so each member is checked against the list as it
                // grows; members A and B under minigame M1 and C under M2 give the list [M1, M2],
                // and each is reset once.
                foreach (GameplayObject member in ActionGroup.Members.Where(t => MinigameList.Contains(t.transform.parent.GetComponent<Minigame.Minigame>()) == false))
                {
                    MinigameList.Add(member.transform.parent.GetComponent<Minigame.Minigame>());
                }

                foreach (Minigame.Minigame minigame in MinigameList)
                {
                    minigame.ResetMinigame();
                }
                // Logs how many distinct minigames were reset.
                Debug.Log("My :: ResetMinigameWinAction :: " + MinigameList.Count);
            }
			return true;
		}
		
	}
}
