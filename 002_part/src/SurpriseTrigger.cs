/*
 * On Player entry, shows surprise objects, enables moveItmoveIt on moving objects, frees dropping
 * objects' rigidbody constraints, then deactivates itself.
 */
using UnityEngine;

public class SurpriseTrigger : MonoBehaviour {
	/// <summary>
	/// Keeps objectAppear to one run even if the trigger is reactivated later.
	/// </summary>
	private bool triggered=false;
	public GameObject[] surpriseObject;
	public GameObject[] movingObjects;
	public GameObject[] droppingObjects;
	void OnTriggerEnter(Collider other){
		if(other.tag != "Player") return;
		if(surpriseObject.Length>0)objectAppear ();
		if(movingObjects.Length>0)moveObject();
		if(droppingObjects.Length>0)constraintRelease();
		// While inactive it gets no further trigger callbacks.
		gameObject.SetActive(false);
	}
	
	void objectAppear(){
		if(!triggered){
			triggered=true;
			foreach(GameObject item in surpriseObject){
				item.SetActive(true);
			}
		}
	}

	void moveObject(){
		foreach(GameObject item in movingObjects){
			item.GetComponent<moveItmoveIt>().enabled=true;
		}
	}
	void constraintRelease(){
		foreach(GameObject item in droppingObjects){
			item.rigidbody.constraints=RigidbodyConstraints.None;
		}
	}
}
