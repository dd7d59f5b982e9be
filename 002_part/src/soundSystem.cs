/*
 * Plays a named clip on soundPlayer by finding the name in clipStrings and using the same index in
 * sounds, and setting test plays testSound on the next frame.
 */
using UnityEngine;

public class soundSystem : MonoBehaviour {
	
	public AudioClip[] sounds;
	public string[] clipStrings;
	public AudioSource soundPlayer;
	
	public string testSound;
	public bool test;
	public bool loop;
	
	public void playSound( string i, bool looping )
	{
		
		//find sound in array and pass sound
		soundPlayer.clip = sounds[soundIndex(i)];
		soundPlayer.loop = looping;
		// Pitch goes back to 1 so an earlier speed does not carry over.
		soundPlayer.pitch = 1.0f;
		soundPlayer.Play();
	}
	
	public void playSound( string i , float speed, bool looping )
	{	
		
		//find sound in array and pass sound
		soundPlayer.clip = sounds[soundIndex(i)];
		soundPlayer.loop = looping;
		soundPlayer.pitch = speed;
		soundPlayer.Play();
	}
	
	/// <summary>
	/// A name that is not found gives index 0, so the first clip plays.
	/// </summary>
	private int soundIndex( string i ){
		
		int placement = 0;
		
		for ( int j = 0; j < clipStrings.Length; j++ ){
			if(clipStrings[j] == i ){
				placement = j;
				break;
			}
		}
		
		return placement;
	}
	
	void Update() {
		if(test == true){
			playSound (testSound, loop);
			// Clearing test keeps the sound from restarting every frame.
			test = false;
		}
	}
}
