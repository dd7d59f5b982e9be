/*
 * Menu buttons call these methods to show the loading overlay and then load a scene by build index
 * (1 to 5), or to return to the main menu through the MainMenu component on mainMenuController.
 */
using System;
using UnityEngine;

[Serializable]
public class Loadingscreen : MonoBehaviour {
 public GameObject mainMenuController; 
 public GameObject loadingscreen;
public void mainMenu(){
mainMenuController.GetComponent<MainMenu>().MainMenu();


}
public void containerload(){

loadingind();
Application.LoadLevel(5);

}
public void shellload(){

loadingind();
Application.LoadLevel(4);
}
public void kitchenLoad(){

loadingind();
Application.LoadLevel(1);
}
public void garageLoad(){
loadingind();
Application.LoadLevel(3);
}
public void supplyLoad(){
loadingind();
Application.LoadLevel(2);
}

public void returnMain(){
mainMenuController.GetComponent<MainMenu>().MainMenu();
}
public void loadingind() {

loadingscreen.SetActive(true);

}
}
