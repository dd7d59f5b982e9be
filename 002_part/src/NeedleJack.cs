/*
 * Runs a timed pump cycle when its ops panel is activated. StartCycle turns on the sound, the
 * staggered lights and the needle animation, stops the gas, opens an optional door and starts the
 * GameController timer. Update counts timeLeft down, and once it drops below zero, StopPump
 * reverses each step, re-enables the panel through ResetPanel and restores timeLeft.
 */
using UnityEngine;
using System.Collections;

public class NeedleJack : OpsReceiver {
       
	public Light[] lights;
	public ParticleSystem gasEmitter;
	public GameObject accessDoor;

	public float delayBetweenLights = 2f;
	public float defaultTimeLeft = 20f;
    public bool needleOn;
    public float timeLeft;

    protected virtual void Awake()
    {
		timeLeft = defaultTimeLeft;
    }

    public override void OnPanelActivated()
    {
        StartCycle();
    }
    
    public void StartCycle()
    {
        // Activations during a running cycle are ignored.
        if (!needleOn) {
			needleOn = true;
			GameObject gameController = GameObject.Find ("GameController");
			gameController.GetComponent<GameController>().StartTimer(defaultTimeLeft);
			StartPump();
		}
    }

    void Update()
    {
        if(needleOn)
        {
            timeLeft -= Time.deltaTime;
        }

        // StopPump sets timeLeft back to defaultTimeLeft, so this check fires once per cycle.
        if(timeLeft < 0)
        {
            needleOn = false;
            StopPump();
        }
    }

    void StartPump()
    {
		// Turn on pump noise
		GetComponent<AudioSource>().Play();
		
		// Turn on lights
        for(int i = 0; i < lights.Length; i++)
        {
			// Light i switches on after delayBetweenLights * i seconds; with a delay of 2 and
			// three lights, they switch on at 0, 2 and 4 seconds.
			StartCoroutine(LightDelay( lights[i], (delayBetweenLights * i) ));
        }
		
		// Pull out needle
		GetComponent<Animator>().enabled = true;

		gasEmitter.enableEmission = false;

        if(accessDoor != null)
        {
            accessDoor.GetComponent<AccessDoor>().OpenDoor();
        }
    }

    public void StopPump()
    {
		// turn off lights
		for(int i = 0; i < lights.Length; i++)
		{ 
                    		StartCoroutine(LightDelay(lights[i], (delayBetweenLights * i), false));
		}
		// put in needle
		GetComponent<Animator>().enabled = false;
	
		//turn on gas
		gasEmitter.enableEmission = true;

        //close access door
        if(accessDoor != null)
        {
            accessDoor.GetComponent<AccessDoor>().CloseDoor();
        }
		
		// This lets the linked OpsPanel accept another activation.
		ResetPanel();

        timeLeft = defaultTimeLeft;
        GameObject gameController = GameObject.Find("GameController");
        gameController.GetComponent<GameController>().SetTimerEnabled(false);
    }

    IEnumerator LightDelay(Light light, float delay, bool enabled = true)
    {
        yield return new WaitForSeconds(delay);
        light.enabled = enabled;
    }

}
