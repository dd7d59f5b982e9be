using UnityEngine;
using System.Collections;

public class majorSurpriseTrigger : MonoBehaviour {
	
	public GameObject[] scareObjects;
	public GameObject audioScare;
	
	/// <summary>
	/// One-shot trigger: only the player fires it, and once the scare has run it deactivates its
	/// own object.
	/// </summary>
	void OnTriggerEnter( Collider other ){
		
		if( other.tag != "Player" )
			return;
		
		//Trigger Release Scare
		ReleaseScare();
		
	}
	
	private void ReleaseScare(){
		//Trigger Audio Scene
		audioScare.audio.Play();
		
		StartCoroutine(waitdelay());

	}
	
	private IEnumerator waitdelay(){
		
		//Waiting for two seconds
		yield return new WaitForSeconds(2.0f);
		
		//Trigger Scene objects to fall
		foreach(GameObject go in scareObjects){
			//unpack constraint and allow it to fall
			go.rigidbody.constraints = RigidbodyConstraints.None;
		}
		
		//deactivate this trigger object
		this.gameObject.SetActive(false);
	}
}
