using UnityEngine;

[System.Serializable]
public class TextArea : MonoBehaviour {

	public GUITexture textArea;	//So we know the size of the textArea from the attached gui texture
	public GUIText text;	//So we can update the text within the textArea
	public Texture  defaultTexture;	//If we have different gui textures for the selected and unselected states we need the defaultTexture
	public Texture  selectedTexture;	//Likewise we also need the selected state for that too
	public float xBuffer;	//The amount of space between the text and the left/right edges of the gui texture
	public float yBuffer;	//The amount of space between the text and the top/bottom edges of the gui texture
	public string initialText;	//Text that we want to start with before the user can add anything
	public bool isEditable = true;	//Prevent the user from being able to alter the text (if we want someone to be able to alter the text during a boot for example)
	public bool clearOnSelect;	//If the user clicks on the text box, should it erase? Useful for a name box for example
	public GameObject receiver;	//Who the text needs to be passed to
	public string functionName;	//The function that our text needs to be passed onto
	
	private bool tooMuchText = false;
	private bool isSelected = false;
	private float lineWidth = 0f;	//Line width is similar to the one used by the wordwrap, so that we know when the text has reached the maximum bounds of the text area
	private bool usesAutoScale = false;
	private bool keepAspectRatio = false;
	private int currentScreenWidth = Screen.width;
	private int currentScreenHeight = Screen.height;
	private int defaultScreenWidth = 0;
	private int defaultScreenHeight = 0;

	//This is used to check for autoscaling in case the text area is attached to an object that is autoscaling
	public void Awake () {
		// With AutoScale present, the buffers are treated as sized for its default screen, so the
		// first Update rescales them to the real window.
		if ((AutoScale)this.textArea.GetComponent(typeof(AutoScale)) != null) {
			defaultScreenWidth = ((AutoScale)this.textArea.GetComponent(typeof(AutoScale))).defaultScreenWidth;
			defaultScreenHeight = ((AutoScale)this.textArea.GetComponent(typeof(AutoScale))).defaultScreenHeight;
			keepAspectRatio = ((AutoScale)this.textArea.GetComponent(typeof(AutoScale))).keepAspectRatio;
			currentScreenHeight = defaultScreenHeight;
			currentScreenWidth = defaultScreenWidth;
			usesAutoScale = true;
		}
		
		
		//Once we know where we are on the screen we can set it's initial position and add any initial text that needs to be there
		float x = Camera.main.ScreenToViewportPoint(new Vector3(textArea.GetScreenRect().xMin + xBuffer, 0, 0)).x;
		// The text is anchored at the area's top left corner, yMax being the top in screen pixels,
		// less the buffers.
		float y = Camera.main.ScreenToViewportPoint(new Vector3(0, textArea.GetScreenRect().yMax - yBuffer, 0)).y;
		float pos = x;
		Vector3 textPosition = this.text.gameObject.transform.position;
		textPosition.x = pos;
		this.text.gameObject.transform.position = textPosition;
		textPosition = this.text.gameObject.transform.position;
		textPosition.y = y;
		this.text.gameObject.transform.position = textPosition;
		// Initial text goes through EnterText so it wraps exactly like typed text.
		if (initialText != string.Empty)
			EnterText(initialText);
	}
	
	public void Update () {
		/*This screen size comparison is checked every frame. That may be a bit heavyweight as the values will only change if we've 
		resized the game window. If we're using the AutoScale class we also need to scale the gui text accordingly with the screen
		too otherwise it will be out of sync with the gui texture.*/
		if (usesAutoScale) {
			if (currentScreenWidth != Screen.width || currentScreenHeight != Screen.height) {
				//If we need to maintain the aspect ratio perform the calculation to find the proper screen size
				if (keepAspectRatio) {
					// Example: a default of 800 by 600 gives a ratio of about 1.33.
					float ratio = (float)defaultScreenWidth/(float)defaultScreenHeight;
					int screenWidth;
					int screenHeight;
					int currentSWidth;
					int currentSHeight;
				
					if (defaultScreenWidth > defaultScreenHeight) {
						screenWidth = (int)((float)Screen.height * ratio);
						screenHeight = (int)((float)Screen.width / ratio);
						currentSWidth = (int)((float)currentScreenHeight * ratio);
						currentSHeight = (int)((float)currentScreenWidth / ratio);
					}
					else {
						screenWidth = (int)((float)Screen.height / ratio);
						screenHeight = (int)((float)Screen.width * ratio);
						currentSWidth = (int)((float)currentScreenHeight / ratio);
						currentSHeight = (int)((float)currentScreenWidth * ratio);
					}
				
					// When the screen is too narrow for the ratio, width bounds the area and the
					// height is derived from it; otherwise height bounds it.
					if (Screen.width < screenWidth) {
						screenWidth = Screen.width;
						screenHeight = (int)((float)Screen.width / ratio);
					}
					
					else if (Screen.height < screenHeight) {
						screenHeight = Screen.height;
						screenWidth = (int)((float)Screen.height * ratio);
					}
				
					if (currentScreenWidth < currentSWidth) {
						currentSWidth = currentScreenWidth;
						currentSHeight = (int)((float)currentScreenWidth / ratio);
					}
					
					else if (currentScreenHeight < currentSHeight) {
						currentSHeight = currentScreenHeight;
						currentSWidth = (int)((float)currentScreenHeight * ratio);
					}
					
					//Now we have the screen sizes we can scale the button accordingly
					xBuffer *= (float)screenWidth/(float)currentSWidth;
					yBuffer *= (float)screenHeight/(float)currentSHeight;
					currentScreenWidth = Screen.width;
					currentScreenHeight = Screen.height;
				}
				
				//If we don't need to maintain the aspect ratio we can just simply scale the gui text with the size of the screen
				else {
					// Example: a window widened from 800 to 1600 doubles xBuffer.
					xBuffer *= (float)Screen.width/(float)currentScreenWidth;
					yBuffer *= (float)Screen.height/(float)currentScreenHeight;
					currentScreenWidth = Screen.width;
					currentScreenHeight = Screen.height;
				}
			}
		}
		
		//Now we just need to reposition the text area as if we've changed the size of the screen the buffers will be wrong otherwise
		float x = Camera.main.ScreenToViewportPoint(new Vector3(textArea.GetScreenRect().xMin + xBuffer, 0, 0)).x;
		float y = Camera.main.ScreenToViewportPoint(new Vector3(0, textArea.GetScreenRect().yMax - yBuffer, 0)).y;
		float pos = x;
		Vector3 textPosition = this.text.gameObject.transform.position;
		textPosition.x = pos;
		this.text.gameObject.transform.position = textPosition;
		textPosition = this.text.gameObject.transform.position;
		textPosition.y = y;
		this.text.gameObject.transform.position = textPosition;

		if (isSelected) {
			//If the text area is selected but the user has clicked elsewhere, then deselect the box
			if (Input.GetMouseButton(0) && !textArea.HitTest(Input.mousePosition)) {
				isSelected = false;
				this.textArea.texture = this.defaultTexture;
			}

			//Check that the user is typing something, otherwise we don't need to continue
			foreach (char character in Input.inputString) {
				// A backspace ends the rest of this frame's input, so only one character is
				// removed per frame.
				if (character == "\b"[0]) {	//If the delete button is pressed we need to act accordingly depending on if we've already got text, and remove the last character that was added
					if (text.text.Length != 0) {
						text.text = text.text.Substring(0, text.text.Length - 1);
						// Removing a character reopens the box for more input after it was full.
						tooMuchText = false;
					}
						break;
				}
				
				else if (character == "\n"[0] || character == "\r"[0]) {	//By default, enter will be a newline and separate lines
					//If we want to limit the text to one line we can just send the message and finish
					print("User entered text: " + text.text);
					// Enter never adds a newline; it only passes the current text to the receiver.
					if (receiver)
						receiver.SendMessage(functionName, text.text);
					break;
				}
				
				else {
					//Add the input to the current text area string.  If there is no text then we need to start to avoid runtime errors
					if (!tooMuchText) {
						// Characters go on the same line until the text fills the width minus both
						// buffers.
						if (text.GetScreenRect().width < (textArea.GetScreenRect().width) - (xBuffer * 2)) {
							text.text = text.text + character;
							// lineWidth keeps the widest single line, used later to spot when a
							// line grows past it.
							lineWidth = text.GetScreenRect().width;
						}

						//If we're extending the bounds of the text area we need to insert a newline and carry the word down
						else {
							// Once the width is full, new characters are only added while height
							// remains.
							if (text.GetScreenRect().height < (textArea.GetScreenRect().height) - (yBuffer * 2)) {
								text.text = text.text + character;
								if (text.GetScreenRect().width > lineWidth) {
									//If there are multiple lines, cut the text off before it hits the last line (any newlines at the end will be wrongly positioned)
									if (text.text.LastIndexOf("\n") > 0) {
										//If the line we're on is a long word without spaces then just insert the newline
										if (text.text.Substring(text.text.LastIndexOf("\n")+2).IndexOf(" ") < 0)
											text.text = (text.text.Substring(0, text.text.Length - 2)) + "\n" + (text.text.Substring(text.text.Length - 2));
										//Otherwise find where the previous space was on the last line and insert a newline before it
										else if (text.text.LastIndexOf(" ") >= 0)
											text.text = text.text.Substring(0, text.text.LastIndexOf(" ")) + "\n" + text.text.Substring(text.text.LastIndexOf(" ")+1);
									}
									//For text with no newline characters
									else if (text.text.LastIndexOf(" ") >= 0)
										text.text = text.text.Substring(0, text.text.LastIndexOf(" ")) + "\n" + text.text.Substring(text.text.LastIndexOf(" ")+1);
									else
										text.text = (text.text.Substring(0, text.text.Length - 2)) + "\n" + (text.text.Substring(text.text.Length - 2));
								}

								//If we're hitting the bottom of the button, remove the last insert and stop updating the text
								if (text.GetScreenRect().height > textArea.GetScreenRect().height - (yBuffer * 2)) {
									// When the text grows past the bottom, the last line is cut
									// off and input stops until a backspace.
									if (text.text.IndexOf("\n") > 0) {		//If there are carriage returns then remove any tailing newlines
										text.text = text.text.Substring(0, text.text.LastIndexOf("\n"));
										tooMuchText = true;
										break;
									}
								}
							}
						}
					}
				}
			}
		}
	}
	
	public void OnMouseDown () {
		// A click on an area already selected does nothing, so clearOnSelect only wipes the text
		// on the first click.
		if (isEditable && !isSelected) {
			if (clearOnSelect) 	//Clear on selected for text boxes where we always want a new text entry
				text.text = string.Empty;
			textArea.texture = selectedTexture;
			isSelected = true;
		}
	}
	
	public void EnterText (string initialText) {
		// Any earlier text is replaced, not added to.
		text.text = string.Empty;	//First erase the current text
		//Then add text depending on the text area boundaries
		foreach (char character in initialText) {
			// This wrap follows the same rules as typing in Update, so set text and typed text
			// break the same way.
			if (text.GetScreenRect().width < (textArea.GetScreenRect().width) - (xBuffer * 2)) {
				text.text = text.text + character;
				lineWidth = text.GetScreenRect().width;
			}
			//If the text is too long we need to update with newlines at relevant positions
			else {
				if (text.GetScreenRect().height < (textArea.GetScreenRect().height) - (yBuffer * 2)) {
					text.text = text.text + character;
					if (text.GetScreenRect().width > lineWidth) {
						if (text.text.LastIndexOf("\n") > 0) {
							if (text.text.Substring(text.text.LastIndexOf("\n")+2).IndexOf(" ") < 0)
								text.text = (text.text.Substring(0, text.text.Length - 2)) + "\n" + (text.text.Substring(text.text.Length - 2));
							else if (text.text.LastIndexOf(" ") >= 0)
								text.text = text.text.Substring(0, text.text.LastIndexOf(" ")) + "\n" + text.text.Substring(text.text.LastIndexOf(" ")+1);
						}
						else if (text.text.LastIndexOf(" ") >= 0) 
							text.text = text.text.Substring(0, text.text.LastIndexOf(" ")) + "\n" + text.text.Substring(text.text.LastIndexOf(" ")+1);
						else
							text.text = (text.text.Substring(0, text.text.Length - 2)) + "\n" + (text.text.Substring(text.text.Length - 2));
					}
					if (text.GetScreenRect().height > textArea.GetScreenRect().height - (yBuffer * 2)) {
						if (text.text.IndexOf("\n") > 0) {
							text.text = text.text.Substring(0, text.text.LastIndexOf("\n"));
							// Text that overflows the height is cut at its last line, and the
							// receiver gets no message for it.
							return;
						}
					}
				}
			}
		}
		
		//At the end send a message with the text to another object
		if (receiver)
			receiver.SendMessage(functionName, text.text);
	}
	
	//Check for the text that's currently in the text area;
	public void RetrieveText () {
		if (receiver)
			receiver.SendMessage(functionName, text.text);
	}
}
