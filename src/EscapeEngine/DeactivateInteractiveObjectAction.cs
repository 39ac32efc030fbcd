/*
 * Deactivates one interactive object, or every member of a named group, by calling
 * DeactivateObject; it is the counterpart of ActivateInteractiveObjectAction. IsGroupAction
 * chooses the path, and in group mode ActionObject is ignored.
 */
using System;
using UnityEngine;

namespace EscapeEngine
{
    // ! Sets inactive all members of the group

    [Serializable]
    public class DeactivateInteractiveObjectAction : GameplayAction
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
            if (!IsGroupAction)
            {
                // A null or null-equal single target is skipped, and Invoke still returns true.
                if (ActionObject != null && !ActionObject.Equals(null))
                {
                    Debug.Log("ACTION! Deactivate object: " + ActionObject.ID.Name);
                    ActionObject.DeactivateObject();
                }
            }
            else
            {
                // Members come from LevelGroupManager by GroupName; each non-null one is
                // deactivated in list order.
                Group group = LevelGroupManager.GetGroup(GroupName);
                for (int i = 0; i < group.Members.Count; i++)
                {
                    GameplayObject goToDeactivate = group.Members[i];

                    if (goToDeactivate != null && !goToDeactivate.Equals(null))
                    {
                        Debug.Log("ACTION! Deactivate object: " + goToDeactivate.ID.Name);
                        goToDeactivate.DeactivateObject();
                    }
                }
            }

            return true;
        }
    }
}
