/*
 * Rotates a GameplayObject as the pointer circles around it. OnPress captures one touch, stores
 * the starting rotation and resets the accumulated angle. OnDrag measures the pointer's angle
 * around the object, adds the change since the previous sample scaled by rotateCoef, and sets
 * Rotation to the start value plus the whole-degree part of the total.
 */
using UnityEngine;

namespace EscapeEngine
{
    [RequireComponent(typeof(GameplayObject))]
    public class RotateComponent : MonoBehaviour {
        [SerializeField]
        private float rotateCoef = 1f;
        Plane mPlane;
        Vector3 mTargetPos;
        Vector3 mLastPos;
        int mTouchID;
        bool mPressed = false;
        private Transform _transform;
        private Camera camera;
        private GameplayObject _gameplayObject;
        private int _startRotation;
        private float _startDeltaRotation;

        private float _oldRot_z;
        private void Start()
        {
            _gameplayObject = GetComponent<GameplayObject>();
            // The camera is found by the object name "Camera"; if no such object exists, this line
            // throws and the camera stays unset.
            camera = GameObject.Find("Camera").gameObject.GetComponent<Camera>();
            _transform = transform;
        }
        void OnPress (bool pressed) {
            if (enabled && NGUITools.GetActive(gameObject)) {
                if (pressed) {
                    if (!mPressed)
                    {
                        _startRotation = _gameplayObject.Rotation;
                        _startDeltaRotation = 0f;
                        // MaxValue marks that no sample has been taken yet, so the first drag
                        // sample becomes the baseline and adds nothing.
                        _oldRot_z = float.MaxValue;

                        mTouchID = UICamera.currentTouchID;
                        mPressed = true;

                        // Create the plane to drag along
                        Transform trans = UICamera.currentCamera.transform;
                        mPlane = new Plane(trans.rotation * Vector3.back, UICamera.lastWorldPosition);
                    }
                } else if (mPressed && mTouchID == UICamera.currentTouchID) {
                    mPressed = false;
                }
            }
        }

        void OnDrag (Vector2 delta) {
            if (mPressed && mTouchID == UICamera.currentTouchID && enabled && NGUITools.GetActive(gameObject)) {
                UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

                Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
                float dist = 0f;
                if (mPlane.Raycast(ray, out dist)) {
                    float angle;

                    // The angle comes from Input.mousePosition through the found camera, while the
                    // plane check uses the NGUI touch position.
                    var dir = camera.ScreenToWorldPoint(Input.mousePosition) - _transform.position;
                    dir.Normalize();

                    angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                    if (_oldRot_z == float.MaxValue){
                        _oldRot_z = angle;
                    }
                    // The previous sample is moved by whole turns next to the current one before
                    // the difference is taken. Example: going from 179 to -179 makes old -181, so
                    // the delta is 2, not -358; going from 5 to -5 gives -10.
                    _oldRot_z = angle - Mathf.DeltaAngle(_oldRot_z, angle);
                    _startDeltaRotation += (angle - _oldRot_z) * rotateCoef;
                    // The total is kept as a float and truncated only when written, so fractional
                    // degrees carry over: 0.4 added three times gives 1, not 0.
                    _gameplayObject.Rotation = _startRotation + (int)_startDeltaRotation;

                    _oldRot_z = angle;
                }
            }
        }
    }
}
