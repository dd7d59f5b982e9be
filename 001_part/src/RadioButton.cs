/*
 * Radio button over a GUITexture: selecting it deselects every button in otherOptions, shows the
 * hover texture and sends parameter to receiver through SendMessage under functionName. Start
 * selects a button preset as selected, so its message also fires at startup.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent (typeof (GUITexture))]
public class RadioButton : MonoBehaviour {

	public Texture defaultTexture;
	public Texture hoverTexture;
	public Texture clickedTexture;
	public GameObject receiver;
	public string functionName = string.Empty;
	public string parameter = string.Empty;
	public GameObject[] otherOptions;
	public bool selected = false;
	
	public void Start () {
		if (selected)
			Select();
	}

	public void OnMouseEnter () {
		guiTexture.texture = hoverTexture;
	}
	
	public void OnMouseExit () {
		// A selected button keeps its hover texture after the pointer leaves.
		if (!selected)
			guiTexture.texture = defaultTexture;
	}
	
	public void OnMouseDown () {
		guiTexture.texture = clickedTexture;
	}
	
	public void OnMouseUp () {
		ResetButtons();
		Select();
	}
	
	public void ResetButtons() {
		// Every otherOptions entry needs a RadioButton component, otherwise RB is null and
		// Deselect throws.
		for (int i=0; i<otherOptions.Length; i++) {
			RadioButton RB = (RadioButton)otherOptions[i].GetComponent(typeof(RadioButton));
			RB.Deselect();
		}
	}
	
	public void Select () {
		ResetButtons();
		
		selected = true;
		guiTexture.texture = hoverTexture;
		
		if (receiver)
			receiver.SendMessage(functionName, parameter);
	}
	
	public void Deselect() {
		selected = false;
		guiTexture.texture = defaultTexture;
	}
}
