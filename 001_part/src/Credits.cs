/*
 * Hides individual credit entries on demand and restores them all when leaving the credits screen.
 * Each per-person method deactivates one assigned GameObject. returnMain reactivates all seven so
 * the next visit starts with a full list, then hands control to the MainMenu component on
 * mainMenuController.
 */
using System;
using UnityEngine;

[Serializable]
public class Credits : MonoBehaviour {
 public GameObject mainMenuController;
 public GameObject maddycreditObject;
 public GameObject jamescreditObject;
 public GameObject jacobcreditObject;
 public GameObject rorycreditObject;
 public GameObject ghoulcreditObject;
 public GameObject bencreditObject;
 public GameObject coffeecreditObject;
public void maddydissapear(){ 
maddycreditObject.SetActive(false);

}
public void jamesdissapear(){
jamescreditObject.SetActive(false);

}
public void jacobdissapear(){
jacobcreditObject.SetActive(false);

}
public void rorydissapear(){
rorycreditObject.SetActive(false);

}
public void ghouldissapear(){
ghoulcreditObject.SetActive(false);

}
public void bendissapear(){
bencreditObject.SetActive(false);

}
public void coffeedissapear(){
coffeecreditObject.SetActive(false);

}
/// <summary>
/// Every credit field must be assigned, or the reactivation line for a missing entry throws before
/// the menu is shown.
/// </summary>
public void returnMain() {
maddycreditObject.SetActive(true);
jamescreditObject.SetActive(true);
jacobcreditObject.SetActive(true);
rorycreditObject.SetActive(true);
ghoulcreditObject.SetActive(true);
bencreditObject.SetActive(true);
coffeecreditObject.SetActive(true);
mainMenuController.GetComponent<MainMenu>().MainMenu();

}
}
