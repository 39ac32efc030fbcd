using System.Collections.Generic;
using UnityEngine;

namespace EscapeEngine
{
    /// <summary>
    /// A place the player can be in: a room (GameLocation) or a minigame. LocationManager calls
    /// Init on every location and ActivateLocation / DeactivateLocation as it becomes or stops
    /// being current. Setup lives in Init rather than Awake because Minigame declares its own
    /// Awake and OnDestroy, which hide any declared here.
    /// </summary>
    public class Location : MonoBehaviour
    {
        [SerializeField]
        private bool isPopup;

        [SerializeField]
        private bool isRoot;

        [SerializeField]
        private List<LocationOperation> _locationOperations = new List<LocationOperation>();

        [SerializeField, HideInInspector]
        private Utilities.GOID.GOID _goid;

        private bool _isFirstActivation = true;

        /// <summary>
        /// A popup is shown over the current location, which stays on screen under it.
        /// </summary>
        public bool IsPopup
        {
            get { return isPopup; }
        }

        /// <summary>
        /// The bottom of the location history: the level starts here and going back stops here.
        /// </summary>
        public bool IsRoot
        {
            get { return isRoot; }
        }

        /// <summary>
        /// Whether the location's content is shown: the active state of its own GameObject.
        /// </summary>
        public bool IsActive
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        /// <summary>
        /// The selected gameplay object of this location, kept up to date from the objects'
        /// SelectionChanged events. A destroyed selection compares equal to null.
        /// </summary>
        public GameplayObject SelectedObject { get; private set; }

        public Utilities.GOID.GOID ID
        {
            get
            {
                if (_goid == null || string.IsNullOrEmpty(_goid.Name))
                {
                    _goid = new Utilities.GOID.GOID(gameObject);
                }
                return _goid;
            }
        }

        /// <summary>
        /// Follows the selection of the gameplay objects that belong to this location, inactive ones
        /// included: those whose nearest Location up the hierarchy is this one, so the pieces of a
        /// minigame inside a room are tracked by the minigame only. Calling it again does not
        /// subscribe twice.
        /// </summary>
        public virtual void Init()
        {
            foreach (GameplayObject gameplayObject in GetComponentsInChildren<GameplayObject>(true))
            {
                if (FindOwnerLocation(gameplayObject) != this)
                    continue;
                gameplayObject.SelectionChanged -= GameplayObjectSelectionChanged;
                gameplayObject.SelectionChanged += GameplayObjectSelectionChanged;
            }
        }

        /// <summary>
        /// Shows the location, then runs EnterLocationFirstTime or EnterLocationNotFirstTime, then
        /// EnterLocation.
        /// </summary>
        public virtual void ActivateLocation()
        {
            IsActive = true;
            if (_isFirstActivation)
            {
                _isFirstActivation = false;
                ProcessOperations(LocationEvent.EnterLocationFirstTime);
            }
            else
            {
                ProcessOperations(LocationEvent.EnterLocationNotFirstTime);
            }
            ProcessOperations(LocationEvent.EnterLocation);
        }

        /// <summary>
        /// Runs LeaveLocation while the location is still shown, then hides it.
        /// </summary>
        public virtual void DeactivateLocation()
        {
            ProcessOperations(LocationEvent.LeaveLocation);
            IsActive = false;
        }

        /// <summary>
        /// Without data the action's Invoke() runs, otherwise Invoke(data); a single null argument
        /// counts as no data.
        /// </summary>
        protected bool InvokeAction(GameplayAction action, params object[] data)
        {
            if (data == null || data.Length == 0)
                return action.Invoke();
            return action.Invoke(data);
        }

        /// <summary>
        /// Runs every operation of the event in list order, whatever the actions return, then drops
        /// the run-once ones, as Minigame does with its own list. Actions that need the clicked
        /// object get the location's GameObject, and ExchangePosition gets the selected object.
        /// </summary>
        private void ProcessOperations(LocationEvent locationEvent)
        {
            // The list is copied so an action that switches location (and so re-enters this
            // method) cannot change it under the loop.
            foreach (LocationOperation operation in _locationOperations.ToArray())
            {
                if (operation.LocationEvent != locationEvent)
                    continue;
                GameplayAction action = operation.LocationAction;
                var actionType = action.GetType();
                if (actionType == typeof(ExchangePosition))
                {
                    InvokeAction(action, null, SelectedObject);
                }
                else if (actionType == typeof(AddObjectToInventory) ||
                         actionType == typeof(RemoveObjectAndAddObjectToInventory))
                {
                    Inventory.Instance.NeedSorting = false;
                    InvokeAction(action, gameObject);
                }
                else
                {
                    InvokeAction(action);
                }
            }

            for (int i = _locationOperations.Count - 1; i >= 0; --i)
            {
                LocationOperation operation = _locationOperations[i];
                if (operation.LocationEvent == locationEvent && operation.IsOnlyOnce)
                {
                    _locationOperations.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// The nearest Location from the object upwards, found on inactive objects too.
        /// </summary>
        private static Location FindOwnerLocation(GameplayObject gameplayObject)
        {
            for (Transform current = gameplayObject.transform; current != null; current = current.parent)
            {
                Location location = current.GetComponent<Location>();
                if (location != null)
                    return location;
            }
            return null;
        }

        private void GameplayObjectSelectionChanged(GameplayObject sender, bool isSelected)
        {
            if (isSelected)
            {
                // Deselecting the previous object calls this handler again with false while it is
                // still SelectedObject, which clears it before it is replaced.
                if (SelectedObject != null && SelectedObject != sender)
                {
                    SelectedObject.IsSelected = false;
                }
                SelectedObject = sender;
                return;
            }
            if (sender == SelectedObject)
            {
                SelectedObject = null;
            }
        }
    }
}
