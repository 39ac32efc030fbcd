/*
 * Calls DeactivateObject on one TouchTonnelObject, the counterpart of ActivateTouchTonnel. A
 * missing target is skipped and Invoke returns true either way.
 */
using System;
using UnityEngine;

namespace EscapeEngine
{
    [Serializable]
    public class DeactivateTouchTonnel : GameplayAction
    {
        [SerializeField]
        public TouchTonnelObject ActionObject;

        public override bool Invoke()
        {
            if (ActionObject != null && !ActionObject.Equals(null))
            {
                Debug.Log("ACTION! Deactivate object: " + ActionObject.ID.Name);
                ActionObject.DeactivateObject();
            }
            return true;
        }
    }
}
