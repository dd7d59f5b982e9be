using UnityEngine;
using System.Collections;

public class guiFade : MonoBehaviour {
	
	public float fadeTime = 0.25f;
	public float maxOpacity = 0.25f;
	
	public GameObject fadingObject;
	
	/// <summary>
	/// Shows message on this object's GUIText and fades fadingObject's texture in to maxOpacity,
	/// then dissapear clears the text 1.5 s later and fades the texture out.
	/// </summary>
	public void playerAction (string message) {
		
		guiText.text = message;
		GUITexture sprite = fadingObject.guiTexture;
		StartCoroutine(fadeTo (sprite, maxOpacity));
		StartCoroutine(dissapear (sprite));
	}
	
	private IEnumerator dissapear (GUITexture sprite) {
	
		yield return new WaitForSeconds ( 1.5f );
		guiText.text = string.Empty;
		StartCoroutine(fadeTo (sprite, 0));
	}
	
	private IEnumerator fadeTo (GUITexture sprite, float opacity) {
		Color color = sprite.color;
		float startOpacity = color.a;
		for (float t = 0; t < fadeTime; t += Time.deltaTime) {
			color.a = Mathf.Lerp (startOpacity, opacity, t / fadeTime);
			sprite.color = color;
			yield return null;
		}
		color.a = opacity;
		sprite.color = color;
	}
}
