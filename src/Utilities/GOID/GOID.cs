/*
 * Identifies either a GameObject or a GameplayAction by a display name and a numeric id kept in
 * UniqueGOIDManager. Each GOID constructor picks a bracketed prefix and asks the manager for an
 * id, so the target is registered right away. ID asks the manager again on each read and receives
 * either the stored id or a newly assigned one. GOIDComponent creates a GOID for its own
 * GameObject when first needed and keeps it in a serialized field.
 */
using System;
using UnityEngine;
using EscapeEngine;
using EscapeEngine.Minigame;

namespace Utilities.GOID
{
    [Serializable]
    public class GOID
    {
        [SerializeField] private string _id;
		[SerializeField] private string _prefix;
        [SerializeField] private GameObject _go;
        [SerializeField] private GameplayAction _ga;
        

        public string Name
        {
            get
            {
                // A GameObject target takes precedence over a GameplayAction. With neither set,
                // Name is empty, which makes GOIDComponent rebuild its GOID.
                if (_go != null)
                    return _prefix + _go.name;
                else if (_ga != null)
                    return _prefix + _ga.ToString();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns -1 when no target is set. Otherwise the manager returns the stored id, or
        /// assigns a new one if the old entry was dropped as a duplicate or pruned.
        /// </summary>
        public int ID
        {
            get
            {        
                if (_go != null)
                    return UniqueGOIDManager.Instance.GetObjectID(_go);
                else if (_ga != null)
                    return UniqueGOIDManager.Instance.GetObjectID(_ga);

                return -1;
            }
            
        }

        public GOID(GameplayAction ga)
        {
            _ga = ga;
            _prefix = "[GameplayAction] ";
            UniqueGOIDManager.Instance.GetObjectID(_ga);
        }

        public GOID(GameObject go)
        {
            _go = go;            

            bool isGameplayObject = go.GetComponent<GameplayObject>() != null;
            bool isInventoryObject = go.GetComponent<InventoryObject>() != null;
            bool isMinigame = go.GetComponent<Minigame>() != null;
            bool isLocation = go.GetComponent<Location>() != null;
            bool isTouchTonnel = go.GetComponent<TouchTonnelObject>() != null;

            // Only the combination of all three of these components throws here; any other mix is
            // resolved by the precedence below.
            if (isGameplayObject && isInventoryObject && isMinigame)
                throw new NotSupportedException("Components GameplayObject, InventoryObject and Minigame in one GameObject are not supported");


            // Checked in order, so an object with both GameplayObject and Location gets the
            // [Gameplay] prefix. With none of the five components, the constructor throws.
            if (isGameplayObject)
                _prefix = "[Gameplay] ";
            else if (isInventoryObject)
                _prefix = "[Inventory] ";
            else if (isMinigame)
                _prefix = "[Minigame] ";
            else if (isLocation)
                _prefix = "[Location] ";
            else if (isTouchTonnel)
                _prefix = "[TouchTonnel] ";
            else
                throw new NotImplementedException("Component GameplayObject, InventoryObject or Minigame in GameObject are not implemented");


            // The result is ignored; the call only registers the object with the manager.
            UniqueGOIDManager.Instance.GetObjectID(_go);
        }

        public override string ToString()
        {
            return string.Format("{0}, ID: {1}", this.Name, ID);
        }
    }


    /// <summary>
    /// Runs in the editor too, so the ID getter can create and serialize ids outside play mode.
    /// </summary>
    [ExecuteInEditMode]
    public class GOIDComponent : MonoBehaviour
    {      
        [SerializeField, HideInInspector]
        private GOID _goid;

        public GOID ID
        {
            get
            {
                // Rebuilds when there is no GOID yet or its Name is empty, which happens when
                // neither target is set.
                if (_goid == null || string.IsNullOrEmpty(_goid.Name))
                    _goid = new GOID(this.gameObject);

                return _goid;
            }
        }
    }
}
