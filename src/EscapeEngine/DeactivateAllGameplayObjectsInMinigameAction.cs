/*
 * Marks every non-null gameplay object returned by the assigned Minigame's GetGameplayObjects as
 * inactive by setting IsActive to false. Minigame must be set, since its ID is read for the log
 * before the loop.
 */
using System;
using UnityEngine;
using EscapeEngine.Minigame;

namespace EscapeEngine
{
    [Serializable]
    public class DeactivateAllGameplayObjectsInMinigameAction : GameplayAction
    {
        [SerializeField]
        public EscapeEngine.Minigame.Minigame Minigame;

        public override bool Invoke()
        {
            Debug.Log("ACTION! DeactivateAllGameplayObjectsInMinigameAction: " + this.Minigame.ID.Name);
            foreach (GameplayObject member in this.Minigame.GetGameplayObjects())
            {
                if (member != null && !member.Equals(null))
                {
                    member.IsActive = false;
                }
            }

            return true;
        }
    }
}
