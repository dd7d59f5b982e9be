using UnityEngine;

public class soundEnviroTrig : MonoBehaviour {
	
	/// <summary>
	/// This tracks the flag's own toggle, not soundClip.isPlaying. A clip that ends by itself is
	/// still treated as playing.
	/// </summary>
	bool soundPlaying = false;
	
	//Audio source is assigned to script on prefab
	public AudioSource soundClip;
	
	void OnTriggerEnter( Collider other ){
		if( other.tag != "Player" )
			return;
		
		playSound();
	}
	
	void OnTriggerExit( Collider other ){
		if( other.tag != "Player" )
			return;
		
		playSound();
	}
	
	/// <summary>
	/// Each player enter or exit flips the clip between play and stop.
	/// </summary>
	private void playSound(){
		//trigger audio source in audio source
		//determine if the sound is playing
		if(soundPlaying == false){
			//play sound
			soundPlaying = true;
			soundClip.Play ();
		}else{
			//stop sound
			soundPlaying = false;
			soundClip.Stop ();
		}
	}
}
