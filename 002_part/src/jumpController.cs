using UnityEngine;

/// <summary>
/// This has no fields and its Start and Update bodies are empty, so attaching it changes no
/// behaviour.
/// </summary>
public class jumpController : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
