using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Flood-fills a grid of waypoints from the start point, stepping diameter/2 in four directions
/// while in bounds, unvisited and unobstructed.
/// </summary>
public class wyapointGen : MonoBehaviour {
		
	//screen boundaries for spawnpoints
	public int minX;
	public int minY;
	public int maxX;
	public int maxY;
	public int startX;
	public int startY;
	//diameter of spread
	public int diameter;
	//height to spawn waypoints
	public int height;
	//prefab for waypoints
	public Transform waypoint;
	public Transform pathController;
	private waypointManagement pathing;
	//spawned waypoints
	public Transform banana;
	
	/// <summary>
	/// Positions are kept in half units, rounded to whole ones, so float drift does not break the
	/// visited check.
	/// </summary>
	private List<Vector3> created = new List<Vector3> ();
	/// <summary>
	/// Grid points still to spawn, the next one last: x, y and, in z, the direction they are
	/// reached from.
	/// </summary>
	private List<Vector3> pending = new List<Vector3> ();
	
	// Use this for initialization
	void Start () {
		//show area searched
		Debug.DrawLine (new Vector3 (minX, 10, minY), new Vector3 (minX, 10, maxY), Color.blue, 100.0f, true);
		Debug.DrawLine (new Vector3 (minX, 10, maxY), new Vector3 (maxX, 10, maxY), Color.blue, 100.0f, true);
		Debug.DrawLine (new Vector3 (maxX, 10, maxY), new Vector3 (maxX, 10, minY), Color.blue, 100.0f, true);
		Debug.DrawLine (new Vector3 (maxX, 10, minY), new Vector3 (minX, 10, minY), Color.blue, 100.0f, true);
		//cache pathController

		pathing = pathController.GetComponent<waypointManagement> ();
		
		//grid spawn, a point at a time, so a large grid does not run out of stack
		spawnGrid (startX, startY,0);
		while (pending.Count > 0) {
			Vector3 next = pending[pending.Count - 1];
			pending.RemoveAt (pending.Count - 1);
			spawnGrid (next.x, next.y, (int)next.z);
		}
	}
	
	void spawnGrid(float currentX, float currentY, int incomingConnecion)
	{
		//a point can be queued from two sides before it is spawned
		if (created.Contains (new Vector3 (Mathf.RoundToInt(2 * currentX), height, Mathf.RoundToInt(2 * currentY)))) return;
		//each point found here goes in before the ones found before it, so they spawn in the order found
		int found = pending.Count;
		//the object to spawn
		banana = Instantiate (waypoint, new Vector3 (currentX, height, currentY), Quaternion.identity) as Transform;
		
		//show area searched
		Debug.DrawLine (new Vector3 (minX, 10, minY), new Vector3 (minX, 10, maxY), Color.blue, 100.0f, true);
		Debug.DrawLine (new Vector3 (minX, 10, maxY), new Vector3 (maxX, 10, maxY), Color.blue, 100.0f, true);
		Debug.DrawLine (new Vector3 (maxX, 10, maxY), new Vector3 (maxX, 10, minY), Color.blue, 100.0f, true);
		Debug.DrawLine (new Vector3 (maxX, 10, minY), new Vector3 (minX, 10, minY), Color.blue, 100.0f, true);
        
		//add object to spawn list in the waypoint management script
		pathing.waypointList.Add(banana.gameObject);
		created.Add (new Vector3 ((int)Mathf.RoundToInt(2 * currentX), height, (int)Mathf.RoundToInt(2 * currentY)));
		
		//spawn the object in a new grid position from 2 random points around the spawn point
		float angle1 = 1.5707964f;
		
		float angle2 = 6.2831855f;
		
		float angle3 = 4.712389f;
		
		float angle4 = 3.1415927f;
		
		//break out vector3 for each angle calculation
		float horizTemp1 = Mathf.Sin(angle1) * (0.5f * diameter);
		float vertTemp1 = Mathf.Cos(angle1) * (0.5f * diameter);
		
		float horizTemp2 = Mathf.Sin(angle2) * (0.5f * diameter);
		float vertTemp2 = Mathf.Cos(angle2) * (0.5f * diameter);
		
		float horizTemp3 = Mathf.Sin(angle3) * (0.5f * diameter);
		float vertTemp3 = Mathf.Cos(angle3) * (0.5f * diameter);
		
		float horizTemp4 = Mathf.Sin(angle4) * (0.5f * diameter);
		float vertTemp4 = Mathf.Cos(angle4) * (0.5f * diameter);
		
		//if the new location is not out of bounds, hasnt been spawned before and isnt close to any obstacles. 
		//spawn another grid otherwise stop that branch
		if (!(incomingConnecion == 3) && currentX+horizTemp1 >= minX && currentX+horizTemp1 <= maxX && currentY+vertTemp1 >= minY && currentY+vertTemp1 <= maxY && !created.Contains(new Vector3(Mathf.RoundToInt(2 * (currentX+horizTemp1)),height,Mathf.RoundToInt(2 * (currentY+vertTemp1)))) && !Physics.Linecast (new Vector3 (currentX, height, currentY), new Vector3 (currentX + horizTemp1, height, currentY + vertTemp1),256) && !Physics.Linecast (new Vector3 (currentX, height, currentY), new Vector3 (currentX + horizTemp1, height, currentY + vertTemp1),512))
			
		{
			Debug.DrawLine (new Vector3 (currentX, height, currentY), new Vector3 (currentX + horizTemp1, height, currentY + vertTemp1), Color.blue);//draw a debug line
			pending.Insert(found, new Vector3(currentX+horizTemp1,currentY+vertTemp1,1)); //coming from direciton 1 ie down the screen
		}
		if (!(incomingConnecion == 1) && currentX+horizTemp3 >= minX && currentX+horizTemp3 <= maxX && currentY+vertTemp3 >= minY && currentY+vertTemp3 <= maxY && !created.Contains(new Vector3(Mathf.RoundToInt(2 * (currentX+horizTemp3)),height,Mathf.RoundToInt(2 * (currentY+vertTemp3)))) && !Physics.Linecast (new Vector3 (currentX, height, currentY), new Vector3 (currentX + horizTemp3, height, currentY + vertTemp3),256) && !Physics.Linecast (new Vector3 (currentX, height, currentY), new Vector3 (currentX + horizTemp3, height, currentY + vertTemp3),512))
		{
			Debug.DrawLine(new Vector3 (currentX, height, currentY), new Vector3 (currentX + horizTemp3, height, currentY + vertTemp3),Color.yellow);//draw a debug line
			pending.Insert (found, new Vector3(currentX+horizTemp3,currentY+vertTemp3,3));//coming from direciton 3 ie we are going up the screen
		}
		if (!(incomingConnecion == 2) && currentX+horizTemp2 >= minX && currentX+horizTemp2 <= maxX && currentY+vertTemp2 >= minY && currentY+vertTemp2 <= maxY && !created.Contains(new Vector3(Mathf.RoundToInt(2 * (currentX+horizTemp2)),height,Mathf.RoundToInt(2 * (currentY+vertTemp2)))) && !Physics.Linecast (new Vector3 (currentX, height, currentY), new Vector3 (currentX + horizTemp2, height, currentY + vertTemp2),256) && !Physics.Linecast (new Vector3 (currentX, height, currentY), new Vector3 (currentX + horizTemp2, height, currentY + vertTemp2),512))
		{
			Debug.DrawLine(new Vector3 (currentX, height, currentY), new Vector3 (currentX + horizTemp2, height, currentY + vertTemp2),Color.green);//draw a debug line
			pending.Insert (found, new Vector3(currentX+horizTemp2,currentY+vertTemp2,4));//coming from direciton 4 going move right on the screen
		}
		if (!(incomingConnecion == 4) && currentX+horizTemp4 >= minX && currentX+horizTemp4 <= maxX && currentY+vertTemp4 >= minY && currentY+vertTemp4 <= maxY && !created.Contains(new Vector3(Mathf.RoundToInt(2 * (currentX+horizTemp4)),height,Mathf.RoundToInt(2 * (currentY+vertTemp4)))) && !Physics.Linecast (new Vector3 (currentX, height, currentY), new Vector3 (currentX + horizTemp4, height, currentY + vertTemp4),256) && !Physics.Linecast (new Vector3 (currentX, height, currentY), new Vector3 (currentX + horizTemp4, height, currentY + vertTemp4),512))
		{
			Debug.DrawLine(new Vector3 (currentX, height, currentY), new Vector3 (currentX + horizTemp4, height, currentY + vertTemp4),Color.red);//draw a debug line
			pending.Insert (found, new Vector3(currentX+horizTemp4,currentY+vertTemp4,2));//coming from direciton 2 going move left on the screen
		}
	}
	
}
