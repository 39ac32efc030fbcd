/*
 * Action that stops the Animation component on every gameplay object of one assigned minigame. It
 * skips entries that are null, destroyed or have no animation, and always reports success.
 */
using UnityEngine;

using EscapeEngine.Minigame;

namespace EscapeEngine
{
    [System.Serializable]
    public class StopAnimationInMinigameAction : GameplayAction
    {
        #region Raw Data
        [SerializeField]
        public Minigame.Minigame Minigame;

        #endregion

        #region Public Methods
        public override bool Invoke()
        {
            Debug.Log("ACTION! StopAnimationInMinigameAction: " + Minigame.ID.Name);
            foreach (GameplayObject gameplayObject in Minigame.GetGameplayObjects())
            {
                // The Equals(null) check also skips Unity objects that were destroyed but are
                // still referenced in the list.
                if (gameplayObject == null || gameplayObject.Equals(null) || !gameplayObject.HasAnimationComponent)
                {
                    continue;
                }

                // Only the animation is stopped; the object itself stays active and in place.
                gameplayObject.GetComponent<Animation>().Stop();
            }

            return true;
        }

        #endregion
    }
}
