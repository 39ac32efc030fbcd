/*
 * Sets one gameplay object's Position to the fixed Vector2i in Position, so repeated calls leave
 * it in place, unlike the relative ChangeGameplayObjectPositionByAction. A missing target is
 * skipped; Invoke always returns true.
 */
using System;
using UnityEngine;
using EscapeEngine.Math;

namespace EscapeEngine
{
    // ! Changes target position to "Position"

    [Serializable]
    public class ChangeGameplayObjectPositionToAction : GameplayAction
    {
        [SerializeField]
        public GameplayObject ActionObject;
        [SerializeField]
        public Vector2i Position;

        public override bool Invoke()
        {
            if (ActionObject != null && !ActionObject.Equals(null))
            {
                Debug.Log("ACTION! Change position to: " + ActionObject.ID.Name);
                ActionObject.Position = Position;
            }
            return true;
        }
    }
}
