using System;
using UnityEngine;
using EscapeEngine.Minigame;

namespace EscapeEngine
{
    /// <summary>
    /// Clears IsActive on every live object of the minigame; throws if Minigame is unassigned.
    /// </summary>
    [Serializable]
    public class DeactivateAllGameplayObjectsInMinigameAction : GameplayAction
    {
        [SerializeField]
        public EscapeEngine.Minigame.Minigame Minigame;

        public override bool Invoke()
        {
            Debug.Log("ACTION! DeactivateAllGameplayObjectsInMinigameAction: " + this.Minigame.ID.Name);
            foreach (GameplayObject current in this.Minigame.GetGameplayObjects())
            {
                if (current != null && !current.Equals(null))
                {
                    current.IsActive = false;
                }
            }

            return true;
        }
    }
}
