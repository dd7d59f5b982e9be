/*
 * Toggles a pause overlay with Escape and handles the pause menu's buttons. The paused flag
 * decides whether Escape pauses or resumes. Pausing shows the menu and unlocks the cursor.
 * Resuming relocks the cursor and hides both the menu and the controls diagram. ShowControls and
 * HideControls swap between the two panels without changing paused, so Escape still resumes from
 * the diagram.
 */
using System;
using UnityEngine;

[Serializable]
public class PauseMenu : MonoBehaviour {
public GameObject pauseMenu;
public GameObject controller;
public GameObject mainCamera;
public GameObject controlDiagram;

private bool paused = false;

public void Start()
{
	pauseMenu.SetActive(false);
}

public void Update() {
	if (Input.GetKeyUp(KeyCode.Escape)) {
		if (!paused) PauseGame();
		else ResumeGame();
	}
}

public void ReturnToMainMenu()
{
	Application.LoadLevel ("MainMenu"); 
}

public void QuitGame()
{
	Application.Quit();
	
	Application.LoadLevel (0);
}

public void Disable()
{
	pauseMenu.SetActive(false);
}

public void PauseGame()
{
	paused = true;
	pauseMenu.SetActive(true);
	Screen.lockCursor = false;
}

public void ResumeGame()
{
	paused = false;
	Screen.lockCursor = true;
	pauseMenu.SetActive(false);
	controlDiagram.SetActive(false);
	Disable();
}

public void ShowControls() {
	pauseMenu.SetActive(false);
	controlDiagram.SetActive(true);
}

public void HideControls() {
	controlDiagram.SetActive(false);
	pauseMenu.SetActive(true);
}
}
