/*
 * Opens the configured minigame, first making sure that its enclosing location is active. The
 * location is found once by walking up the minigame's ancestors and is cached in _myLocation.
 * Popup minigames are pushed onto the location stack, and the others are activated directly.
 */
using UnityEngine;
using System;

namespace EscapeEngine{
	[Serializable]
	public class StartMinigameAction : GameplayAction
	{
		[SerializeField]
		public Minigame.Minigame MinigameToStart;
        private GameLocation _myLocation;

        public override bool Invoke ()
		{
            // The lookup runs only while no location has been cached, so a minigame with no
            // enclosing location is searched for again on every call.
            if(_myLocation == null)
                _myLocation = FindMyLocation();
            // An inactive enclosing location is pushed first, so the minigame opens on top of it.
            if (_myLocation != null && !_myLocation.IsActive)
                LocationManager.Instance.PushLocation(_myLocation, true, false);
            if(MinigameToStart.IsPopup)
                LocationManager.Instance.PushLocation(MinigameToStart, true, false);
            else
                MinigameToStart.ActivateLocation();
			Debug.Log ("ACTION! Start minigame: " + MinigameToStart.ID.Name);
			return true;
		}

        /// <summary>
        /// Checks the minigame's parent and then each higher ancestor in turn and returns the first
        /// GameLocation found, or null. For a minigame under Room/Panel, Panel is checked first and
        /// then Room.
        /// </summary>
        GameLocation FindMyLocation()
        {
            var rootParent = MinigameToStart.transform.parent;
            GameLocation returnValue = rootParent.GetComponent<GameLocation>();
            if (returnValue != null)
                return returnValue;
            rootParent = rootParent.parent;
            while (rootParent != null)
            {
                returnValue = rootParent.GetComponent<GameLocation>();
                if (returnValue != null)
                    return returnValue;
                rootParent = rootParent.parent;
            }
            return returnValue;
        }
	}
}
