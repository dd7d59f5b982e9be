// Stand-in for the first-person controller package's damage receiver on the player: the Damage
// message lowers the player's health.
using UnityEngine;

public class vp_PlayerDamageHandler : MonoBehaviour {
	public float CurrentHealth = 1f;

	public void Damage(float damage) {
		CurrentHealth -= damage;
	}
}
