using UnityEngine;

/// <summary>
/// Swaps textures on hover and press, and on release sends functionName with parameter to every
/// script on receiver that has a method of that name.
/// </summary>
[System.Serializable]
[RequireComponent (typeof(GUITexture))]
public class Button : MonoBehaviour {

	//Default texture on the button
	public Texture defaultTexture;
	//Texture displayed when the mouse is over
	public Texture hoverTexture;
	//Texture displayed when the button is pressed
	public Texture clickedTexture;
	//GameObject receiving the message when the button is clicked
	public GameObject receiver;
	//Function to call when the button is pressed
	public string functionName = "";
	//Parameter                
	public string parameter = "";
	//Detect if the mouse is over the button
	bool mouseOver = false;

	/** 
	 * When mouse is over
	 */
	void  OnMouseEnter () {
		GetComponent<GUITexture>().texture = hoverTexture;
		mouseOver = true;
	}
	/** 
	 * When mouse has left the button area
	 */
	void  OnMouseExit () {
		GetComponent<GUITexture>().texture = defaultTexture;
		mouseOver = false;
	}
	/** 
	 * When the button is pressed
	 */
	void  OnMouseDown () {
		GetComponent<GUITexture>().texture = clickedTexture;
	}
	/** 
	 * When the button is "let go"
	 */
	void  OnMouseUp () {
		//Change the texture
		if (mouseOver) GetComponent<GUITexture>().texture = hoverTexture;
		else GetComponent<GUITexture>().texture = defaultTexture;
		//Send actions
		if (receiver) receiver.SendMessage(functionName, parameter);

	}
	/** 
	 * Reset the button in case it had been pressed
	 */
	void OnDisable () {
		// Disabling during a press or hover brings the button back showing its default texture.
		GetComponent<GUITexture>().texture = defaultTexture;
	}
	/** 
	 * Executes the button click
	 */
	void PressButton () {
		//Change the texture
		GetComponent<GUITexture>().texture = clickedTexture;
		// This gives the same result as a mouse release. Being a message target, it can be
		// triggered from other objects through SendMessage.
		if (mouseOver) GetComponent<GUITexture>().texture = hoverTexture;
		else GetComponent<GUITexture>().texture = defaultTexture;
		//Send actions
		if (receiver) receiver.SendMessage(functionName, parameter);
	}
}
