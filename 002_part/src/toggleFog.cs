/*
 * When the player leaves this trigger, it turns emission of two particle systems under the
 * player's first child on if entrance is set, otherwise off.
 */
using UnityEngine;

public class toggleFog : MonoBehaviour {
	
	public bool entrance;
	
	void OnTriggerExit( Collider other ){
		
		if( other.tag != "Player" )
			return;
		
		if(entrance){
			//Particle Reference
			other.transform.GetChild(0).GetChild(2).GetComponent<ParticleSystem>().enableEmission = true;
			other.transform.GetChild(0).GetChild(3).GetComponent<ParticleSystem>().enableEmission = true;
		}else{
			//Particle Reference
			other.transform.GetChild(0).GetChild(2).GetComponent<ParticleSystem>().enableEmission = false;
			other.transform.GetChild(0).GetChild(3).GetComponent<ParticleSystem>().enableEmission = false;
		}
	}
}
