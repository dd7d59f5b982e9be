/*
 * Each frame it copies the hit and escape counts from aiAnimationController and scores them, and
 * OnGUI shows them with the seconds played.
 */
using UnityEngine;

public class scoreCalc : MonoBehaviour {
	
	public float hitCount;
	public float escapes;
	public float score;
	public string timer = GameController.startTime.ToString("{0:0}:{0:0}"); 
	private bool showGUI = false;
	
	void Update ()
	{
		hitCount = aiAnimationController.backhandCount;
		escapes = aiAnimationController.reachHitCount;
		
		// A hit costs 1 and an escape gains 2, so 3 hits and 2 escapes give 1.
		score = ( (hitCount * -1.0f) + (escapes * 2.0f));
		
	}
	
		
	void OnGUI()
	{
	
		GUI.Label( new Rect( 10, 10, 200, 200 ), "Total times Hit: " + hitCount +"\nTotal escapes: " 
			+ escapes + "\nTime played: " + Time.time + "\nTotal Score: " + score);
	}
}
