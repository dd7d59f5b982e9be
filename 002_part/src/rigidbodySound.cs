/*
 * Plays a random clip from clipList on each collision and logs the object's name.
 */
using UnityEngine;

public class rigidbodySound : MonoBehaviour {
	
	public AudioClip[] clipList;
	public float Control;
	private float impact;
	
	
	void OnCollisionEnter( Collision collision) {
		
			Debug.Log("Playing collision sound - "+gameObject.name);
			// Integer Random.Range excludes its upper bound.
			audio.clip = clipList[Random.Range(0,clipList.Length)];
			audio.Play();
	
	}
}
