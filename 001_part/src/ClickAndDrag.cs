using UnityEngine;

/// <summary>
/// Drags the object in viewport space, clamped to the screen. This suits GUI elements whose
/// position is a viewport value.
/// </summary>
[System.Serializable]
public class ClickAndDrag : MonoBehaviour {
	
	private Vector3 mousePos;
	
	public virtual void OnMouseDown () {
		mousePos = Input.mousePosition;
	}
	public virtual void OnMouseDrag () {	
		// mousePos is refreshed after each move, so this is the delta since the last drag event,
		// not since the press.
		Vector3 diff = Input.mousePosition - mousePos;
		//Covert the screen position difference into viewport value
		diff = Camera.main.ScreenToViewportPoint (diff);
		//Calculate the new position
		transform.position = (transform.position + diff);
		//Keep the new position inside the screen
		Vector3 newPosition = transform.position;
		newPosition.x = Mathf.Clamp(newPosition.x, 0f, 1f);
		newPosition.y = Mathf.Clamp(newPosition.y, 0f, 1f);
		transform.position = newPosition;
		//Store the mouse position
		mousePos = Input.mousePosition;
	}
}
