using UnityEngine;

/// <summary>
/// The menu scene's controller. MainMenu() brings the menu back to its main screen.
/// </summary>
[System.Serializable]
public class MainMenu : MenuScreens {
}

/// <summary>
/// The screens of the menu scene. MainMenu() lives here because a member can't be named like its
/// own class; MainMenu inherits it, so callers and button messages reach it there.
/// </summary>
[System.Serializable]
public class MenuScreens : MonoBehaviour {

	//The screen shown when the menu opens
	public GameObject mainScreen;
	//Credits, level choice, loading indicator, scores and the other screens
	public GameObject[] otherScreens;

	/**
	 * Hide the other screens and show the main one
	 */
	public void MainMenu () {
		foreach (GameObject screen in otherScreens) screen.SetActive(false);
		mainScreen.SetActive(true);
	}
}
