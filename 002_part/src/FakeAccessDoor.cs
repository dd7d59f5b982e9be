using UnityEngine;
using System.Collections;

public class FakeAccessDoor : OpsReceiver {
	
	/// <summary>
	/// Awake overwrites any Inspector value with this object's Animator.
	/// </summary>
	public Animator anim;
	private int doorOpenAnimId;
	private bool doorisOpen;
	public bool doorIsCycling;
	
	void Awake()
	{
		anim = GetComponent<Animator>();
		doorOpenAnimId = Animator.StringToHash("DoorOpen");
		
		doorisOpen = false;
	}
	
	IEnumerator doorCycle()
	{
		doorIsCycling = true;
		// Runs the animator at three times normal speed while cycling.
		anim.speed = 3;
		audio.Play();
		while(doorIsCycling){
			// the fake access panel cycles infinitely
			OpenDoor();
			if(anim.animation["Open"].enabled){
				CloseDoor();
				if(doorIsCycling == false){
					CloseDoor();
				}
			}
			// one pass a frame, so the game runs on while the door cycles
			yield return null;
		}
	}
	
	void OpenDoor()
	{
		anim.SetBool(doorOpenAnimId, true);
		doorisOpen = true;
	}
	
	void CloseDoor()
	{
		anim.SetBool(doorOpenAnimId, false);
		doorisOpen = false;
	}
	
	/// <summary>
	/// If the door counts as open, activation only clears doorIsCycling instead of starting a
	/// cycle.
	/// </summary>
	public override void OnPanelActivated()
	{
		if(!doorisOpen)
		{
			StartCoroutine(doorCycle());
		} else
		{
			doorIsCycling = false;
		}
	}
}
