/*
 * Switches the view between the player camera and an NPC camera. While the NPC view is on,
 * LateUpdate eases that camera toward the player camera and shows the player's veins whenever
 * "Tile" geometry blocks the line between them. Update, when picture-in-picture is set, moves the
 * NPC view into a small inset on the screen side matching its direction from the player.
 */
using UnityEngine;

public class SwitchPerspective : MonoBehaviour {
	
	public GameController gcontrol;
	public Camera playerCamera;
	public Camera npcCamera;
	public bool pictureInPicture;
	public PlayerAnimationController playerAnimCtrl;
	public bool keepPlayerCameraEnabled;
	public float lookAtDamping = 6;
	
	bool npcPerspective;
	private Transform player;
	
	
	void Start () {
		// The player transform is the player camera's parent; Update measures the NPC camera in
		// its local space.
		player = playerCamera.transform.parent;

		// Frozen so physics rotation does not fight LookAtPlayer.
		if (npcCamera.rigidbody)
			npcCamera.rigidbody.freezeRotation = true;
	}
	

	void LateUpdate () {
		if (npcPerspective)
		{
		LookAtPlayer();
			if(GetPlayerOccluded())
			{
                playerAnimCtrl.SetVeinsVisible(true);
			} else {
                playerAnimCtrl.SetVeinsVisible(false);
			}
		}
	}
	
	public void SwitchToNPCCamera() {
		if (!npcPerspective) {
			if (!keepPlayerCameraEnabled)
				playerCamera.camera.enabled = false;
			
			npcCamera.gameObject.SetActive(true);
			npcPerspective = true;
		}
	}
	
	public void SwitchBackToPlayer() {
		if (npcPerspective) {
			npcCamera.gameObject.SetActive(false);
			playerCamera.camera.enabled = true;
			npcPerspective = false;
			// The NPC camera's AudioListener is turned off when switching back.
			npcCamera.GetComponent<AudioListener>().enabled=false;
        }
	}
	
	void LookAtPlayer (){
		if(!playerCamera) return;
		
		Transform target = playerCamera.transform;

		Transform myTransform = npcCamera.transform;
		Quaternion rotation = Quaternion.LookRotation(target.position - myTransform.position);
		// At 60 fps with damping 6, each frame covers a tenth of the remaining angle.
		npcCamera.transform.rotation = Quaternion.Slerp(myTransform.rotation, rotation, Time.deltaTime * lookAtDamping);
	}
	
	
	bool GetPlayerOccluded () {
		if(!playerCamera) return false;
		
		return Physics.Linecast(npcCamera.transform.position, playerCamera.transform.position, 1 << LayerMask.NameToLayer("Tile"));
	}
	
	
	void Update () {
		if (pictureInPicture && npcPerspective)
		{
			Vector3 localPosition = player.InverseTransformPoint(npcCamera.transform.position);
			float angle = Vector2.Angle(Vector2.right, new Vector2(localPosition.x, localPosition.z));
			if (localPosition.z < 0)
			{
				// Angle alone spans 0–180, so points behind map to 180–360; local (0,-1) gives 90,
				// then 270.
				angle = angle * -1 + 360;
			}
	
			Vector2 auxVector2 = new Vector2(Mathf.Cos(angle * (Mathf.PI/180)), Mathf.Sin(angle * (Mathf.PI/180)));
			
			// The inset's centre is 0.5 plus a third of the direction: angle 0 gives x 0.83, right
			// middle.
			Rect newPos = new Rect(auxVector2.x/3 + 0.375f, auxVector2.y/3 + 0.375f, 0.25f, 0.25f);
			npcCamera.rect = newPos;
		}
	}
	
}
