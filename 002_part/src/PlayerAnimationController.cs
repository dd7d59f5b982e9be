using UnityEngine;

/// <summary>
/// On the player: shows or hides the veins and the watch, and pushes the player back from a hit.
/// </summary>
public class PlayerAnimationController : MonoBehaviour {

	public GameObject veins;
	public GameObject watch;
	public float knockBackDistance = 1.0f;

	public void SetVeinsVisible(bool visible)
	{
		veins.SetActive(visible);
	}

	public void SetWatchVisible(bool visible)
	{
		watch.SetActive(visible);
	}

	/// <summary>
	/// Moves the player along the ground away from the position the hit came from.
	/// </summary>
	public void KnockBack(Vector3 hitPosition)
	{
		Vector3 away = transform.position - hitPosition;
		away.y = 0;
		transform.position += away.normalized * knockBackDistance;
	}
}
