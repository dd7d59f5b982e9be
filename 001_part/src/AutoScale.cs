using UnityEngine;

/// <summary>
/// Rescales a GUITexture's pixel inset when the screen size differs from the size it was designed
/// for, the way AutoScaleGUIText does for text.
/// </summary>
[System.Serializable]
[RequireComponent (typeof(GUITexture))]
public class AutoScale : MonoBehaviour {

	//Screen width the texture was designed for
	public int defaultScreenWidth;
	//Screen height the texture was designed for
	public int defaultScreenHeight;
	//Keep the proportions of the default screen
	public bool keepAspectRatio;

	//Screen size used for the last scaling
	private int currentScreenWidth;
	private int currentScreenHeight;
	//The GUITexture on this object
	private GUITexture thisGUITexture;
	//True if the default values were not assigned
	private bool missingValues;

	/**
	 * Init
	 */
	public virtual void Start () {
		thisGUITexture = GetComponent<GUITexture>();
		// The inset is sized for the design screen, so the first Scale compares the real screen
		// with it.
		currentScreenWidth = defaultScreenWidth;
		currentScreenHeight = defaultScreenHeight;
		missingValues = defaultScreenWidth == 0 || defaultScreenHeight == 0;
		if (missingValues) Debug.LogError("Please assign default scale values to " + gameObject.name + " (AutoScale)");
		else Scale();
	}

	/**
	 * Rescale when the screen size changes
	 */
	public virtual void Update () {
		if (currentScreenWidth != Screen.width || currentScreenHeight != Screen.height) {
			if (!missingValues) Scale();
		}
	}

	/**
	 * Scale the inset from the last screen size to the current one
	 */
	public virtual void Scale () {
		if (missingValues) return;
		Vector2 now = Fit(Screen.width, Screen.height);
		Vector2 before = Fit(currentScreenWidth, currentScreenHeight);
		Rect inset = thisGUITexture.pixelInset;
		inset.x *= now.x / before.x;
		inset.width *= now.x / before.x;
		inset.y *= now.y / before.y;
		inset.height *= now.y / before.y;
		thisGUITexture.pixelInset = inset;
		currentScreenWidth = Screen.width;
		currentScreenHeight = Screen.height;
	}

	/**
	 * How much a screen is larger than the default one on each axis; with keepAspectRatio the
	 * default screen is fitted inside it, so both axes take the smaller factor
	 */
	private Vector2 Fit (int width, int height) {
		float x = (float)width / defaultScreenWidth;
		float y = (float)height / defaultScreenHeight;
		if (keepAspectRatio) return new Vector2(Mathf.Min(x, y), Mathf.Min(x, y));
		return new Vector2(x, y);
	}
}
