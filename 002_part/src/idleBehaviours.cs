/*
 * Waits until the player is within activateDistance, then either follows a jump path that
 * createJump precomputes toward jumpTarget, or screams, switches to the NPC camera and starts
 * wandering. LateUpdate plays the mid-jump animation on the first downward step, and
 * beginWandering hands control to creeperOverlapS by disabling this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class idleBehaviours : MonoBehaviour {

	Queue<Vector3> jumpQueue;
	bool jumpStarted;
	bool fallStarted;
	bool landed; 
	bool wanderingStarted;
	public float seconds;
	public float animationSpeed;
	public GameObject jumpTarget;
	public bool jumpStart;
	public float activateDistance;

	private float oldY;
	private Transform gPlayer;
	private creeperOverlapS wanderingSystem;

	public aiAnimationController aiAnimations;

	private Transform body;

	void Start () {
		// Lowers the third child by half a unit until beginWandering resets it to zero.
		body = transform.GetChild(2);
		body.localPosition = new Vector3(0f,-0.5f,0f);
		wanderingSystem = gameObject.GetComponent<creeperOverlapS> ();
		gPlayer = GameObject.FindGameObjectWithTag ("Player").transform;
		if (jumpStart) {
			createJump ();
		}
	}

	void createJump () {
		transform.LookAt(new Vector3(jumpTarget.transform.position.x,transform.position.y,jumpTarget.transform.position.z));
		jumpQueue = new Queue<Vector3> ();
		float totalTime = 60f * seconds;
		float distanceFromPlatform =  jumpTarget.transform.position.y - transform.position.y;
		float distance = Vector2.Distance (new Vector2 (transform.position.x, transform.position.z), new Vector2 (jumpTarget.transform.position.x, jumpTarget.transform.position.z));
		// The angle sweeps from 45 to 180 degrees while the forward offset grows linearly to the
		// horizontal distance.
		float unitAngle = 135 /  totalTime;
		float unitMagnitude = distance /  totalTime;
		float poopSomeMagnitude = 0f;
		float jumpMagnitude = 45f;
		while (totalTime >= 0f) 
		{
			// Height is -(100/70)·d·sin(angle) + d, where d is the target height minus this
			// object's height: at 45 degrees it is about 0, and at 180 degrees it is exactly d.
			// Dividing by scale undoes the scaling that TransformPoint applies.
			Vector3 jterp = transform.TransformPoint(new Vector3(0f, ((distanceFromPlatform*-1f + distanceFromPlatform*-1f/70 * 30) * Mathf.Sin(jumpMagnitude * Mathf.Deg2Rad) + distanceFromPlatform) / transform.localScale.y, poopSomeMagnitude / transform.localScale.z));
			Debug.DrawLine(transform.position,jterp);
			jumpQueue.Enqueue(jterp);
			totalTime--;
			jumpMagnitude += unitAngle;
			poopSomeMagnitude += unitMagnitude;
		}
		jumpTarget.SetActive (false);
	}

	void Update () {
		if (Vector3.Distance (transform.position, gPlayer.position) <= activateDistance) {
			if (jumpStart && !jumpStarted) {
				jumpStarted = true;
			} else if (!jumpStarted && !wanderingStarted) {
				wanderingStarted = true;
				aiAnimations.scream ();
				GetComponent<SwitchPerspective>().SwitchToNPCCamera();
				StartCoroutine (beginWandering ());
			} 
		}
		if (jumpStarted) { //only jump when activated
			aiAnimations.startjump ();
			if (jumpQueue.Count > 0) {
				oldY = transform.position.y;
				// One precomputed point per frame; seconds = 1 gives 61 points, since the loop
				// runs while totalTime >= 0.
				transform.position = jumpQueue.Dequeue ();
			} else if (!landed) {
				aiAnimations.landJump();
				landed = true;
				StartCoroutine (beginWandering());
			}
		}
	}

	void LateUpdate () {
		if (jumpStarted && !fallStarted) {
			if (oldY > transform.position.y) {
				fallStarted = true;
				aiAnimations.midJump ();
			}
		}
	}

	IEnumerator beginWandering () {
		yield return new WaitForSeconds (1f);
		body.localPosition = new Vector3(0f, 0f, 0f);
		enabled = false;
		wanderingSystem.enabled = true;
	}
}
