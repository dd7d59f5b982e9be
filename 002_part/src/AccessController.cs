/*
 * On start one random keycard is shown; picking it up hides one random lock and then this object.
 */
using UnityEngine;

public class AccessController : MonoBehaviour {

	public GameObject[] keyCards;
	public GameObject[] locks;

	public void Start()
	{
		int selection = 0;
		// With one entry, index 0 is used without calling Random.Range.
		if (keyCards.Length > 1) {
			selection = Random.Range (0, keyCards.Length);
		} 
		keyCards[selection].SetActive(true);
	}

	public void PickUp(){
		// Randomly choose the locker which will open.
		int selection = 0;
		if(locks.Length > 1)
		{
			selection = Random.Range(0, locks.Length);
		}
		locks[selection].SetActive(false);
		gameObject.SetActive(false);
	}
}
