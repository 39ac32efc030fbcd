/*
 * Each frame turns the GameplayObject toward rotateTarget in the XY plane, and does nothing while
 * the target is null.
 */
using UnityEngine;

namespace EscapeEngine
{
    [RequireComponent(typeof(GameplayObject))]
    public class LookAtComponent : MonoBehaviour {
        public Transform rotateTarget;
        Plane mPlane;
        private Transform _transform;
        private GameplayObject _gameplayObject;
        private void Start()
        {
            _transform = transform;
            _gameplayObject = GetComponent<GameplayObject>();
        }

        void Update()
        {
            if (rotateTarget != null)
            {
                Vector3 worldDirection = rotateTarget.position - _transform.position;
                // Atan2 measures from +x, so subtracting 90 measures from +y. A target straight
                // above gives 0, a target to the right gives −90, and the int cast truncates.
                float angle = Mathf.Atan2(worldDirection.y, worldDirection.x) * Mathf.Rad2Deg;
                _gameplayObject.Rotation = (int)(angle - 90);
            }
        }
    }

}
