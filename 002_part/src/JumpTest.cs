/*
 * Precomputes an arc of positions from this object toward jumpTarget, then moves through them one
 * per frame while testJump is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JumpTest : MonoBehaviour {

	public int seconds;
	public GameObject jumpTarget;
	public bool testJump;

	private Queue<Vector3> jumpQueue;

	void Start () {
		// Facing the target at this object's own height makes local z point horizontally at it,
		// which the forward offsets below rely on.
		transform.LookAt(new Vector3 (jumpTarget.transform.position.x, transform.position.y, jumpTarget.transform.position.z));
		jumpQueue = new Queue<Vector3>();

		// This assumes 60 frames a second. The loop runs while the count is at least 0, so seconds
		// 2 gives 121 points.
		int framesRemaining = 60 * seconds;
		float heightDifference = jumpTarget.transform.position.y - transform.position.y;
		float distance = Vector2.Distance (new Vector2(transform.position.x, transform.position.z), new Vector2(jumpTarget.transform.position.x, jumpTarget.transform.position.z));

		float deltaArcDegrees = 135f / framesRemaining;
		float deltaDistance = distance / framesRemaining;
		float delta = 0f;
		float arcDegrees = 45f;

		while(framesRemaining >= 0)
		{
			// With h as the height difference, local height is h minus 10/7 h times the sine of
			// the angle. The angle runs from 45 to 180 degrees, so the path ends at h. Dividing by
			// localScale cancels TransformPoint's scaling.
			Vector3 to = transform.TransformPoint(new Vector3(0, (((heightDifference * -1f) + ((heightDifference * -1f) / 70f * 30f)) * Mathf.Sin(arcDegrees * Mathf.Deg2Rad) + heightDifference) / transform.localScale.y, delta / transform.localScale.z));

			// debug
			Debug.DrawLine (transform.position, to);

			jumpQueue.Enqueue(to);

			framesRemaining--;
			arcDegrees = arcDegrees + deltaArcDegrees;
			delta = delta + deltaDistance;
		}
	}

	void Update () {
		if(testJump)
		{
			if(jumpQueue.Count > 0)
			{
				transform.position = jumpQueue.Dequeue();
			}
			else{
				testJump = false;
			}
		}
	}
}
