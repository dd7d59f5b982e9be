/*
 * Shows one random key object at start, then hides it along with this object when picked up.
 */
using UnityEngine;

public class CollectKey : MonoBehaviour {
	public GameObject[] keyObject;
	private int selection;
	public void Start()
	{
		// With one entry none is activated here, but selection stays 0, so PickUp hides entry 0.
		if (keyObject.Length > 1) {
						selection = Random.Range (0, keyObject.Length);
						keyObject[selection].SetActive(true);
				
		}
	}
	public void PickUp(){
		keyObject[selection].SetActive(false);
		gameObject.SetActive (false);
	}
}
