/*
 * When a Player-tagged collider enters, shows the story screen, pauses time, forces and locks the
 * cursor and mutes the camera's listener.
 */
using UnityEngine;

public class StoryPopup : MonoBehaviour {
	public vp_FPInput enableMouse;
	public GameObject storyscreen;
	public GameObject playerCamera;
	public bool storyDisplay;
	

	void OnTriggerEnter(Collider other){
		if(other.tag != "Player") return;
		storyscreen.SetActive (true);
		Time.timeScale = 0;
		enableMouse.ForceCursor = true;
		Screen.lockCursor = true;
		playerCamera.GetComponent<AudioListener> ().enabled = false;
	}
}
