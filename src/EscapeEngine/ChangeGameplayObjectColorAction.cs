/*
 * Invoke logs the target's name and returns true; the Colour field is not read anywhere in this
 * class.
 */
using System;
using UnityEngine;

namespace EscapeEngine
{
    // ! Change target color animation on "Colour" (not working)

    [Serializable]
    public class ChangeGameplayObjectColorAction : GameplayAction
    {
        [SerializeField]
        public GameplayObject ActionObject;
        [SerializeField]
        public Color Colour;

        public override bool Invoke()
        {

                Debug.Log("ACTION! Change color: " + ActionObject.ID.Name);
            return true;
        }
    }
}
