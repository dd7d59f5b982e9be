using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Search record: nodeWeight is cost so far plus straight-line estimate, parent and node are
/// indices into waypoints, parent -1 marks the start.
/// </summary>
public class pathingNode {
	public float nodeWeight;
	public int parent;
	public int node;
	
	//constructor
	public pathingNode(float x, int y, int z) {
		nodeWeight = x;
		parent = y;
		node = z;
	}
}

public class waypointNode {
	public List<int> children;
	public List<float> Weight;
	//constructor
	public waypointNode(List<int> a, List<float> b) {
		children = new List<int>(a);
		Weight = new List<float>(b);
	}
}

/// <summary>
/// Linear list, so every lookup and cheapestNode scan is O(n).
/// </summary>
public class pathNodeSet {
	
	
	private List<pathingNode> nodes = new List<pathingNode> ();
	
	public void addNode(float nodeWeight,int parent,int node)
	{
		nodes.Add (new pathingNode (nodeWeight, parent, node));
	}
	
	public int cheapestNode()
	{
		// Returns -1 when the set is empty.
		int cheapestIndex = -1;
		float currentCheapest = float.MaxValue;
		for (int i =0; i < nodes.Count;i++) {
			if (nodes [i].nodeWeight < currentCheapest) {
				currentCheapest = nodes [i].nodeWeight;
				cheapestIndex = nodes [i].node;
			}
		}
		return cheapestIndex;
	}
	
	public void removeNode(int node)
	{
		int nodeindex = nodeExists (node);
		
		if (nodeindex >= 0) {
			nodes.Remove (nodes [nodeindex]);
		}
	}
	
	public int nodeExists(int node)
	{
		for (int i=0; i<nodes.Count; i++) {
			if(node == nodes[i].node)
			{
				return i;
			}
		}
		
		return -1;
	}
	
	public void compareAndModify(int nodeIndex, int parent, float distance)
	{
		if (nodes [nodeIndex].nodeWeight > distance) {
			nodes[nodeIndex].nodeWeight = distance;
			nodes[nodeIndex].parent = parent;
		}
	}
	
	public int waypointsIndex(int nodesIndex)
	{
		return nodes[nodesIndex].node;
	}
	
	public int nodesParent(int nodesIndex)
	{
		// Maps the parent waypoint index back to a position in this set, or -1 if absent.
		return nodeExists(nodes[nodesIndex].parent);
	}
	
	public int waypointParent(int nodesIndex)
	{
		return nodes[nodesIndex].parent;
	}
	
	public float waypointWeight(int nodesIndex)
	{
		return nodes[nodesIndex].nodeWeight;
	}
}


/// <summary>
/// Builds a distance-based neighbour graph over the waypoints and answers A* path queries between
/// positions.
/// </summary>
public class waypointManagement : MonoBehaviour {
	
	
	public GameObject[] waypoints;
	public List<GameObject> waypointList = new List<GameObject> ();
	public Dictionary<int,waypointNode> connectionsDict = new Dictionary<int,waypointNode>();
	
	public int connectDistance;
	public bool preGeneratedWaypoints;

	// Use this for initialization
	void Start () {
		// create waypoints array contianing all way    points
		if(preGeneratedWaypoints)
		{
			waypoints = GameObject.FindGameObjectsWithTag("Waypoint");
		}else{
			waypoints = waypointList.ToArray();
			// The list is cleared after copying, so waypoints added by the generator after Start
			// are never used.
			waypointList = null;
		}
		
		//for every waypoint we want to populate the connections lists where waypoints are neighbours
		for(int i = 0; i < waypoints.Length; i++)
		{
			List<int> childList = new List<int>();
			List<float> weightList = new List<float>();
			for(int j = 0; j < waypoints.Length; j++)
			{
				float weight = 0;

				// Every pair within connectDistance is linked, including each node with itself at
				// weight 0; the build is O(n²).
				if(Vector3.Distance(waypoints[i].transform.position,waypoints[j].transform.position) <= connectDistance)
				{
					childList.Add(j);
					weight = Vector3.Distance(waypoints[i].transform.position,waypoints[j].transform.position);
					weightList.Add(weight);
					Debug.DrawLine(waypoints[i].transform.position,waypoints[j].transform.position,Color.red, 100.0f, true);
				}
			}
			
			connectionsDict.Add (i, new waypointNode(childList,weightList));
		}
	}
	
	//this method returns the list of nodes taken from the start node to the end node
	public Queue<Vector3> wander(Vector3 startLocation,int distance)
	{
		
		// Angle covers the full circle, so the wander target lies any way round the start.
		float randAngle = Random.value * 2f * Mathf.PI;
		
		Vector3 newPoint = new Vector3(startLocation.x + distance*Mathf.Sin(randAngle),startLocation.y, startLocation.z + distance*Mathf.Cos(randAngle));
		
		return getPath (startLocation,newPoint);
	}
	
	public Queue<Vector3> getPath(Vector3 startLocation, Vector3 endLocation)
	{	
		//Determine the closest node to the start
		int startPoint = closestNode(startLocation);
		//Determine the closest node to the end
		int endPoint = closestNode (endLocation);		
		//Call method to determine the list of nodes taken to get from the local start node to the local end node
		Stack<int> wayPoints = findPath (startPoint, endPoint);
		Queue<Vector3> PathToFollow = new Queue<Vector3>();
		
		//create the directions queue, enqueue the start location
		PathToFollow.Enqueue (startLocation);
		//for each node in the path stack add to the queue moving the way out of the stack
		while (wayPoints.Count > 0) {
			// Pop yields start node first, so the queue runs start location, nodes start to end,
			// end location.
			PathToFollow.Enqueue(waypoints[wayPoints.Pop ()].transform.position);
		}
		//enueue the final destination
		PathToFollow.Enqueue (endLocation);
		return PathToFollow;
	}
	
	public Vector3 publicClosestNode(Vector3 testlocation)
	{
		int point = closestNode(testlocation);
		if (point == -1) {
			return Vector3.zero;
		} else {
			return waypoints[point].transform.position;
		}
	}
	
	//method to determine the closest node and return it
	private int closestNode(Vector3 testlocation)
	{
		float[] distances = new float[waypoints.Length];
		int closestNode = -1;
		float currentDistance = float.MaxValue;
		bool hitPoint;
		
		//create a list of distances
		for (int i = 0; i < waypoints.Length; i++) {
			distances[i] = Vector3.Distance (testlocation, waypoints [i].transform.position);
		}
		
		//search the list of distances for the minimum, if there is no line of sight to the node, try with the next closest until
		//a line of sight is found
		while(true)
		{
			hitPoint = false;
			currentDistance = float.MaxValue;
			
			for(int i = 0; i < waypoints.Length; i++)
			{
				if(distances[i] < currentDistance)
				{
					hitPoint = true;
					currentDistance = distances[i];
					closestNode = i;
				}
			}
			// Layer mask 256 is layer 8 only. If closestNode stays -1 because the list is empty,
			// this indexes out of range.
			if(!Physics.Linecast(testlocation,waypoints[closestNode].transform.position,256))
			{
				return closestNode;
			}else
			{
				distances[closestNode] = float.MaxValue;
				// hitPoint is false once every distance is MaxValue, so the loop ends when no node
				// is visible.
				if (!hitPoint) {
					return -1;
				}
			}
		}
	}
	
	public Vector3 randomNode()
	{
		int index = Random.Range (0,waypoints.Length);
		
		return waypoints[index].transform.position;
	}
	
	//A* pathfinding
	private Stack<int> findPath(int startPoint, int endPoint)
	{
		Stack<int> wayPoints = new Stack<int>();
		int currentNode = startPoint;
		//no node in sight of the start or the end: no path
		if (startPoint == -1 || endPoint == -1) { return wayPoints; }
		//start and end on the same node: the path is that node alone
		if (startPoint == endPoint) { wayPoints.Push(startPoint); return wayPoints; }
		
		pathNodeSet openNodes = new pathNodeSet ();
		pathNodeSet closedNodes = new pathNodeSet ();
		float weightSoFar = 0;
		
		//loop until reaching the end point
		while (currentNode != endPoint) {
			//if its the first node, put it in the closed set and prepare for the next one
			if(currentNode == startPoint)
			{
				// The start node stores only its heuristic as weight; later nodes subtract theirs
				// to recover cost so far.
				closedNodes.addNode(Vector3.Distance(waypoints[startPoint].transform.position,waypoints[endPoint].transform.position),-1,startPoint);
			}
			else
			{
				int currentNodeIndex = openNodes.nodeExists(currentNode);
				weightSoFar = openNodes.waypointWeight(currentNodeIndex);
				int currentNodeParent = openNodes.waypointParent(currentNodeIndex);
				closedNodes.addNode(weightSoFar,currentNodeParent,currentNode);
				openNodes.removeNode(currentNode);
				// Removes the heuristic so children are scored as true cost so far plus edge plus
				// their own heuristic.
				weightSoFar -= Vector3.Distance (waypoints[currentNode].transform.position,waypoints[endPoint].transform.position);
			}
			
			//compare children of closed set to determine the next start node
			for(int i = 0; i < connectionsDict[currentNode].children.Count; i++)
			{
				//if child not in closed nodes
				if(closedNodes.nodeExists(connectionsDict[currentNode].children[i]) < 0)
				{

					//if already in open nodes, compare the new value with the exsisting values
					int check = openNodes.nodeExists(connectionsDict[currentNode].children[i]);
					if(check >= 0)
					{
						openNodes.compareAndModify(check,currentNode,
						                           weightSoFar + connectionsDict[currentNode].Weight[i] + 
						                           Vector3.Distance(waypoints[connectionsDict[currentNode].children[i]].transform.position,
						                                            waypoints[endPoint].transform.position));
					}
					else{
						float weight = connectionsDict[currentNode].Weight[i];
						float distance = Vector3.Distance(waypoints[connectionsDict[currentNode].children[i]].transform.position,
						                                  waypoints[endPoint].transform.position);
						openNodes.addNode(weightSoFar + weight + distance,currentNode,connectionsDict[currentNode].children[i]);
					}
				}
			}
			
			//next node is the cheapest in the open node set
			currentNode = openNodes.cheapestNode();
			//open set empty: the end can't be reached, no path
			if (currentNode == -1) { return wayPoints; }
		}
		//add the end node to the stack
		int endPointNodeIndex = openNodes.nodeExists (currentNode);
		int endPointParent = openNodes.waypointParent (endPointNodeIndex);
		closedNodes.addNode (weightSoFar, endPointParent, currentNode);
		
		//backtrack through the closed nodes set adding the nodes to the stack
		while (currentNode != startPoint) {
			// Follows parent links back to startPoint; popping the stack then gives start-to-end
			// order.
			wayPoints.Push (currentNode);
			int check = closedNodes.nodeExists(currentNode);
			currentNode = closedNodes.waypointParent(check);
		}
		//add startpoint
		wayPoints.Push(currentNode);
		
		return wayPoints;
	}
}
