/*
 * Drives a door Animator's DoorOpen bool, toggling the door open or shut, with a sound each time,
 * whenever its ops panel is activated.
 */
using UnityEngine;

public class AccessDoor : OpsReceiver {

    private Animator anim;
    private int doorOpenAnimId;
    private bool doorisOpen;

    void Awake()
    {
        anim = GetComponent<Animator>();
        // Hashing the parameter name once lets each SetBool look it up by int instead of by
        // string.
        doorOpenAnimId = Animator.StringToHash("DoorOpen");

        doorisOpen = false;
    }

    public void OpenDoor()
    {
        anim.SetBool(doorOpenAnimId, true);
        doorisOpen = true;
        audio.Play();
    }

    public void CloseDoor()
    {
        anim.SetBool(doorOpenAnimId, false);
        doorisOpen = false;
        audio.Play();
    }

    public override void OnPanelActivated()
    {
        if(!doorisOpen)
        {
            OpenDoor();
        } else
        {
            CloseDoor();
        }
    }
}
