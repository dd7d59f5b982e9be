/*
 * Hides its single assigned credit object when disaapear is called.
 */
using System;
using UnityEngine;

[Serializable]
public class creditsDissapear : MonoBehaviour {
 public GameObject creditObject;
public void disaapear(){
creditObject.SetActive(false);

  }
}
