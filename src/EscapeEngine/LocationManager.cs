using System;
using System.Collections.Generic;
using UnityEngine;

namespace EscapeEngine
{
    /// <summary>
    /// Keeps which locations are on screen and the history the back button walks. The history is a
    /// stack of locations with the root at the bottom. What is shown is the current location plus,
    /// when it is a popup, what it was pushed over, down to the first non-popup. The manager
    /// belongs to the level and is destroyed with it.
    /// </summary>
    public class LocationManager : MonoSingleton
    {
        private static LocationManager m_Instance;

        public static LocationManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = (LocationManager)InitSingleton(typeof(LocationManager));
                    if (m_Instance == null)
                    {
                        Debug.LogError("Problem during the creation of " + typeof(LocationManager).ToString());
                    }
                    else
                    {
                        m_Instance.Init();
                    }
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Raised after every switch with the new current location.
        /// </summary>
        public event Action<Location> OnSwitchLocationEvent;

        /// <summary>
        /// History, bottom to top.
        /// </summary>
        private List<Location> _locationsStack = new List<Location>();

        /// <summary>
        /// Locations on screen, bottom to top; the last one is current.
        /// </summary>
        private List<Location> _shownLocations = new List<Location>();

        public Location rootLocation { get; private set; }

        public Location currentLocation
        {
            get { return _shownLocations.Count > 0 ? _shownLocations[_shownLocations.Count - 1] : null; }
        }

        /// <summary>
        /// Inits every location of the scene, inactive ones included, then enters the root: the
        /// first location marked IsRoot, or else the first active GameLocation.
        /// </summary>
        protected override void Init()
        {
            _locationsStack = new List<Location>();
            _shownLocations = new List<Location>();
            rootLocation = null;

            Location[] locations = Resources.FindObjectsOfTypeAll(typeof(Location)) as Location[];
            foreach (Location location in locations)
            {
                location.Init();
            }
            foreach (Location location in locations)
            {
                if (location.IsRoot)
                {
                    rootLocation = location;
                    break;
                }
            }
            if (rootLocation == null)
            {
                foreach (Location location in locations)
                {
                    if (location is GameLocation && location.gameObject.activeInHierarchy)
                    {
                        rootLocation = location;
                        break;
                    }
                }
            }

            _locationsStack.Add(rootLocation);
            ShowLocations(new List<Location> { rootLocation });
        }

        /// <summary>
        /// Makes location current. A popup is shown over what is on screen now; any other location
        /// replaces everything shown. addToLocationsStack records the new location in the history,
        /// so going back returns from it; removeCurrentLocationFromLocationsStack drops the current
        /// location from the top of the history, so going back skips it. The root is never dropped.
        /// </summary>
        public void PushLocation(Location location, bool addToLocationsStack, bool removeCurrentLocationFromLocationsStack)
        {
            Location previous = currentLocation;
            if (location == previous)
            {
                return;
            }

            if (removeCurrentLocationFromLocationsStack && previous != null && previous != rootLocation &&
                _locationsStack.Count > 0 && _locationsStack[_locationsStack.Count - 1] == previous)
            {
                _locationsStack.RemoveAt(_locationsStack.Count - 1);
            }
            if (addToLocationsStack)
            {
                _locationsStack.Add(location);
            }

            var shown = location.IsPopup ? new List<Location>(_shownLocations) : new List<Location>();
            shown.Remove(location);
            shown.Add(location);
            ShowLocations(shown);
            RaiseSwitchLocation();
        }

        /// <summary>
        /// Leaves the current location and goes back to the top of the history below it, with the
        /// locations that one was shown over if it is a popup. A location under a closed popup was
        /// never left, so it is not entered again. With nothing to go back to (at the root) nothing
        /// happens.
        /// </summary>
        public void PopLocation()
        {
            Location current = currentLocation;
            if (current == null)
            {
                return;
            }
            var history = new List<Location>(_locationsStack);
            while (history.Count > 0 && history[history.Count - 1] == current)
            {
                history.RemoveAt(history.Count - 1);
            }
            if (history.Count == 0)
            {
                return;
            }
            _locationsStack = history;

            // The target and, while it is a popup, the entries under it, bottom to top.
            var target = new List<Location>();
            for (int i = history.Count - 1; i >= 0; i--)
            {
                target.Insert(0, history[i]);
                if (!history[i].IsPopup)
                {
                    break;
                }
            }

            _shownLocations.RemoveAt(_shownLocations.Count - 1);
            LeaveLocation(current);
            ShowLocations(target);
            RaiseSwitchLocation();
        }

        /// <summary>
        /// Leaves the shown locations that are not in target, top first, then enters those of
        /// target not yet shown, bottom first.
        /// </summary>
        private void ShowLocations(List<Location> target)
        {
            for (int i = _shownLocations.Count - 1; i >= 0; i--)
            {
                if (!target.Contains(_shownLocations[i]))
                {
                    LeaveLocation(_shownLocations[i]);
                }
            }
            var wasShown = _shownLocations;
            // Set before entering, so an enter operation that switches location sees the new state
            // and the rest of this loop does not enter locations that switch has replaced.
            _shownLocations = target;
            foreach (Location location in target.ToArray())
            {
                if (!wasShown.Contains(location) && _shownLocations.Contains(location))
                {
                    EnterLocation(location);
                }
            }
        }

        /// <summary>
        /// A popup shows itself in ActivateLocation, so a won minigame can stay hidden; any other
        /// location is shown first.
        /// </summary>
        private static void EnterLocation(Location location)
        {
            if (!location.IsPopup)
            {
                location.IsActive = true;
            }
            location.ActivateLocation();
        }

        /// <summary>
        /// Minigames started in place inside the location (StartMinigameAction activates a non-popup
        /// minigame without pushing it) are left first, so their LeaveMinigame operations and
        /// EndCheck run; then the location itself is left and hidden.
        /// </summary>
        private void LeaveLocation(Location location)
        {
            foreach (Minigame.Minigame minigame in location.GetComponentsInChildren<Minigame.Minigame>())
            {
                if (minigame != location && !minigame.IsPopup && !_shownLocations.Contains(minigame))
                {
                    minigame.DeactivateLocation();
                }
            }
            location.DeactivateLocation();
            location.IsActive = false;
        }

        private void RaiseSwitchLocation()
        {
            if (OnSwitchLocationEvent != null)
            {
                OnSwitchLocationEvent(currentLocation);
            }
        }
    }
}
