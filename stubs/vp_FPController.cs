// Stand-in for the first-person controller package's character controller on the player. It does
// not move the player; Stop only records that the controller was stopped.
using UnityEngine;

public class vp_FPController : MonoBehaviour {
	public bool stopped;

	public void Stop() {
		stopped = true;
	}
}
