/*
 * Shows the five saved scores for a level in textboxes, and can return to the main menu.
 */
using UnityEngine;

public class scoreMenu : MonoBehaviour {
	
	public GameObject mainMenuController;
	public GUIText[] textboxes;
	
	private void returnMain () {
		mainMenuController.GetComponent<MainMenu>().MainMenu();
	}
	
	private void loadScores(string levelName)
	{
		for (int i=0; i < 5; i++)
		{
			//check to see if score  exists yet
			if(PlayerPrefs.HasKey("Coffee Infused" + levelName + "score"+i) == false)
			{
				// A missing key is stored as 0 first, so the read below always finds a value.
				PlayerPrefs.SetFloat("Coffee Infused" + levelName + "score"+i,0);
			}
			textboxes[i].text = PlayerPrefs.GetFloat("Coffee Infused" + levelName + "score"+i).ToString ();
		}
	}
}
