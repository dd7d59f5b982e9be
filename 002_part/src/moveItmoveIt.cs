using UnityEngine;

public class moveItmoveIt : MonoBehaviour {
	
	public Transform target;
	public float speed;

	
	// Update is called once per frame
	void Update () {
		
		// It heads for the target's x and z at its own height.
		Vector3 vTarget = new Vector3(target.position.x, transform.position.y, target.position.z);
		transform.position = Vector3.MoveTowards(transform.position,vTarget,speed * Time.deltaTime);
		
		// The component disables itself after one step, so each enable moves it at most speed ×
		// deltaTime.
		gameObject.GetComponent<moveItmoveIt>().enabled = false;
	}
}
