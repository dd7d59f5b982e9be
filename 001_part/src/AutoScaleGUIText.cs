using UnityEngine;

/// <summary>
/// Rescales a GUIText when the screen size differs from the size it was designed for, then places
/// it on an anchor in viewport space. It runs in edit mode too, but Start calls Scale only outside
/// the editor.
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
[RequireComponent (typeof(GUIText))]
public class AutoScaleGUIText : MonoBehaviour {

	//Screen width the text was designed for
	public int defaultScreenWidth;
	//Screen height the text was designed for
	public int defaultScreenHeight;
	//Scale on the X axis at the default screen size
	public float defaultScaleX;
	//Scale on the Y axis at the default screen size
	public float defaultScaleY;
	//Font size at the default screen size
	public int defaultFontSize;
	//Horizontal offset from the anchor (viewport value)
	public float xOffset;
	//Vertical offset from the anchor (viewport value)
	public float yOffset;
	//Where the text is anchored on the screen
	public alignment anchor = alignment.notAnchored;
	//Keep the proportions of the default screen
	public bool keepAspectRatio;
	//If true only the font size is scaled
	public bool isTextBox;

	//Screen size used for the last scaling
	private int currentScreenWidth;
	private int currentScreenHeight;
	//The GUIText on this object
	private GUIText thisGUIText;
	//True if the default values were not assigned
	private bool missingValues;
	//Part of the default screen taken by the text
	private float percentageOfWidth;
	private float percentageOfHeight;

	/**
	 * Init
	 */
	public virtual void Start () {
		thisGUIText = GetComponent<GUIText>();
		// Seeding the current size with the design size makes the first Update compare the real
		// screen with the design size, so any mismatch triggers a rescale.
		currentScreenWidth = defaultScreenWidth;
		currentScreenHeight = defaultScreenHeight;
		thisGUIText.fontSize = defaultFontSize;
		// Width and height are divisors here and in Scale. A zero in any of the three turns
		// scaling off for this object, since Update checks missingValues.
		if (defaultScreenWidth != 0 && defaultScreenHeight != 0 && defaultFontSize != 0) {
			missingValues = false;
			//Apply the default scale
			Vector3 scale = thisGUIText.gameObject.transform.localScale;
			scale.x = defaultScaleX;
			scale.y = defaultScaleY;
			thisGUIText.gameObject.transform.localScale = scale;
			//Remember the part of the screen the text takes
			if (keepAspectRatio) {
				// This is the fraction of the design screen the text covers, e.g. a 200 px wide
				// rect on a 1000 px design width gives 0.2. It is read after the default scale is
				// applied, because GetScreenRect reflects that scale.
				percentageOfWidth = thisGUIText.GetScreenRect().width / (float)defaultScreenWidth;
				percentageOfHeight = thisGUIText.GetScreenRect().height / (float)defaultScreenHeight;
			}
			if (!Application.isEditor) Scale();
		} else {
			Debug.LogError("Please assign default scale values to " + gameObject.name + " (AutoScaleGUIText.js)");
			missingValues = true;
		}
		// The anchor is applied even when the default values are missing.
		SetAnchor();
	}

	/**
	 * Rescale when the screen size changes
	 */
	public virtual void Update () {
		// Only a size change since the last Scale does any work, because Scale records the new
		// size at its end.
		if (currentScreenWidth != Screen.width || currentScreenHeight != Screen.height) {
			if (!missingValues) Scale();
		}
	}

	/**
	 * Scale the text to the current screen size
	 */
	public virtual void Scale () {
		if (keepAspectRatio) {
			// For example, a 1920x1080 design gives about 1.78.
			float aspectRatio = (float)defaultScreenWidth / (float)defaultScreenHeight;
			int width;
			int height;
			if (defaultScreenWidth > defaultScreenHeight) {
				width = (int)(Screen.height * aspectRatio);
				height = (int)(Screen.width / aspectRatio);
			} else {
				width = (int)(Screen.height * aspectRatio);
				height = (int)(Screen.width / aspectRatio);
			}
			//Fit the area inside the screen
			if (Screen.width < width) {
				width = Screen.width;
				height = (int)(Screen.width / aspectRatio);
			} else if (Screen.height < height) {
				height = Screen.height;
				width = (int)(Screen.height * aspectRatio);
			}
			// The target is the text's share of the fitted area, e.g. 0.2 of a 1600 px wide area
			// is 320 px.
			Rect targetRect = new Rect();
			targetRect.width = width * percentageOfWidth;
			targetRect.height = height * percentageOfHeight;
			// This is the ratio of the target size to the rendered size. A zero ratio is skipped
			// below, so the scale never collapses to zero.
			float scaleX = targetRect.width / thisGUIText.GetScreenRect().width;
			float scaleY = targetRect.height / thisGUIText.GetScreenRect().height;
			if (!isTextBox) {
				if (scaleX != 0) {
					Vector3 scale = thisGUIText.gameObject.transform.localScale;
					scale.x = thisGUIText.gameObject.transform.localScale.x * scaleX;
					thisGUIText.gameObject.transform.localScale = scale;
				}
				if (scaleY != 0) {
					Vector3 scale = thisGUIText.gameObject.transform.localScale;
					scale.y = thisGUIText.gameObject.transform.localScale.y * scaleY;
					thisGUIText.gameObject.transform.localScale = scale;
				}
				// The font size follows the mean of both ratios, truncated, e.g. 20 * (1.5 + 1.3)
				// / 2 = 28.
				thisGUIText.fontSize = (int)(thisGUIText.fontSize * ((scaleX + scaleY) / 2));
				//Move the text towards the side of the screen it belongs to
				Vector2 pixelOffset = thisGUIText.pixelOffset;
				// Position is in viewport units, with 0.5 as the centre. Text right of the centre
				// is pushed further right by its share of the unused width, e.g. x = 0.9 with 400
				// px spare gives 0.4 * 400 = 160 px. The minus half width centres the text on its
				// position.
				if (transform.position.x > 0.5f) {
					float offsetX = (transform.position.x - 0.5f) * (Screen.width - width);
					pixelOffset.x = -(thisGUIText.GetScreenRect().width / 2) - offsetX;
				} else if (transform.position.x < 0.5f) {
					float offsetX = (0.5f - transform.position.x) * (Screen.width - width);
					pixelOffset.x = -(thisGUIText.GetScreenRect().width / 2) + offsetX;
				} else {
					pixelOffset.x = -(thisGUIText.GetScreenRect().width / 2);
				}
				thisGUIText.pixelOffset = pixelOffset;
				// This is re-read so the Y pass starts from the offset just written.
				pixelOffset = thisGUIText.pixelOffset;
				if (transform.position.y > 0.5f) {
					float offsetY = (transform.position.y - 0.5f) * (Screen.height - height);
					pixelOffset.y = -(thisGUIText.GetScreenRect().height / 2) - offsetY;
				} else if (transform.position.y < 0.5f) {
					float offsetY = (0.5f - transform.position.y) * (Screen.height - height);
					pixelOffset.y = -(thisGUIText.GetScreenRect().height / 2) + offsetY;
				} else {
					pixelOffset.y = -(thisGUIText.GetScreenRect().height / 2);
				}
				thisGUIText.pixelOffset = pixelOffset;
			} else if (thisGUIText.text.Length > 0) {
				thisGUIText.fontSize = (int)(thisGUIText.fontSize * ((scaleX + scaleY) / 2));
			}
			currentScreenWidth = Screen.width;
			currentScreenHeight = Screen.height;
		} else {
			// Without a kept aspect ratio, the target is the current rect stretched by the change
			// since the last Scale, e.g. 1280 to 1920 wide gives ratioX 1.5. A text short of its
			// target grows by the ratio, and one past it shrinks by it, once: pixel-correct text
			// keeps its size whatever the scale, so a loop on its rect would never end.
			Rect targetRect = thisGUIText.GetScreenRect();
			float ratioX = (float)Screen.width / (float)currentScreenWidth;
			float ratioY = (float)Screen.height / (float)currentScreenHeight;
			if (ratioX != 0) targetRect.width = targetRect.width * ratioX;
			if (ratioY != 0) targetRect.height = targetRect.height * ratioY;
			if (ratioX > 1) {
				if (thisGUIText.GetScreenRect().width < targetRect.width) {
					if (ratioX != 0) {
						Vector3 scale = thisGUIText.gameObject.transform.localScale;
						scale.x = thisGUIText.gameObject.transform.localScale.x * ratioX;
						thisGUIText.gameObject.transform.localScale = scale;
					}
				}
			}
			if (ratioX < 1) {
				if (thisGUIText.GetScreenRect().width > targetRect.width) {
					if (ratioX != 0) {
						Vector3 scale = thisGUIText.gameObject.transform.localScale;
						scale.x = thisGUIText.gameObject.transform.localScale.x * ratioX;
						thisGUIText.gameObject.transform.localScale = scale;
					}
				}
			}
			if (ratioY > 1) {
				if (thisGUIText.GetScreenRect().height < targetRect.height) {
					if (ratioY != 0) {
						Vector3 scale = thisGUIText.gameObject.transform.localScale;
						scale.y = thisGUIText.gameObject.transform.localScale.y * ratioY;
						thisGUIText.gameObject.transform.localScale = scale;
					}
				}
			}
			if (ratioY < 1) {
				if (thisGUIText.GetScreenRect().height > targetRect.height) {
					if (ratioY != 0) {
						Vector3 scale = thisGUIText.gameObject.transform.localScale;
						scale.y = thisGUIText.gameObject.transform.localScale.y * ratioY;
						thisGUIText.gameObject.transform.localScale = scale;
					}
				}
			}
			//Center the text on its position
			if (!isTextBox) {
				// A negative half-size offset centres the text on its transform position.
				Rect screenRect = thisGUIText.GetScreenRect();
				Vector2 pixelOffset = thisGUIText.pixelOffset;
				pixelOffset.x = -(screenRect.width / 2f);
				pixelOffset.y = -(screenRect.height / 2f);
				thisGUIText.pixelOffset = pixelOffset;
			}
			currentScreenWidth = Screen.width;
			currentScreenHeight = Screen.height;
		}
	}

	/**
	 * Place the text on its anchor
	 */
	public virtual void SetAnchor () {
		Vector3 position = transform.position;
		// Offsets are viewport units measured inward from the anchored edge. On centre anchors a
		// positive offset moves the text left or down.
		switch (anchor) {
		case alignment.topLeft:
			position.x = 0 + xOffset;
			position.y = 1 - yOffset;
			break;
		case alignment.topCenter:
			position.x = 0.5f - xOffset;
			position.y = 1 - yOffset;
			break;
		case alignment.topRight:
			position.x = 1 - xOffset;
			position.y = 1 - yOffset;
			break;
		case alignment.middleLeft:
			position.x = 0 + xOffset;
			position.y = 0.5f - yOffset;
			break;
		case alignment.middleCenter:
			position.x = 0.5f - xOffset;
			position.y = 0.5f - yOffset;
			break;
		case alignment.middleRight:
			position.x = 1 - xOffset;
			position.y = 0.5f - yOffset;
			break;
		case alignment.bottomLeft:
			position.x = 0 + xOffset;
			position.y = 0 + yOffset;
			break;
		case alignment.bottomCenter:
			position.x = 0.5f - xOffset;
			position.y = 0 + yOffset;
			break;
		case alignment.bottomRight:
			position.x = 1 - xOffset;
			position.y = 0 + yOffset;
			break;
		// notAnchored leaves the position untouched.
		default:
			//Not anchored
			return;
		}
		transform.position = position;
	}
}
