// Stand-in for the frost image effect on the player's camera. An image effect only draws, so this
// keeps the amount that the game sets.
using UnityEngine;

public class FrostEffect : MonoBehaviour {
	public float FrostAmount;
}
