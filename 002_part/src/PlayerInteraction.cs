using UnityEngine;

/// <summary>
/// On the player: a left click uses what the player's camera looks at within reach, activating a
/// panel or picking up a card or key. While the game is paused a click uses nothing.
/// </summary>
public class PlayerInteraction : MonoBehaviour {

	public Camera playerCamera;
	public float reach = 2.0f;

	void Update () 
	{
		RaycastHit hit;
		if(Time.timeScale > 0 && Input.GetMouseButtonDown(0) && Physics.Raycast(playerCamera.transform.position, playerCamera.transform.forward, out hit, reach))
		{
			hit.collider.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
			hit.collider.SendMessage("PickUp", SendMessageOptions.DontRequireReceiver);
		}
	}
}
