/*
 * Accepts one activation at a time. Activate darkens the screen material, hides the interact
 * screen and notifies the receiver. ResetScreen restores them, either after resetTime when
 * autoReset is on or when a receiver calls it.
 */
using UnityEngine;
using System.Collections;

public class OpsPanel : MonoBehaviour {

    private Material screenMat;
    public OpsReceiver receiver;
    public GameObject interactScreen;
    private bool panelActive = true;
    public bool autoReset = true;
    public float resetTime = 15.0f;

	// Use this for initialization
	protected virtual void Awake () {
        // The renderer's second material serves as the screen, so the mesh needs at least two
        // materials.
        screenMat = GetComponent<MeshRenderer>().materials[1];
	}
	
	public void Activate()
    {
        if (panelActive)
        {
            screenMat.SetColor("_Color", Color.black);
            panelActive = false;
            interactScreen.SetActive(false);

            receiver.OnPanelActivated();

            if (autoReset)
            {
                StartCoroutine(WaitForReset());
            }
        }   
    }

    public void ResetScreen()
    {
        panelActive = true;
        interactScreen.SetActive(true);
        screenMat.SetColor("_Color", Color.white);
    }   

    public IEnumerator WaitForReset()
    {
        yield return new WaitForSeconds(resetTime);
        ResetScreen();
    }
}
