/*
 * Moves a GameplayObject by dragging it with an NGUI touch across a plane facing the camera, and
 * stops it against colliders in its path. OnPress captures one touch ID and builds the drag plane.
 * OnDrag turns each new pointer hit on that plane into a world delta scaled by dragCoef. It then
 * casts a fan of rays from the box collider edge that faces the direction of travel, limits the
 * move at the nearest hit, and writes the result to GlobalPosition. Start must run first, because
 * it caches the scaled collider size and ray spacing that every fan uses.
 */
using UnityEngine;

namespace EscapeEngine
{
    [RequireComponent(typeof(GameplayObject))]
    public class DragComponent : MonoBehaviour {
        [SerializeField]
        private float dragCoef = 1f;
        Plane mPlane;
        Vector3 mTargetPos;
        Vector3 mLastPos;
        int mTouchID;
        bool mStarted = false;
        bool mPressed = false;
        /// <summary>
        /// Each fan casts one ray more than this count, for i from 0 to 8 inclusive, so there are
        /// nine rays along each edge.
        /// </summary>
        private readonly int _raycastCount = 8;
        private float _xInternalOffset;
        private float _yInternalOffset;
        /// <summary>
        /// Ray positions along an edge are pulled in by this factor so the end rays stay just
        /// inside the box. With a scaled height of 100, the rays span −49 to +49 instead of −50 to
        /// +50.
        /// </summary>
        private float _scaleRaycastBoxColliderSize = 0.98f;
        private int _layerMask = 256;
        private Vector2 _raycastStep;
        private Transform _transform;
        private Vector3 _oldPos;
        private Vector2 _localBoxColliderSize;
        private Vector2 _localBoxColliderCenter;
        private GameplayObject _gameplayObject;

        private void Start()
        {
            _gameplayObject = GetComponent<GameplayObject>();
            // The cast requires the collider to be a BoxCollider, and any other collider type
            // throws InvalidCastException. Size and center are scaled by lossyScale on x and y
            // only, so the fans work in world units in the XY plane.
            var bc = (BoxCollider)GetComponent<Collider>();
            _transform = transform;
            _transform.TransformPoint(bc.size);
            _localBoxColliderSize = new Vector2(bc.size.x * _transform.lossyScale.x, bc.size.y * _transform.lossyScale.y);
            _localBoxColliderCenter = new Vector2(bc.center.x * _transform.lossyScale.x, bc.center.y * _transform.lossyScale.y);
            _raycastStep.x = (_localBoxColliderSize.x) / _raycastCount;
            _raycastStep.y = (_localBoxColliderSize.y) / _raycastCount;
            _oldPos = _transform.position;
            // Rays start this far inside the leading edge (10 local units, scaled to world) so an
            // obstacle touching the edge is still hit. The inset is added to each ray's length and
            // subtracted from the result.
            _xInternalOffset = 10f * _transform.lossyScale.x;
            _yInternalOffset = 10f * _transform.lossyScale.y;
        }
        /// <summary>
        /// Casts the right-hand fan from the box edge at startPos and reports the nearest hit
        /// within rayDistance, measured from the edge. For example, a height of 100 gives a step of
        /// 12.5 and rays at y offsets (12.5·i − 50)·0.98 around the center, and a hit at 14 with an
        /// inset of 10 yields a distance of 4. With no hit, distance stays infinite and the method
        /// returns false. Left, Up and Down work the same way on their edges, with Up and Down
        /// spreading their rays along x.
        /// </summary>
        private bool RightInteract(Vector3 startPos, float rayDistance, out float distance)
        {
            var hits = new RaycastHit[_raycastCount + 1];
            float d = float.PositiveInfinity;
            for (int i = 0; i <= _raycastCount; ++i)
            {
                Vector3 rayPos = startPos + (Vector3)_localBoxColliderCenter + new Vector3(_localBoxColliderSize.x / 2f - _xInternalOffset, (_raycastStep.y * i - _localBoxColliderSize.y / 2f) * _scaleRaycastBoxColliderSize, 0f);
                if (PhysicsExtentions.Raycast(_transform, rayPos, Vector3.right, out hits[i], rayDistance + _xInternalOffset, _layerMask, Color.red))
                {
                    distance = hits[i].distance;
                    if (d > distance)
                    {
                        d = distance;
                    }
                }
            }

            distance = d - _xInternalOffset;
            return d != float.PositiveInfinity;
        }

        private bool LeftInteract(Vector3 startPos, float rayDistance, out float distance)
        {
            var hits = new RaycastHit[_raycastCount + 1];
            float d = float.PositiveInfinity;
            for (int i = 0; i <= _raycastCount; ++i)
            {
                Vector3 rayPos = startPos + (Vector3)_localBoxColliderCenter + new Vector3(-_localBoxColliderSize.x / 2f + _xInternalOffset, (_raycastStep.y * i - _localBoxColliderSize.y / 2f) * _scaleRaycastBoxColliderSize, 0f);
                if (PhysicsExtentions.Raycast(_transform, rayPos, -Vector3.right, out hits[i], rayDistance + _xInternalOffset, _layerMask, Color.green))
                {
                    distance = hits[i].distance;
                    if (d > distance)
                    {
                        d = distance;
                    }
                }
            }

            distance = d - _xInternalOffset;
            return d != float.PositiveInfinity;
        }

        private bool UpInteract(Vector3 startPos, float rayDistance, out float distance)
        {
            var hits = new RaycastHit[_raycastCount + 1];
            float d = float.PositiveInfinity;
            for (int i = 0; i <= _raycastCount; ++i)
            {
                Vector3 rayPos = startPos + (Vector3)_localBoxColliderCenter + new Vector3((_raycastStep.x * i - _localBoxColliderSize.x / 2f) * _scaleRaycastBoxColliderSize, _localBoxColliderSize.y / 2f - _yInternalOffset, 0f);
                if (PhysicsExtentions.Raycast(_transform, rayPos, Vector3.up, out hits[i], rayDistance + _yInternalOffset, _layerMask, Color.green))
                {
                    distance = hits[i].distance;
                    if (d > distance)
                    {
                        d = distance;
                    }
                }
            }

            distance = d - _yInternalOffset;
            return d != float.PositiveInfinity;
        }

        private bool DownInteract(Vector3 startPos, float rayDistance, out float distance)
        {
            var hits = new RaycastHit[_raycastCount + 1];
            float d = float.PositiveInfinity;
            for (int i = 0; i <= _raycastCount; ++i)
            {
                Vector3 rayPos = startPos + (Vector3)_localBoxColliderCenter + new Vector3((_raycastStep.x * i - _localBoxColliderSize.x / 2f) * _scaleRaycastBoxColliderSize, -_localBoxColliderSize.y / 2f + _yInternalOffset, 0f);
                if (PhysicsExtentions.Raycast(_transform, rayPos, -Vector3.up, out hits[i], rayDistance + _yInternalOffset, _layerMask, Color.red))
                {
                    distance = hits[i].distance;
                    if (d > distance)
                    {
                        d = distance;
                    }
                }
            }

            distance = d - _yInternalOffset;
            return d != float.PositiveInfinity;
        }

        /// <summary>
        /// Clearing both flags means a drag under way when the component was disabled does not
        /// resume; a new press is needed.
        /// </summary>
        void OnDisable(){
            mStarted = false;
            mPressed = false;
        }

        /// <summary>
        /// Only the first touch to press is tracked. Other touches are ignored until that same
        /// touch ID is released.
        /// </summary>
        void OnPress (bool pressed) {
            if (enabled && NGUITools.GetActive(gameObject)) {
                if (pressed) {
                        if (!mPressed) {
                            mTouchID = UICamera.currentTouchID;
                            mPressed = true;
                            mStarted = false;
                            CancelMovement();
                            CancelSpring();

                            // Create the plane to drag along
                            Transform trans = UICamera.currentCamera.transform;
                            // The plane passes through the pressed world point with its normal
                            // toward the camera, so pointer positions are measured at the object's
                            // depth.
                            mPlane = new Plane(trans.rotation * Vector3.back, UICamera.lastWorldPosition);
                        }
                } else if (mPressed && mTouchID == UICamera.currentTouchID) {
                    mPressed = false;
                }
            }
        }

        /// <summary>
        /// Drag the object along the plane.
        /// </summary>
        void OnDrag (Vector2 delta) {
            if (mPressed && mTouchID == UICamera.currentTouchID && enabled && NGUITools.GetActive(gameObject)) {
                UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

                Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
                float dist = 0f;
                if (mPlane.Raycast(ray, out dist)) {
                    Vector3 currentPos = ray.GetPoint(dist);
                    Vector3 v = (currentPos - mLastPos) * dragCoef;
                    mLastPos = currentPos;

                    // The first drag event after a press only seeds mLastPos, which still holds
                    // the point from the previous drag. Moving by that difference would make the
                    // object jump.
                    if (!mStarted) {
                        mStarted = true;
                        v = Vector3.zero;
                    }

                    if (v.x != 0f || v.y != 0f) {
                        v = _transform.InverseTransformDirection(v);
                        v = _transform.TransformDirection(v);
                    }
                    _oldPos = _transform.position;
                    Vector3 final = _transform.position + v;
                    Vector3 realDrag = final - _oldPos;

                    // X rays reach 1.1 times the drag, while Y rays reach just the drag. When a
                    // hit lies within that reach, the coordinate becomes the old position plus or
                    // minus the edge-to-hit distance. For example, a drag of 10 to the right with
                    // a hit 7 away gives old.x + 7, and with no hit within 11 the full drag is
                    // kept. Each line acts only for its own sign, so at most one line of each pair
                    // changes the value.
                    final.x = realDrag.x > 0f && RightInteract(_oldPos, Mathf.Abs(realDrag.x* 1.1f), out dist) ? _oldPos.x + dist : final.x;
                    final.x = realDrag.x < 0f && LeftInteract(_oldPos, Mathf.Abs(realDrag.x* 1.1f), out dist) ? _oldPos.x - dist : final.x;
                    final.y = realDrag.y > 0f && UpInteract(_oldPos, Mathf.Abs(realDrag.y), out dist) ? _oldPos.y + dist : final.y;
                    final.y = realDrag.y < 0f && DownInteract(_oldPos, Mathf.Abs(realDrag.y), out dist) ? _oldPos.y - dist : final.y;

                    // The new position goes through GameplayObject rather than directly to the
                    // transform.
                    _gameplayObject.GlobalPosition = final;
                }
            }
        }

        /// <summary>
        /// Move the dragged object by the specified world space amount.
        /// </summary>

        void Move (Vector3 worldDelta) {
            _transform.position += worldDelta;
        }
        
        /// <summary>
        /// Cancel the movement.
        /// </summary>

        public void CancelMovement () {
            mTargetPos = _transform.position;
        }

        /// <summary>
        /// Cancel the spring.
        /// </summary>

        public void CancelSpring () {
            // A SpringPosition left enabled would keep pulling the object toward its own target
            // while it is being dragged.
            SpringPosition sp = _transform.GetComponent<SpringPosition>();
            if (sp != null) sp.enabled = false;
        }
    }
}
