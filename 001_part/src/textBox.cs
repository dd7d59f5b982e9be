/*
 * A clickable single-line text field drawn with a GUITexture background and a GUIText label.
 * Clicking selects it and swaps in selectedTexture. While it is selected, Update reads the
 * characters typed each frame, and clicking elsewhere deselects it. fullText keeps everything
 * entered, while visibleText is the tail that fits inside the box and is what the label shows. The
 * full string reaches receiver through SendMessage(functionName) on Enter, at the end of
 * EnterText, or on RetrieveText.
 */
using System;
using UnityEngine;

[Serializable]
public class TextBox : MonoBehaviour {
public GUITexture textBox;
public GUIText text;
public Texture defaultTexture;
public Texture selectedTexture;
public int endBuffer;
public bool isEditable = true;
public bool clearOnSelect;
public string initialText = String.Empty;
public GameObject receiver;
public string functionName;
private bool isSelected;
/// <summary>
/// visibleText is always a suffix of fullText that fits the allowed width; fullText keeps the
/// characters scrolled off the left.
/// </summary>
private string visibleText = String.Empty;
private string fullText = String.Empty;

public void Awake () {
// Places the label's left edge endBuffer pixels inside the box and offsets its height from the
// box's vertical center by half the label height. Both values are converted to viewport
// coordinates for the GUIText transform. Update repeats this every frame so the label follows the
// box.
float AlignLeft = Camera.main.ScreenToViewportPoint(new Vector3(textBox.GetScreenRect().xMin + endBuffer, 0, 0)).x;
float AlignBottom = Camera.main.ScreenToViewportPoint(new Vector3(0, textBox.GetScreenRect().center.y + text.GetScreenRect().height / 2, 0)).y;
	Vector3 position = text.gameObject.transform.position;
	position.x = AlignLeft;
	text.gameObject.transform.position = position;
	position = text.gameObject.transform.position;
	position.y = AlignBottom;
	text.gameObject.transform.position = position;
    
    if (initialText != String.Empty) {
        EnterText(initialText);
    }
    else {
        // Without initialText, whatever the label already holds becomes both the full and the
        // visible text.
        visibleText = text.text;
        fullText = text.text;
    }
}

public void Update () {
float AlignLeft = Camera.main.ScreenToViewportPoint(new Vector3(textBox.GetScreenRect().xMin + endBuffer, 0, 0)).x;
float AlignBottom = Camera.main.ScreenToViewportPoint(new Vector3(0, textBox.GetScreenRect().center.y + text.GetScreenRect().height / 2, 0)).y;
	Vector3 position = text.gameObject.transform.position;
	position.x = AlignLeft;
	text.gameObject.transform.position = position;
	position = text.gameObject.transform.position;
	position.y = AlignBottom;
	text.gameObject.transform.position = position;
	
    if (isSelected) {
        // Holding the left button anywhere outside the box deselects it, but characters typed this
        // frame are still processed below.
        if (Input.GetMouseButton(0) && !textBox.HitTest(Input.mousePosition)) {
            isSelected = false;
            textBox.texture = defaultTexture;
        }
        
        foreach (char character in Input.inputString) {
            if (character == '\b') {
                if (text.text.Length != 0) {
                    // Backspace example: full "abcdef" and visible "def" become "abcde" and "de";
                    // since 5 > 2, the character at index 5-2-1=2, "c", is pulled back in front of
                    // the visible text, giving "cde".
                    visibleText = visibleText.Substring(0, visibleText.Length-1);
                    if (fullText.Length-1 >= 0)
                    fullText = fullText.Substring(0, fullText.Length-1);
                    if (fullText.Length > visibleText.Length && fullText.Length-visibleText.Length-1 >= 0)
                    visibleText = fullText[fullText.Length-visibleText.Length-1] + visibleText;
                    text.text = visibleText;
                    break;
                }
            }
            else if (character == '\n' || character == '\r') {
                print("User entered text: " + fullText);
                // The receiver is optional; without one the entry is only printed.
                if (receiver) {
                    receiver.SendMessage(functionName, fullText);
                }
                break;
            }
            else if (text.GetScreenRect().width < textBox.GetScreenRect().width-endBuffer*2) {
                fullText += character;
                visibleText += character;
                text.text = visibleText;
            }
            else {
                // On overflow, append the character to both strings and drop the first visible
                // character. Then keep dropping leading characters until the label is no wider
                // than the allowed width; fullText keeps them all.
                fullText += character;
                visibleText += character;
                visibleText = visibleText.Substring(1,visibleText.Length-1);
                text.text = visibleText;
                while (text.GetScreenRect().width > textBox.GetScreenRect().width-endBuffer*2) {
                    visibleText = visibleText.Substring(1,visibleText.Length-1);
                    text.text = visibleText;
                }
            }
        }
    }
}

public void OnMouseDown () {
    // Only editable boxes can be selected. clearOnSelect wipes the previous entry each time the
    // box is newly selected.
    if (isEditable && !isSelected) {
        if (clearOnSelect) {
            fullText = String.Empty;
            visibleText = String.Empty;
            text.text = String.Empty;
        }
        textBox.texture = selectedTexture;
        isSelected = true;
    }
}

/// <summary>
/// Feeds a string through the same editing rules as typing, but measures against the full box width
/// with no endBuffer margin and stops at the first newline. Only the label is cleared first, so the
/// characters are appended to the existing fullText. The result is then sent to receiver.
/// </summary>
public void EnterText(string Text) {
    text.text = String.Empty;
    foreach (char character in Text){
        if (character == '\b') {
            if (text.text.Length != 0) {
                visibleText = visibleText.Substring(0, visibleText.Length-1);
                if (fullText.Length-1 >= 0)
                fullText = fullText.Substring(0, fullText.Length-1);
                if (fullText.Length > visibleText.Length && fullText.Length-visibleText.Length-1 >= 0)
                visibleText = fullText[fullText.Length-visibleText.Length-1] + visibleText;
                text.text = visibleText;
                break;
            }
        }
        else if (character == '\n' || character == '\r') {
            break;
        }
        else if (text.GetScreenRect().width < textBox.GetScreenRect().width) {
            fullText += character;
            visibleText += character;
            text.text = visibleText;
        }
        else {
            fullText += character;
            visibleText += character;
            visibleText = visibleText.Substring(1,visibleText.Length-1);
            text.text = visibleText;
            while (text.GetScreenRect().width > textBox.GetScreenRect().width) {
                visibleText = visibleText.Substring(1,visibleText.Length-1);
                text.text = visibleText;
            }
        }
    }
    if (receiver) {
        receiver.SendMessage(functionName, fullText);
    }
}

public void RetrieveText() {
	// Sends the current full entry to receiver on demand without changing it.
	if (receiver) {
        receiver.SendMessage(functionName, fullText);
    }
}
}
