/*
 * Leaves the score screen by calling MainMenu on the controller's MainMenu component.
 */
using System;
using UnityEngine;

[Serializable]
public class scorescreen : MonoBehaviour {
 public GameObject mainMenuController; 
public void returnMain(){
mainMenuController.GetComponent<MainMenu>().MainMenu();


}
}
