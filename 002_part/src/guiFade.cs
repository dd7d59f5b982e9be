using UnityEngine;
using System.Collections;

public class guiFade : MonoBehaviour {
	
	public float fadeTime = 0.25f;
	public float maxOpacity = 0.25f;
	
	public GameObject fadingObject;
	
	/// <summary>
	/// Shows message on this object's GUIText, then dissapear clears it 1.5 s later.
	/// </summary>
	public void playerAction (string message) {
		
		guiText.text = message;
		GUITexture sprite = fadingObject.guiTexture;
		StartCoroutine(dissapear ());
	}
	
	private IEnumerator dissapear () {
	
		yield return new WaitForSeconds ( 1.5f );
		guiText.text = string.Empty;
	}
}
