using UnityEngine;

namespace EscapeEngine
{
    /// <summary>
    /// Sits on a location and names the neighbouring GameLocation objects that its left and right
    /// location buttons lead to. A side is used when its reference is set.
    /// </summary>
    public class LocationTransitionController : MonoBehaviour
    {
        [SerializeField]
        private GameObject leftButtonTransition;

        [SerializeField]
        private GameObject rightButtonTransition;

        public bool IsLeftButtonUsed()
        {
            return leftButtonTransition != null;
        }

        public bool IsRightButtonUsed()
        {
            return rightButtonTransition != null;
        }

        public GameObject GetLeftButtonTransition()
        {
            return leftButtonTransition;
        }

        public GameObject GetRightButtonTransition()
        {
            return rightButtonTransition;
        }
    }
}
