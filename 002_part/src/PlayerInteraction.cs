using UnityEngine;

/// <summary>
/// On the player: a left click uses what the player's camera looks at within reach, activating a
/// panel or picking up a card or key.
/// </summary>
public class PlayerInteraction : MonoBehaviour {

	public Camera playerCamera;
	public float reach = 2.0f;

	void Update () 
	{
		RaycastHit hit;
		if(Input.GetMouseButtonDown(0) && Physics.Raycast(playerCamera.transform.position, playerCamera.transform.forward, out hit, reach))
		{
			hit.collider.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
			hit.collider.SendMessage("PickUp", SendMessageOptions.DontRequireReceiver);
		}
	}
}
