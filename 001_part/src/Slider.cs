using UnityEngine;
using System.Collections;

[System.Serializable]
public class Slider : MonoBehaviour {

	/*To build the slider we have 3 textures, 2 gui texts (which we aren't going to scale with the screen)
	and a receiving object*/
	public GUITexture sliderBar;
	public GUITexture sliderButton;
	public GUIText sliderValue;
	public float minValue;
	public float maxValue = 100;
	public float currentValue;
	public directions direction = directions.horizontal;
	public GameObject receiver;
	public string functionName;
	
	private Vector3 mousePos;
	private float originalX;
	private float originalY;
	private float xMin;
	private float xMax;
	private float yMin;
	private float yMax;
	
	/*Wait until the screen has been calculated in order to position the button. Once the position has been found
	we can set it's initial value*/
	public IEnumerator Start () {
		// Positions are read a frame late so the button's start spot is known before SetValue
		// moves it.
		yield return typeof(WaitForEndOfFrame);
		originalX = sliderButton.transform.position.x;
		originalY = sliderButton.transform.position.y;
		// SetValue calls OnMouseDown, which fills the drag bounds that the positioning needs.
		SetValue(currentValue);
	}
	
	public void OnMouseDown () {
		mousePos = Input.mousePosition;
		
		/*If we're handling the textures as horizontal we need to set the pixel inset so that the slider button 
		doesn't jump to the bottom of the screen. Then calculate the max and min screen points we can drag the button*/
		if (direction == directions.horizontal) {		
			Rect inset = sliderButton.pixelInset;
			inset.x = 0;
			sliderButton.pixelInset = inset;
			// The bounds are the bar's pixel edges shifted left by half the button width, turned
			// into viewport units, so the button's centre can reach either end of the bar.
			xMin = Camera.main.ScreenToViewportPoint(new Vector3(sliderBar.GetScreenRect().xMin - (sliderButton.GetScreenRect().width/2), 0, 0)).x;
			xMax = Camera.main.ScreenToViewportPoint(new Vector3(sliderBar.GetScreenRect().xMax - (sliderButton.GetScreenRect().width/2), 0, 0)).x;
		}
		
		/*If it's a vertical slider the pixel inset needs to be set another way to avoid the slider button moving
		left and right. So do the same calculation as above but work out the y instead*/
		else if (direction == directions.vertical) {		
			Rect inset = sliderButton.pixelInset;
			inset.y = 0;
			sliderButton.pixelInset = inset;
			yMin = Camera.main.ScreenToViewportPoint(new Vector3(0, sliderBar.GetScreenRect().yMin - (sliderButton.GetScreenRect().height/2), 0)).y;
			yMax = Camera.main.ScreenToViewportPoint(new Vector3(0, sliderBar.GetScreenRect().yMax - (sliderButton.GetScreenRect().height/2), 0)).y;
		}
	}
	
	/*Once we've made initial placement calculations so that the button doesn't jump to the bottom of the screen
	 we can now drag it along the screen.*/
	public void OnMouseDrag () {
		/*Get the difference between the old mouse position and the current, and also convert that into viewport
		coordinates*/
		Vector3 dif = Input.mousePosition - mousePos;
		// Converting the pixel difference makes it a fraction of the screen, matching the units of
		// transform.position.
		dif = Camera.main.ScreenToViewportPoint(dif);
		
		//Apply the change in position to the slider button
		transform.position += dif;	
		Vector3 pos = transform.position;
		
		/*Clamp the position of the slider button between our min and max values (this is why we needed to work
		them out last section). We don't want to be able to move the button up and down for a horizontal slider
		and vice-versa*/
		if (direction == directions.horizontal) {
			pos.x = Mathf.Clamp(pos.x, xMin, xMax);
			// Resetting the other axis each drag keeps the button on its track.
			pos.y = originalY;
		}
		else if (direction == directions.vertical) {
			pos.y = Mathf.Clamp(pos.y, yMin, yMax);
			pos.x = originalX;
		}
		
		transform.position = pos;
		// Keeping the last mouse position means each drag step only moves by the new difference.
		mousePos = Input.mousePosition;
		
		/*Once we've positioned the button we need to calculate the slider value. First get the screenRect of the
		slider bar (the screen rect is just the position in pixels not viewport coords so easier to do the calculations).
		Also we need to get the position of the button in screen pixels*/
		Rect r = sliderBar.GetScreenRect();
		Vector3 pos2 = Camera.main.ViewportToScreenPoint(sliderButton.transform.position);
		float value;
		float length;
		
		/*For horizontal sliders we need to start at the minimum x value on the slider bar and work out where in between
		the max and min value the button is. To do this we find the center of the slider button and then subtract the value
		at the left hand side of the slider (xMin). By working out the difference we know the current value.
		In order to determine the proper value, we take that difference, divide it by the total
		length to work out the percentage and multiply this by the maximum value for the slider to find the value. 
		We have to do this as the sliders max value may not be 0-100 so needs to scale to the difference between the max and min*/
		if (direction == directions.horizontal) {
			length = r.xMax - r.xMin;
			value = sliderButton.GetScreenRect().center.x - r.xMin;
			// Example: on a bar 200 pixels wide, a button centre 50 pixels in with range 0 to 100
			// gives 50/200*100+0 = 25.
			currentValue = (value / length) * (maxValue - minValue) + minValue;
		}
		
		/*The sum for vertical sliders is the same as above, but uses yMax and yMin*/
		else if (direction == directions.vertical) {
			length = r.yMax - r.yMin;
			value = sliderButton.GetScreenRect().center.y - r.yMin;
			currentValue = (value / length) * (maxValue - minValue) + minValue;
		}
		
		//Update the little text display that shows the current value of the slider
		if (sliderValue != null)
			sliderValue.text = Mathf.Round(currentValue).ToString();
		
		//And send the current value of the slider to the assigned receiving script
		if (receiver)
			receiver.SendMessage(functionName, currentValue);
	}
	
	//Function which if we know the value we want can work out where to position the slider bar
	public void SetValue (float val) {
		// Reuses the bound calculation; this also zeroes the pixel inset, the same as a real
		// press.
		OnMouseDown();
		// Out of range values are clamped before positioning, so the receiver never gets a value
		// outside minValue to maxValue.
		currentValue = Mathf.Clamp(val, minValue, maxValue);
		
		//Work out position
		if (direction == directions.horizontal) {
			// Example: value 25 in 0 to 100 with bounds 0.2 to 0.6 puts the button at 0.25*0.4+0.2
			// = 0.3 in viewport units.
			float point = (currentValue - minValue) / (maxValue - minValue) * (xMax - xMin);
			Vector3 position = transform.position;
			position.x = point;
			transform.position = position;
			float x = transform.position.x + xMin;
			position = transform.position;
			position.x = x;
			transform.position = position;
			float pos = Mathf.Clamp(transform.position.x, xMin, xMax);
			position = transform.position;
			position.x = pos;
			transform.position = position;
		}

		else if (direction == directions.vertical) {
			// The division by maxValue minus minValue expects the two to differ.
			float point = (currentValue - minValue) / (maxValue - minValue) * (yMax - yMin);
			Vector3 position = transform.position;
			position.y = point;
			transform.position = position;
			float y = transform.position.y + yMin;
			position = transform.position;
			position.y = y;
			transform.position = position;
			float pos = Mathf.Clamp(transform.position.y, yMin, yMax);
			position = transform.position;
			position.y = pos;
			transform.position = position;
		}
		
		//Update the value displayed and tell the receiver the current value
		if (sliderValue != null)
			sliderValue.text = Mathf.Round(currentValue).ToString();
		
		if (receiver)
			receiver.SendMessage(functionName, currentValue);
	}
	
	//Function for returning the current value to another script
	public void GetValue () {
		if (receiver)
			receiver.SendMessage(functionName, currentValue);
	}
}
