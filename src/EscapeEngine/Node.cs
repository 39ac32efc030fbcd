/*
 * A waypoint for nTransform paths, holding a Free, Lock or Transit state and a list of related
 * nodes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EscapeEngine
{
    public class Node : MonoBehaviour
    {
	    public enum NodeState
	    {
		    Free,
		    Lock,
		    Transit
	    }
	    
	    public NodeState State;

	    public List<Node> RelatedNodes = new List<Node>();
    }
}
