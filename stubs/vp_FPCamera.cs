// Stand-in for the first-person controller package's camera script: a behaviour that the game
// disables when the player dies.
using UnityEngine;

public class vp_FPCamera : MonoBehaviour {
}
