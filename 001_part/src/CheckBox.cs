using UnityEngine;

/// <summary>
/// A toggle with four looks, checked or not crossed with hovered or not. Each state change sends
/// the matching function name and parameter to receiver.
/// </summary>
[System.Serializable]
[RequireComponent (typeof(GUITexture))]
public class CheckBox : MonoBehaviour  {
	
	//Default button texture
	public Texture  defaultTexture;
	//Button texture on mouse over
	public Texture  hoverTexture;               
	//Checked on state
	public Texture  checkedTexture;
	//Checked state on mouse over
	public Texture  hoverCheckedTexture;           
	//GameObject receiving the message
	public GameObject receiver;
	//If true the checkbox is initialised as 'on'
	public bool selected = false;
	//Function to call if changed to checked
	public string checkedFunctionName = "";   
	//Parameter to send if changedToChecked
	public string checkedParameter = "";     
	//Function to call if changed to unchecked
	public string uncheckedFunctionName = ""; 	
	//Parameter to send if changedToUnchecked
	public string uncheckedParameter = "";
	
	//Mouse is hovering
	bool mouseOver = false;

	/**
	 * Init
	 */
	public virtual void Start () {
		// Starting checked sends the checked message once at start. Starting unchecked sends
		// nothing.
		if (selected) Select();
	}
	
	/**
	 * Check if the mouse is over the box
	 */
	public virtual void OnMouseEnter () {
		// Select and Deselect read mouseOver to pick the hover variant of their texture.
		mouseOver = true;
		//Texture on rollover
		if (selected) GetComponent<GUITexture>().texture = hoverCheckedTexture;
		else GetComponent<GUITexture>().texture = hoverTexture;
	}
	/**
	 * Check if the mouse is no longer over the box (Rollout)
	 */
	public virtual void OnMouseExit () {
		mouseOver = false;
		//Restore the texture 
		if (selected) GetComponent<GUITexture>().texture = checkedTexture;
		else GetComponent<GUITexture>().texture = defaultTexture;
	}

	/**
	 * Check if the box is pressed
	 */
	public virtual void OnMouseDown () {

		//Change the texture
		if (selected) GetComponent<GUITexture>().texture = defaultTexture;
		else GetComponent<GUITexture>().texture = checkedTexture;
	}
	/**
	 * Check if the box is released
	 */
	public virtual void OnMouseUp () {

		//Change state
		selected = !selected;
		// The state flips first. Select or Deselect then set it again and send the message, so
		// every release notifies receiver.
		if (selected) Select();
		else Deselect();
	}
	/** 
	 * Change the state of the button to 'CHECKED'
	 */
	public virtual void Select () {
		//Set state to checked
		selected = true;
		//Change the texture
		if (mouseOver) GetComponent<GUITexture>().texture = hoverCheckedTexture;
		else GetComponent<GUITexture>().texture = checkedTexture;
		//Send the message
		if (receiver) receiver.SendMessage(checkedFunctionName, checkedParameter);
	}

	/** 
	 * Change the state of the button to 'UNCHECKED'
	 */
	public virtual void Deselect () {
		//Set state to unchecked
		selected = false;
		//Change the texture
		if (mouseOver) GetComponent<GUITexture>().texture = hoverTexture;
		else GetComponent<GUITexture>().texture = defaultTexture;
		//Send the message
		if (receiver) receiver.SendMessage(uncheckedFunctionName, uncheckedParameter);
	}
}
