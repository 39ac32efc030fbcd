/*
 * Drags an object along the link between two nodes held by its nTransform, using NGUI touch and
 * scroll input. A press captures one touch and a plane facing the camera. Each drag turns pointer
 * movement on that plane into a scaled world delta, adds it to mMomentum, and passes it to Move,
 * which turns it into a signed change of the nTransform Position along the Node1–Node2 link.
 * Leaving a Fixed node first chooses the target node. After release, LateUpdate keeps moving the
 * object from mMomentum and damps it near either end of the link.
 */
using UnityEngine;

namespace EscapeEngine
{
    [RequireComponent(typeof(GameplayObject))]
    [RequireComponent(typeof(nTransform))]
    public class NodeDragComponent : MonoBehaviour
	{
        public enum DragEffect
        {
            None,
            Momentum,
            MomentumAndSpring,
        }

        // Applies to scroll wheel events
        public Vector3 scrollMomentum = new Vector3(0.1f, 0.1f);

		// What effect is applied when the touch gets released
        public DragEffect dragEffect = DragEffect.MomentumAndSpring;

		// How much momentum gets applied when the touch gets released
        public float momentumAmount = 35;

		// 2D movement easy access
        public Vector3 dragMovement { get { return scale; } set { scale = value; } }

		// Scale value applied to the drag delta. Set X or Y to 0 to allow dragging only in one direction
        [SerializeField] protected Vector3 scale = new Vector3(1f, 1f, 0f);
        [HideInInspector][SerializeField] float scrollWheelFactor = 0f;

		// Movement of the scroll wheel
		Vector3 mMomentum = Vector3.zero;
		Vector3 mScroll = Vector3.zero;

        Plane mPlane;
        Vector3 mTargetPos;
        Vector3 mLastPos;
        Bounds mBounds;

        int mTouchID;
        bool mStarted = false;
        bool mPressed = false;
        #region other

        private Transform _transform;

        private void Awake(){
            _transform = transform;
            _nTransform = GetComponent<nTransform>();
        }

        void OnEnable(){
            // A non-zero scrollWheelFactor is folded into scrollMomentum once. For example, a
            // factor of 2 with scale (1,1,0) gives (2,2,0). The factor is then zeroed so later
            // enables do not apply it again.
            if (scrollWheelFactor != 0.0f) {
                scrollMomentum = scale * scrollWheelFactor;
                scrollWheelFactor = 0f;
            }
        }


        void OnDisable(){
            mStarted = false;
            mPressed = false;
        }
        #endregion
        private nTransform _nTransform;

		void OnPress (bool pressed)
		{
            // An object on no node (None) ignores presses and drags entirely.
            if (_nTransform.State == nTransform.nTransformState.None){
                return;
            }

            if (enabled && NGUITools.GetActive(gameObject) && _transform != null)
            {
                if (pressed)
                {
                    if (!mPressed)
                    {
                        // From here until release, only drag events from this touch ID move the
                        // object.
                        mTouchID = UICamera.currentTouchID;
                        mPressed = true;
                        mStarted = false;
                        CancelMovement();
                        CancelSpring();

                        // Create the plane to drag along
                        Transform trans = UICamera.currentCamera.transform;
                        mPlane = new Plane(trans.rotation * Vector3.back, UICamera.lastWorldPosition);
                    }
                }
                else if (mPressed && mTouchID == UICamera.currentTouchID)
                {
                    mPressed = false;
                }
            }
		}

		void OnDrag (Vector2 delta)
		{
            if (_nTransform.State == nTransform.nTransformState.None){
                return;
            }

            if (mPressed && mTouchID == UICamera.currentTouchID && 
			    enabled && NGUITools.GetActive(gameObject) && _transform != null)
			{
				UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

				Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
				float dist = 0f;

                if (mPlane.Raycast(ray, out dist))
                {
                    Vector3 currentPos = ray.GetPoint(dist);
                    Vector3 v = currentPos - mLastPos;
                    mLastPos = currentPos;

                    // The first drag event only seeds mLastPos, which still holds the point from
                    // the previous drag.
                    if (!mStarted)
                    {
                        mStarted = true;
                        v = Vector3.zero;
                    }

                    if (v.x != 0f || v.y != 0f)
                    {
                        // The delta is moved into local space, scaled per axis, and moved back, so
                        // a zero in scale removes movement along the object's own axis.
                        v = _transform.InverseTransformDirection(v);
                        v.Scale(scale);
                        v = _transform.TransformDirection(v);
                    }

                    if (dragEffect != DragEffect.None)
                    {
                        // A Lerp factor of 0.67 adds about 0.67·0.35 ≈ 0.23 of the delta per event
                        // when momentumAmount is 35, so momentum builds over several drag events.
                        mMomentum = Vector3.Lerp(mMomentum, mMomentum + v * (0.01f * momentumAmount), 0.67f);
                    }

                    // On the first movement from a fixed node, the object picks the linked
                    // free node whose direction is closest in angle to the drag and enters
                    // Transit toward it. If none qualifies, Node2 is left null.
                    if (_nTransform.State == nTransform.nTransformState.Fixed){
                        Node minAngleNodeOnConnector = null;
                        float minAngle = float.MaxValue;
                        foreach (var linkedNode in _nTransform.CurrentNode.RelatedNodes){
                            if (linkedNode == null || linkedNode.State != Node.NodeState.Free)
                                continue;

                            var dir = linkedNode.transform.position - _nTransform.CurrentNode.transform.position;
                            // Vector3.Angle ignores rotation sign and returns 0 to 180 degrees, so
                            // the most aligned free node wins.
                            var angle = Vector3.Angle(v, dir);
                            if (minAngle > angle){
                                minAngle = angle;
                                minAngleNodeOnConnector = linkedNode;
                            }
                        }
                        _nTransform.Node1 = _nTransform.CurrentNode;
                        _nTransform.Node2 = minAngleNodeOnConnector;
                        _nTransform.State = nTransform.nTransformState.Transit;
                    }
                    Move(v);
				}
			}
        }

        void Move (Vector3 worldDelta)
        {

            // Outside Transit, deltas are dropped. In Transit, only the delta's length and its
            // side relative to the link matter.
            if (_nTransform.State != nTransform.nTransformState.Transit){
                return;
            }
            var dir = _nTransform.Node1.transform.position - _nTransform.Node2.transform.position;
            var angle = Vector3.Angle(worldDelta, dir);
            // dir points from Node2 to Node1, and Vector3.Angle never exceeds 180, so only the
            // lower bound decides. A delta at 90 degrees or more from dir raises Position, and any
            // other delta lowers it. For example, a delta straight toward Node1 gives 0, and
            // Position drops by its length.
            if (angle >= 90 && angle <= 270){
                _nTransform.Position += worldDelta.magnitude;
            }
            else{
                _nTransform.Position -= worldDelta.magnitude;
            }
        }


		void LateUpdate ()
		{
            if (_transform == null) 
				return;
            float delta = RealTime.deltaTime;
            // Apply momentum
			mMomentum -= mScroll;
			mScroll = NGUIMath.SpringLerp(mScroll, Vector3.zero, 20f, delta);

            if (!mPressed){
                if (mMomentum.magnitude < 0.0001f) {
                    return;
                }

                // Apply the momentum

                var t = _nTransform.RelativePosition;
                // Strictly between relative positions 0.001 and 0.999, the full momentum is
                // applied each frame without decay. At or past those bounds, SpringDampen returns
                // a smaller step and shrinks mMomentum with strength 9.
                if (t > 1e-3f && t < 0.999f){
                    Move(mMomentum);
                }
                else{
                    Move(NGUIMath.SpringDampen(ref mMomentum, 9f, delta));
                }
            }
            else{
                // While held, mTargetPos tracks the current position.
                mTargetPos = _transform != null ? _transform.position : Vector3.zero;
            }
            
            // This damping runs whether or not the object is pressed, so momentum gathered near
            // either end fades there.
            if (_nTransform.RelativePosition <= 1e-3f || _nTransform.RelativePosition >= 0.999f){
                NGUIMath.SpringDampen(ref mMomentum, 9f, delta);
            }
		}

        public void CancelMovement()
        {
            mTargetPos = _transform != null ? _transform.position : Vector3.zero;
            mMomentum = Vector3.zero;
            mScroll = Vector3.zero;
        }

        /// <summary>
        /// Cancel the spring.
        /// </summary>

        public void CancelSpring()
        {
            SpringPosition sp = _transform.GetComponent<SpringPosition>();
            if (sp != null) sp.enabled = false;
        }

		void OnScroll (float delta)
		{
            if (enabled && NGUITools.GetActive(gameObject))
            {
                // With a delta of 1 and scrollMomentum (0.1,0.1,0), mScroll drops by
                // (0.005,0.005,0). LateUpdate then subtracts mScroll from momentum.
                mScroll -= scrollMomentum * (delta * 0.05f);
            }
        }

    }
}
