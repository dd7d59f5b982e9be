/*
 * Option entry of a drop-down list that swaps its GUITexture between default, hover and pressed
 * textures on mouse events, then reports itself to its DropDownMenu when released.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent (typeof (GUITexture))]
public class DropDownOption : MonoBehaviour {

	public DropDownMenu dropDownMenu;
	public Texture defaultTexture;
	public Texture hoverTexture;
	public Texture selectedTexture;
	public string description;
	
	private bool selectedOption = false;

	public void OnMouseEnter () {
		if (!selectedOption)
			guiTexture.texture = hoverTexture;
	}
	
	public void OnMouseExit () {
		guiTexture.texture = defaultTexture;
	}
	
	public void OnMouseDown () {
		if (!selectedOption)
			guiTexture.texture = selectedTexture;
	}
	
	/// <summary>
	/// selectedOption is assigned before HideList and NotifyReceiver run; an option flagged through
	/// Select(true) instead passes the release on to the menu's OnMouseUp.
	/// </summary>
	public void OnMouseUp () {
		if (!selectedOption) {
			guiTexture.texture = hoverTexture;
			dropDownMenu.selectedOption = this;
			dropDownMenu.HideList();
			dropDownMenu.NotifyReceiver();
		}
		else
			dropDownMenu.OnMouseUp();
	}
	
	public void Select (bool isSelected) {
		selectedOption = isSelected;
	}
	
	public void SetDescription (string desc) {
		description = desc;
	}
}
