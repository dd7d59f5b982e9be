using System.Collections;
using System;
using UnityEngine;

/// <summary>
/// A button that toggles a list of options stacked above or below it. While the list is closed,
/// only selectedOption is shown, at the button's height.
/// </summary>
[Serializable]
[RequireComponent (typeof(GUITexture))]
public class DropDownMenu : MonoBehaviour  {

	//Array of all the choices available
	public DropDownOption[] options;
	//Option displayed and selected
	public DropDownOption selectedOption;
	//Drection choice
	public listDirection direction = listDirection.Down;
	//GameObject receiving the message
	public GameObject receiver;
	//Function to call with the selected option
	public string functionName = "";      
	//Check if the list is open
	private bool isListOpen = false;
		
	/**
	 * Init
	 */
	public virtual IEnumerator Start () {
		//Hide the drop down list
		HideList ();
		//Wait for scaling to find the right position 
		yield return typeof(WaitForEndOfFrame);
		//Show the selected option
		selectedOption.gameObject.guiTexture.enabled = true;
		//Align its Y position with this button
		Vector3 newPosition = selectedOption.gameObject.transform.position;
		// This repeats what HideList did, now a frame later so that scaling has run. Only Y moves,
		// and X stays where the option sits.
		newPosition.y = transform.position.y;
		selectedOption.gameObject.transform.position = newPosition;
		//Select its state to on in case it wasn't
		selectedOption.Select(true);
		//Send the function to the receiver
		NotifyReceiver();
		//If the AutoScale component is present rescale the selectedOption
		if (selectedOption.gameObject.GetComponent(typeof(AutoScale)) != null) ((AutoScale) selectedOption.gameObject.GetComponent(typeof(AutoScale))).Scale();
	}
		
	/** 
	 * Check if the mouse is clicked
	 */
	public virtual void OnMouseUp () {
		
		//Change state
		if (!isListOpen) ShowList();
		else HideList ();
	}

	/** 
	 * Show the list of options
	 */
	public virtual void ShowList () {
		//Find the height of this button in viewport value
		float height = Camera.main.ScreenToViewportPoint(new Vector3(0, guiTexture.GetScreenRect().height, 0)).y;
		//Align and show each options on the Y axis
		for (int index = 0; index < options.Length; ++index) {
			// Option n is placed n + 1 button heights away, e.g. with a height of 0.05 the option
			// at index 2 sits 0.15 away. While open, every option, including the selected one,
			// shows as unselected.
			switch (direction) {
			case listDirection.Up: 
				//If direction is Up do this
				//Move the option to this button's position plus the offset
				Vector3 upPosition = options[index].gameObject.transform.position;
				upPosition.y = (transform.position.y + (height * (index + 1)));
				options[index].gameObject.transform.position = upPosition;
				break;
			case listDirection.Down: 
				//If direction is Down do this
				//Move the option to this button's position minus the offset
				Vector3 downPosition = options[index].gameObject.transform.position;
				downPosition.y = (transform.position.y - (height * (index + 1)));
				options[index].gameObject.transform.position = downPosition;
				break;
			}
			//Align the Y of the pixelInset with this button
			Rect pixelInset = options[index].gameObject.guiTexture.pixelInset;
			// Matching pixelInset.y with the button keeps the viewport spacing above true on
			// screen.
			pixelInset.y = (guiTexture.pixelInset.y);
			options[index].gameObject.guiTexture.pixelInset = pixelInset;
			//Show the option
			options[index].gameObject.guiTexture.enabled = true;
			//Advise the option that it's not selected
			options[index].Select(false);
		}
		//Define the state of the list
		isListOpen = true;
	}
	
	/** 
	 * Hide the list of options
	 */
	public virtual void HideList () {

		//Hide all options
		for (int index = 0; index < options.Length; ++index) options[index].gameObject.guiTexture.enabled = false;
		//Only the selected option is visible
		selectedOption.gameObject.guiTexture.enabled = true;
		//Move the option to this button position
		Vector3 newPosition = selectedOption.gameObject.transform.position;
		// Closing always puts selectedOption back on the button. The list itself never changes
		// which option is selected.
		newPosition.y = transform.position.y;
		selectedOption.gameObject.transform.position = newPosition;
		//Advise the option that it's selected
		selectedOption.Select(true);
		//Define the state of the list
		isListOpen = false;
	}
	
	/** 
	 * Call the function in the receiver
	 */	
	public virtual void NotifyReceiver () {

		//Tell the script to send the message
		if (receiver) receiver.SendMessage(functionName, selectedOption.description);
	}
}
