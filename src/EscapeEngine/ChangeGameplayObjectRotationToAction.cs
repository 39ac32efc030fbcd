/*
 * Sets one gameplay object's Rotation, or that of every member of a named group, to the absolute
 * RotationDegrees. IsGroupAction chooses the path, and ActionObject is ignored in group mode.
 * Invoke always returns true.
 */
using System;
using UnityEngine;

namespace EscapeEngine
{
    // ! Changes target rotation to "RotationDegrees"

    [Serializable]
    public class ChangeGameplayObjectRotationToAction : GameplayAction
    {
        [SerializeField]
        public GameplayObject ActionObject;
        [SerializeField]
        public int RotationDegrees;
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
                if (ActionObject != null && !ActionObject.Equals(null))
                {
                    Debug.Log("ACTION! Change rotation to: " + ActionObject.ID.Name);
                    // Absolute assignment: running the action twice gives the same result, unlike
                    // the By variant.
                    ActionObject.Rotation = RotationDegrees;
                }
            }
            else
            {
                // All non-null members end up with the same Rotation whatever their previous
                // values; null members are skipped.
                Group group = LevelGroupManager.GetGroup(GroupName);
                for (int i = 0; i < group.Members.Count; i++)
                {
                    GameplayObject changeGameplayObject = group.Members[i];

                    if (changeGameplayObject != null && !changeGameplayObject.Equals(null))
                    {
                        Debug.Log("ACTION! Change rotation to: " + changeGameplayObject.ID.Name);
                        changeGameplayObject.Rotation = RotationDegrees;
                    }
                }
            }
            
            return true;
        }
    }
}
