/*
 * Moves a GameplayObject along the segment between two Node waypoints. In the Fixed state it sits
 * on CurrentNode, which is locked. In the Transit state, RelativePosition from 0 to 1 places it
 * between Node1 and Node2, both marked Transit, and reaching either end fixes it to that node. The
 * State setter applies the locking and snapping, and Awake replays the serialized state through it
 * when play starts.
 */
using UnityEngine;

namespace EscapeEngine
{
    [ExecuteInEditMode]
    [RequireComponent(typeof (GameplayObject))]
    public class nTransform : MonoBehaviour
    {
	    public enum nTransformState
        {
            None,
            Fixed,
            Transit
        }
        
        [SerializeField]
        private nTransformState _state;
        public nTransformState State
        {
            get{return _state;}
            set
            {
	            // Setting the same state again is ignored, so the side effects run only on a real
	            // change.
	            if (_state == value)
	            {
		            return;
	            }

	            switch (value)
	            {
		            case nTransformState.None:
			            _state = value;
			            break;
		            
		            case nTransformState.Fixed:
			            // Fixed needs a CurrentNode; without one the state stays unchanged.
			            if (CurrentNode == null)
			            {
				            return;
			            }

			            _state = value;
			            CurrentNode.State = Node.NodeState.Lock;
			            _gamePlayObject.GlobalPosition = CurrentNode.transform.position;
			            break;
		            
		            case nTransformState.Transit:
			            if (Node1 == null || Node2 == null)
			            {
				            return;
			            }

			            CurrentNode.State = Node.NodeState.Free;
			            
			            Node1.State = Node.NodeState.Transit;
			            Node2.State = Node.NodeState.Transit;

			            _state = value;
			            _relativePosition = 0;
			            _position = 0;

			            // _direction is the full, unnormalized segment, so RelativePosition 0.5
			            // lands at the midpoint: Node1 at (0,0,0) and Node2 at (4,0,0) give
			            // direction (4,0,0) and length 4.
			            _direction = Node2.transform.position - Node1.transform.position;
			            _nodeLength = (Node2.transform.position - Node1.transform.position).magnitude;

			            break;
	            }
            }
        }
        
        [SerializeField]
        private float _relativePosition;
        [SerializeField]
        private float _position;
        [SerializeField]
        private Vector3 _direction;
        [SerializeField]
        private float _nodeLength;

        public float NodeLength
        {
	        get{return _nodeLength;}
        }
        
        public Vector3 Direction
        {
	        get{return _direction;}
        }

        public float RelativePosition
        {
	        get{return _relativePosition;}
	        set
	        {
		        if (_state != nTransformState.Transit)
		        {
			        return;
		        }
		        
		        _relativePosition = Mathf.Clamp01(value);
		        
		        _position = value * NodeLength;

		        _gamePlayObject.GlobalPosition = Node1.transform.position + _direction * _relativePosition;

		        // Reaching an end snaps to that node. At 1, Node2 becomes CurrentNode and is
		        // locked, Node1 is freed, and State becomes Fixed; at 0 the same happens for
		        // Node1.
		        if (_relativePosition == 1f)
		        {
			        CurrentNode = Node2;
			        Node1.State = Node.NodeState.Free;
			        Node2.State = Node.NodeState.Lock;
			        State = nTransformState.Fixed;
		        }

		        if (_relativePosition == 0f)
		        {
			        CurrentNode = Node1;
			        Node1.State = Node.NodeState.Lock;
			        Node2.State = Node.NodeState.Free;
			        State = nTransformState.Fixed;
		        }
	        }
        }

        public float Position
        {
	        get{return _position;}
	        // Position is a distance along the segment: with length 4, Position 3 sets
	        // RelativePosition 0.75.
	        set{RelativePosition = value / NodeLength;}
        }

        private GameplayObject __gamePlayObject;
        private GameplayObject _gamePlayObject
        {
	        get
	        {
		        if (__gamePlayObject == null)
		        {
			        __gamePlayObject = GetComponent<GameplayObject>();
		        }

		        return __gamePlayObject;
	        }
	        set { __gamePlayObject = value; }
        }

        public Node CurrentNode;

        public Node Node1;
        public Node Node2;

        void Awake()
        {
	        _gamePlayObject = GetComponent<GameplayObject>();

	        if (Application.isPlaying)
	        {
				// The field is cleared before reassigning so the setter's equality check does not
				// skip the serialized state's locking and snapping.
				nTransformState cachState = _state;
				_state = nTransformState.None;
				State = cachState;
	        }
        }

        void Update()
        {
	        switch(State)
	        {
		        case nTransformState.Fixed:
			        // In play mode the position goes through GameplayObject.GlobalPosition; in
			        // edit mode the Transform is set directly.
			        if (Application.isPlaying)
			        {
				        _gamePlayObject.GlobalPosition = CurrentNode.transform.position;
			        }
			        else
			        {
				        transform.position = CurrentNode.transform.position;
			        }
			        break;
	        }
        }
    }
}
