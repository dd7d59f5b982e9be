/*
 * Drives a creature's Animator flags and sounds for its actions. Most actions set Animator bools
 * and play a sound. Growl, reach, backhand and scream start stopAnim, which waits for that
 * action's length, clears its flag and falls back to walk. Reach and backhand also bump static
 * tallies and post a message through guiObject. Update keeps the Animator speed equal to
 * animationSpeed.
 */
using UnityEngine;
using System.Collections;

public class aiAnimationController : MonoBehaviour {
	
	public Animator aiAnimation;
    public soundSystem aiSounds;
	
	public float animationSpeed = 1.0f;
    [Range(1.0f, 10.0f)] public float walkSpeed;
    [Range(1.0f, 10.0f)] public float backhandLength;
    [Range(1.0f, 10.0f)] public float reachLength;
    [Range(1.0f, 10.0f)] public float screamLength;

	/// <summary>
	/// Set by growl from its argument just before stopAnim reads it.
	/// </summary>
	public float growlLength;
	public float idleLength;
	public float endDelay = 3;

    /// <summary>
    /// Static, so the counts are shared by all creatures; GameController clears them when a level
    /// starts.
    /// </summary>
    public static int backhandCount;
    public static int reachHitCount;
	public guiFade guiObject;

	public void growl(float turnLength){
       
        // Must precede StartCoroutine, since stopAnim reads growlLength before its first yield.
        growlLength=turnLength;
        StartCoroutine(stopAnim("growl"));
        aiSounds.playSound("Breathing (alt)", true);
	}
	
	public void startjump()
	{
		//play appropriate animation
		aiAnimation.SetBool("onJumpDown", true);
	}
	
	public void midJump () {
		aiAnimation.SetBool("onFalling", true);
	}
	
	public void landJump() {
		aiAnimation.SetBool("onLanding", true);
		
		aiSounds.playSound("ThudAgainstGround", false);
	}
	
	public void Reach () {
        //play appropriate animation
        aiAnimation.SetBool("onWalk", false);
        aiAnimation.SetBool("onAttackReach", true);
        StartCoroutine(stopAnim("reach"));
	 	//Play sound
		aiSounds.playSound("Swipe (Miss)", true);
        // A reach counts as an escape, unlike backhand, which counts as a hit.
        reachHitCount += 1; //keep track of reach hits
		guiObject.playerAction("Escape +1");
	}
	
	public void backhand() {
        aiAnimation.SetBool("onWalk", false);
        aiAnimation.SetBool("onAttackBackhand", true);
        StartCoroutine(stopAnim("backhand"));
	 	//play sound
        aiSounds.playSound("Swipe (Hit)", true);
        backhandCount += 1; //keep track of swipe hits
		guiObject.playerAction("Hit +1");
	}
	
	public void scream()
	{
		//play anim
		aiAnimation.SetBool("onWalk",false);
		aiAnimation.SetBool("onPlayerLost",true);		
		//play sound
        StartCoroutine (stopAnim("scream"));
		string[] screams ={"Growl1","Growl2","Growl3","Growl4"};
        // Integer Random.Range excludes the maximum, so any of the four screams is picked.
        int index = Random.Range(0,screams.Length);
        aiSounds.playSound(screams[index], true);
	}
	
	public void walk() {
		aiAnimation.SetBool("onJumpDown",false);
		//animate and sound, looped
	    aiSounds.playSound("scampering", animationSpeed/4, true);
		aiAnimation.SetBool("onWalk",true);
		
	}
		
	// Update is called once per frame
	void Update () {
		// Applied every frame, so changes to animationSpeed take effect immediately.
		aiAnimation.speed = animationSpeed;
	}
	
	public void gameDelay()
	{
        // Counts down only while above 1; from 3 that takes about two seconds of calls.
        if (endDelay > 1)
        {
            endDelay -= Time.deltaTime;
        }
    }
	
	private IEnumerator stopAnim (string animation)
	{
        switch (animation)
        {
            case "growl":
                yield return new WaitForSeconds(growlLength);
                walk();
                break;
            case "reach":
                // Attack waits scale with speed: reachLength 4 at speed 2 waits 2 s; growl and
                // scream do not scale.
                yield return new WaitForSeconds(reachLength / animationSpeed);
                aiAnimation.SetBool("onAttackReach", false);
                walk();
                break;
            case "playerNoticed":
                yield return new WaitForSeconds(reachLength / animationSpeed);
                aiAnimation.SetBool("onPlayerNoticed", false);
                walk();
                break;
            case "backhand":
                yield return new WaitForSeconds(backhandLength / animationSpeed);
                aiAnimation.SetBool("onAttackBackhand", false);
                walk();
                break;
				case "scream":
				yield return new WaitForSeconds (screamLength);
				aiAnimation.SetBool("onPlayerLost",false);
				walk();
				break;
        }
    }

}
