/*
 * Keeps named groups of GameplayObjects that Unity fills from serialized fields set in the editor,
 * and looks up a group by its name. Groups are kept in list order.
 */
using System.Collections.Generic;

using UnityEngine;

using EscapeEngine;
using System;

[Serializable]
public class Group
{
    [SerializeField]
    private string groupName = null;
    [SerializeField]
    private List<GameplayObject> members = null;

    public string GroupName { get { return groupName; } }
    public List<GameplayObject> Members { get { return members; } }
}

public class GroupManager : MonoBehaviour
{
    [SerializeField]
    private List<Group> groupsList;

    public List<Group> GroupsList { get { return groupsList; } }

    /// <summary>
    /// Returns the first group whose name matches by ordinal comparison, so a later group with a
    /// duplicate name is never returned. Returns null when no group matches.
    /// </summary>
    public Group GetGroup(string groupName)
    {
        for(int i = 0; i < GroupsList.Count; i++)
        {
            Group group = GroupsList[i];
            if(string.Equals(groupName, group.GroupName))
            {
                return group;
            }
        }

        return null;
    }
}
