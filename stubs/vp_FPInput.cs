// Stand-in for the first-person controller package's input script on the player: it keeps the
// two switches that the game sets. The player is moved by the host, not by this script.
using UnityEngine;

public class vp_FPInput : MonoBehaviour {
	public bool ForceCursor;
	public bool AllowGameplayInput = true;
}
