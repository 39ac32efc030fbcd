/*
 * Moves one gameplay object by the Vector2i offset in Position, added to its current Position, so
 * repeated Invoke calls keep moving it. A missing target is skipped and Invoke always returns
 * true.
 */
using System;
using UnityEngine;
using EscapeEngine.Math;

namespace EscapeEngine
{
    // ! Changes target position by "Position"

    [Serializable]
    public class ChangeGameplayObjectPositionByAction : GameplayAction
    {
        [SerializeField]
        public GameplayObject ActionObject;
        [SerializeField]
        public Vector2i Position;

        public override bool Invoke()
        {
            if (ActionObject != null && !ActionObject.Equals(null))
            {
                Debug.Log("ACTION! Change position by: " + ActionObject.ID.Name);
                ActionObject.Position += Position;
            }
            return true;
        }
    }
}
