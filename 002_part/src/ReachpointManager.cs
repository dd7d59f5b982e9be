using UnityEngine;

public class ReachpointManager : MonoBehaviour {

	/// <summary>
	/// With no children it returns (-200,-200,-200) as a no-point value; with one, that child.
	/// </summary>
	public Vector3 whichSide(Vector3 aiPosition){
		if (transform.childCount < 1) {
			return new Vector3(-200,-200,-200);
		} else if(transform.childCount == 1 || transform.InverseTransformPoint(aiPosition).x > 0 ) {
			return transform.GetChild(0).position;
		} else {
			return transform.GetChild(1).position;
		}
	}
}
