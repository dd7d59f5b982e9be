/*
 * Plays a scream and reveals the viscera objects the first time an object tagged Player enters
 * this trigger.
 */
using UnityEngine;

public class BodyParts : MonoBehaviour {

	private bool triggered;

	public GameObject[] viceraParts;

	private AudioSource screamSound;


	// Use this for initialization
	protected virtual void Awake () 
	{
		screamSound = GetComponent<AudioSource>();
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag != "Player")
			return;
		rollFilm ();
	}

	void rollFilm()
	{
		// The flag makes the effect fire only once, so later entries by the player do nothing.
		if(!triggered)
		{
			triggered = true;

			screamSound.Play();
			
			foreach(GameObject go in viceraParts)
			{
				go.SetActive(true);
			}

			Debug.Log("Screamer triggered");	
		}
	}
}
