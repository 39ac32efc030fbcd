/*
 * Calls ActivateObject on one TouchTonnelObject target. A missing target is skipped, and Invoke
 * returns true either way, so the action never reports failure.
 */
using System;
using UnityEngine;

namespace EscapeEngine
{
    [Serializable]
    public class ActivateTouchTonnel : GameplayAction
    {
        [SerializeField]
        public TouchTonnelObject ActionObject;

        public override bool Invoke()
        {
            if (ActionObject != null && !ActionObject.Equals(null))
            {
                Debug.Log("ACTION! Activate object: " + ActionObject.ID.Name);
                ActionObject.ActivateObject();
            }

            return true;
        }
    }
}
