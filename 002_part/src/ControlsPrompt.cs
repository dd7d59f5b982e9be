/*
 * Shows on-screen key prompts one after another, fading each GUITexture in, waiting for its key,
 * then fading it out and moving on after a delay. Update dispatches on currentPrompt, and
 * UpdatePrompt shows the prompt once it is ready and, once it is shown, watches for the dismiss
 * key. The chain runs W, C, Space, Shift and Q, then ends at -1, where Update does nothing; E is
 * reached only through ShowWatchPrompt. Unless showEveryTime is set, PlayerPrefs records each
 * prompt so it is skipped on later runs.
 */
using UnityEngine;
using System.Collections;

public class ControlsPrompt : MonoBehaviour {

	private const int PROMPT_WASD = 0, PROMPT_C = 1, PROMPT_SPACE = 2, PROMPT_SHIFT = 3, PROMPT_E = 4;
	private const int PROMPT_Q = 5;
	private const int PROMPT_NULL = -1;

	public GUITexture[] commandDisplay;

	public float fadeTime = 1.0f;
	public float maxOpacity = 0.5f;
	public bool showEveryTime;
	public float delayBetweenPrompts = 2.0f;


	private int currentPrompt;
	private bool readyToShowPrompt;
	/// <summary>
	/// True while the current prompt is on screen; only then does its key dismiss it.
	/// </summary>
	private bool promptShown;

	// Use this for initialization
	void Start () 
	{
		// The first prompt waits delayBetweenPrompts seconds before it can appear.
		StartCoroutine(WaitToEnablePrompt(delayBetweenPrompts));
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch(currentPrompt)
		{
		case PROMPT_WASD:
			UpdatePrompt(PROMPT_WASD, PROMPT_C, KeyCode.W);		
			break;
		case PROMPT_C:
			UpdatePrompt(PROMPT_C, PROMPT_SPACE, KeyCode.C);
			break;
		case PROMPT_SPACE:
			UpdatePrompt(PROMPT_SPACE, PROMPT_SHIFT, KeyCode.Space);
			break;
		case PROMPT_SHIFT:
			UpdatePrompt(PROMPT_SHIFT, PROMPT_Q, KeyCode.LeftShift);
			break;
		case PROMPT_Q:
			UpdatePrompt(PROMPT_Q, PROMPT_NULL, KeyCode.Q);
			break;
		case PROMPT_E:
			UpdatePrompt(PROMPT_E, PROMPT_NULL, KeyCode.E);
			break;
			
		default:
			break;
		}		
	}
	
	/// <summary>
	/// Jumps straight to E: the prompt on screen fades out and E shows at once.
	/// </summary>
	public void ShowWatchPrompt()
	{
		if(promptShown)
		{
			FadeGUITextureOut(commandDisplay[currentPrompt]);
		}
		promptShown = false;
		currentPrompt = PROMPT_E;
		readyToShowPrompt = true;
	}
	
	public void DismissCurrentPrompt()
	{
		DismissPrompt(currentPrompt, PROMPT_NULL);
	}
	
	void UpdatePrompt(int prompt, int nextPrompt, KeyCode dismissKey)
	{	
		currentPrompt = prompt;
		
		if(readyToShowPrompt && !promptShown)
		{
			if(! showEveryTime)
			{
				// For example, prompt 2 uses the key ShowPrompt2, and only the key's presence, not
				// its value, marks the prompt as seen.
				string key = "ShowPrompt" + currentPrompt;
				
				if(PlayerPrefs.HasKey(key))
				{
					// A skip leaves readyToShowPrompt true, so the next prompt in the chain is
					// shown on the following frame without waiting.
					currentPrompt = nextPrompt;
					return;
				} else
				{
					PlayerPrefs.SetInt(key, 0);
				}
			}
		
			FadeGUITextureIn(commandDisplay[currentPrompt]);
			readyToShowPrompt = false;
			promptShown = true;
		} else if(promptShown && Input.GetKeyDown(dismissKey)) {
			DismissPrompt(prompt, nextPrompt);		
		}
	}
	
	void DismissPrompt(int prompt, int nextPrompt)
	{
		if(prompt != PROMPT_NULL)
		{
			FadeGUITextureOut(commandDisplay[currentPrompt]);
		}
		promptShown = false;
		StartCoroutine(WaitToEnablePrompt(delayBetweenPrompts));
		currentPrompt = nextPrompt;		
	}
	
	void FadeGUITextureIn(GUITexture texture)
	{
		StartCoroutine(FadeGUITexture(fadeTime, maxOpacity, texture));
	}
	
	void FadeGUITextureOut(GUITexture texture)
	{
		StartCoroutine(FadeGUITexture(fadeTime, 0, texture));
	}
	
	IEnumerator WaitToEnablePrompt(float delay)
	{
		yield return new WaitForSeconds(delay);
		readyToShowPrompt = true;
	}
	
	IEnumerator FadeGUITexture(float fadeDuration, float finalOpacity, GUITexture texture)
	{
		float originalAlpha = texture.color.a;
		
		// Each frame lerps from the texture's current alpha rather than its start alpha, so the
		// fade eases in. t reaches 1 after about fadeDuration seconds; for example, fadeTime 1 at
		// 60 fps takes about 60 frames.
		for (float t = 0f; t < 1.0f; t += Time.deltaTime / fadeDuration)
		{
			Color newColor = texture.color;
			
			newColor.a = Mathf.Lerp(texture.color.a, finalOpacity, t);
			texture.color = newColor;

			yield return null;
		}
	}

}
