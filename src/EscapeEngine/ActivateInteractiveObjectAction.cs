/*
 * Activates either one interactive object or every member of a named group, chosen by
 * IsGroupAction. In group mode ActionObject is ignored and the members come from LevelGroupManager
 * by GroupName.
 */
using System;
using UnityEngine;

namespace EscapeEngine
{
    // ! Sets active all members of the group

    [Serializable]
    public class ActivateInteractiveObjectAction: GameplayAction
    {
        [SerializeField]
        public InteractiveObject ActionObject;
        [SerializeField]
        public bool IsGroupAction;
        [SerializeField]
        public string GroupName;
        [SerializeField]
        public GroupManager LevelGroupManager;
        
        public override bool Invoke()
        {
            // Single mode: a null or null-equal target is skipped silently, and Invoke still
            // reports success.
            if (!IsGroupAction)
            {
                if (ActionObject != null && !ActionObject.Equals(null))
                {
                    Debug.Log("ACTION! Activate object: " + ActionObject.ID.Name);
                    ActionObject.ActivateObject();
                }
            }
            else
            {
                // Group mode calls ActivateObject on each non-null member in list order; null
                // members are skipped.
                Group group = LevelGroupManager.GetGroup(GroupName);
                for (int i = 0; i < group.Members.Count; i++)
                {
                    GameplayObject goToActivate = group.Members[i];

                    if (goToActivate != null && !goToActivate.Equals(null))
                    {
                        Debug.Log("ACTION! Activate object: " + goToActivate.ID.Name);
                        goToActivate.ActivateObject();
                    }
                }
            }
            return true;
        }
    }
}
