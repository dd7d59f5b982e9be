/*
 * Pulses the material's alpha along a sine wave. Steps come less often as the player comes closer.
 * stop sets the alpha to fully opaque and halts pulsing until start is called.
 */
using UnityEngine;

public class fade : MonoBehaviour {

	public float zFix;
	private Transform player;
	public float timeToWait;
	public float timewaited;
	bool on = true;
	// Use this for initialization
	void Start () {
		zFix += Random.Range(0f,2f);
		player = GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(on){
						if (timeToWait <= timewaited) {
								zFix = zFix + 0.06f;
								timewaited =  0;
		renderer.material.color = new Color (renderer.material.color.r,renderer.material.color.g,renderer.material.color.b,0.5f*Mathf.Sin(1+zFix)+0.7f);
						}
						// At 30 units the wait is one frame's time; at 40 or more units it is zero
						// or less, so a step happens every frame.
						timeToWait = Time.deltaTime*(40 - Vector3.Distance(transform.position,player.position))*.1f;
						timewaited += Time.deltaTime;
				}
	}

	public void stop(){
		renderer.material.color = new Color (renderer.material.color.r,renderer.material.color.g,renderer.material.color.b,1);
		on = false;
	}

	public void start(){
		on = true;
	}
}
