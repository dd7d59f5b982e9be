using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Enemy AI. While action is true it wanders between waypoint nodes. When it spots the player it
/// switches to chasing, and it drops back to wandering when the chase fails.
/// </summary>
public class creeperOverlapS : MonoBehaviour {
	public float speed; 
	public float attackTime; 
	public float switchTime;
	public float followDistance;
	public float attackDistance;
	
	private bool releaseCamera = true;
	
	private float timeC;
	private float randomSpeed;
	
	private bool attacking;
	private bool swingComplete;
	private bool action;
	private bool okayToFollow;
	private bool paused;
	private bool reaching;
	
	public aiAnimationController aiAnimations;
	public waypointManagement waypointList;
	private Transform gPlayer;
	public GameController gControl;
	public wyapointGen mapArea;
	public fade flickering;
	
	private Vector3 fixedPosition;
	private Vector3 fixedplayer;
	
	private Quaternion hold;
	private Quaternion targetRot;
	
	private	RaycastHit aiBlocker = new RaycastHit();
	
	// Use this for initialization
	void Start () {
		okayToFollow = true;
		aiAnimations.walk ();
		gPlayer = GameObject.FindGameObjectWithTag ("Player").transform;
		swingComplete = true;
		action = true;
		timeC = Random.Range(0.0f,2.0f);
		randomSpeed = Random.Range (-1.0f, 1.0f);
	}
	
	// Update is called once per frame
	void Update () {
		
		//update position of creeper
		fixedPosition.Set( transform.position.x, transform.position.y-1.0f, transform.position.z );
		// Distances and line casts compare these offset points: the player is raised 2 units and
		// the enemy lowered 1. The transform origins are not used.
		fixedplayer.Set (gPlayer.position.x,gPlayer.position.y+2.0f, gPlayer.position.z);
		
		if(Input.GetKeyDown(KeyCode.Q)) {
			releaseCamera = false;
		} else if(Input.GetKeyUp(KeyCode.Q)) {
			releaseCamera = true;
		}
		
		flickering.enabled = !gControl.paused;
		
		// Speed is recomputed every frame from difficulty plus a per-instance offset in [-1, 1],
		// so any value set on speed is overwritten.
		speed = gControl.aiDifficulty+randomSpeed;
		
		hold = transform.rotation;
		
		// A wander or chase decision runs only when timeC runs out. Frames in between just turn
		// toward targetRot and move.
		if (timeC <= 0) {			                                                                                                               										if(action) {
				wander ();
			}else {
				fPlayer ();
			}
			// The delay shrinks as speed grows. For example, speed 3 gives 1/4 = 0.25 s plus up to
			// 0.5 s of random time.
			timeC = (1.0f/(speed+1.0f) + Random.Range(0.0f,0.5f));
		} else {
			timeC = timeC - Time.deltaTime;
		}
	
		if (Vector3.Distance(fixedPosition,fixedplayer) <= attackDistance ) {
			attacking = true; 
			//if last key has finish countdown
			if(swingComplete){
				//begin countdown and set attack to false once complete
				StartCoroutine(beginAttack ());
				// Only beginAttack sets this back, so at most one swing is pending at a time.
				swingComplete = false;
			}
		} else {
			attacking = false;
		}  
		
		if (!paused) {
			//rotate towards rotation point
			transform.rotation = Quaternion.Lerp (hold, targetRot, Time.deltaTime * speed);
			
			// The 0.1 sideways term follows sin of time, which makes the walk weave slightly.
			Vector3 forward = transform.TransformDirection (
				new Vector3 (Mathf.Sin (Time.time) * 0.1f, 0, 1.0f)
				) * speed;
			
			gameObject.GetComponent<CharacterController>().SimpleMove(forward);
			
		} 
	}
	
	//creeper action to follow player
	private void fPlayer() {
		//raycast block
		if (reaching) {
		}else if (Physics.Linecast (fixedPosition, fixedplayer,256)) {
			// A blocked line of sight ends the chase. The enemy screams, stands still for 5.23 s,
			// and cannot start a new chase for 3 s after that.
			okayToFollow = false;
			StartCoroutine(lostPlayer());
			gControl.StopChase(gameObject);
			flickering.start();
			aiAnimations.scream();
			paused = true;
			action = true;
		} else {
			Queue<Vector3> pathway =  waypointList.getPath (fixedPosition, fixedplayer);
			// The first two nodes are dropped and the third is steered toward. With no path the
			// queue holds only the two ends, and the player, in sight, is steered toward.
			pathway.Dequeue();pathway.Dequeue();
			
			Vector3 next = pathway.Count > 0 ? pathway.Dequeue() : fixedplayer;
			transform.LookAt( new Vector3(next.x, transform.position.y, next.z));
			
			targetRot = transform.rotation;
			
			
			// The chase also ends if the player is more than 3 units higher, leaves the map area,
			// or is more than 8 further nodes away.
			if (fixedplayer.y - fixedPosition.y > 3.0f || playerInSection () == false || pathway.Count > 8) {
				okayToFollow = false;
				StartCoroutine(lostPlayer());
				gControl.StopChase(gameObject);
				flickering.start();
				aiAnimations.scream();
				paused = true;
				action = true;
			}
		}
	}
	
	//creeper action to wander
	private void wander() {
		
		// A chase starts only if every test passes. The local z above -2 means the player is not
		// well behind the enemy.
		if (fixedplayer.y - fixedPosition.y < 5.0f && playerInSection() == true && okayToFollow == true && Vector3.Distance(fixedPosition,fixedplayer) <= followDistance && transform.InverseTransformPoint(fixedplayer).z > -2.0f && Physics.Linecast (fixedPosition, fixedplayer,262144) == false) {
			
			// Only the first chaser cuts to its camera.
			if(!gControl.beingChased()){
				gameObject.GetComponent<SwitchPerspective>().SwitchToNPCCamera();
			}
			
			aiAnimations.growl (switchTime);
			StartCoroutine(switchBack ());
			//flicker here
			flickering.stop();
			gControl.AddChase(gameObject);
			action = false;
		} 
		
		float tDeg = Random.Range(-1.20f, 1.20f); //This adds a random range for the creeper to walk to
		
		// tDeg is in radians, within about 69° of forward. The point lies 1/1.4 ≈ 0.71 units out
		// in local space.
		Vector3 tPos = transform.TransformPoint(Mathf.Sin(tDeg)/1.4f,0,Mathf.Cos(tDeg)/1.4f);
		//Mathf.Sin(tDeg)/1.4f ratio vector used to increase/decrease range more towards X/Z spectrums
		
		Debug.DrawLine (fixedPosition, tPos);
		
		Vector3 wander = waypointList.publicClosestNode(tPos); //This is a new way to have the amoeba creeper walk, in
		//iteration with the waypoint manager script.
		
		transform.LookAt(new Vector3( wander.x, transform.position.y, wander.z ));		
		targetRot = transform.rotation;
	}
	
	//will be used to determine if enemy can see player but player has escaped
	private bool playerInSection () {
		
		if (gPlayer.position.x > mapArea.minX && gPlayer.position.x < mapArea.maxX 
			&& gPlayer.position.z > mapArea.minY && gPlayer.position.z < mapArea.maxY) {
			return true;
		}
		return false;
	}
	
	//start wait for attack to function properly between hand attack
	private IEnumerator beginAttack () {
		// Waits three quarters of attackTime, then checks range and sight again before striking.
		yield return new WaitForSeconds (3.0f * attackTime / 4.0f);
		//if player still in range and there are no barriers attack
		if( attacking == true && !Physics.Linecast (fixedPosition, fixedplayer,256)){
			aiAnimations.backhand();
			gPlayer.GetComponent<PlayerAnimationController>().KnockBack(fixedPosition);
			gControl.playerHit();	//Goes to game manager
			swingComplete = true;
		}else{
			aiAnimations.Reach();
			swingComplete = true;
		}
	}
	
	//reset camera after CS
	private IEnumerator switchBack () {
		yield return new WaitForSeconds( switchTime );
		// While Q is held, the NPC camera stays on past switchTime, until Q is let go.
		while(!releaseCamera){
			yield return null;
		}
		gameObject.GetComponent<SwitchPerspective>().SwitchBackToPlayer();
	}
	
	private IEnumerator lostPlayer () {
		yield return new WaitForSeconds (5.23f);
		aiAnimations.walk();
		paused = false;
		StartCoroutine(allowFollow());
	}
	
	private IEnumerator allowFollow () {
		yield return new WaitForSeconds(3.0f);
		okayToFollow = true;
	}
	
}
