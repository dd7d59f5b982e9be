/*
 * Each frame, zeroes the object's world Euler angles one axis at a time, so it holds no rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class NullRotation : MonoBehaviour {
public void Update () {
	Vector3 angles = transform.eulerAngles;
	angles.x = 0;
	transform.eulerAngles = angles;
	angles = transform.eulerAngles;
	angles.y = 0;
	transform.eulerAngles = angles;
	angles = transform.eulerAngles;
	angles.z = 0;
	transform.eulerAngles = angles;
}
}
