/*
 * Runs one level's shared state. On start it finds the player, audio sources and path blockers,
 * unpauses, and hides each blocker by turning off its renderer and making its collider a trigger.
 * Each frame it tracks how long no movement key has been held: frost builds on screen after
 * frostStartTime, and the player dies after maxIdleTime. It also updates the countdown shown on
 * the UI and a difficulty value. Pausing switches timeScale, audio mute and the cursor together.
 * Death runs once through a guarded coroutine that records the score, shows the death screen and
 * reloads the level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour {

	// game variables
	public bool paused;
	private const int SECONDS_PER_MIN = 60; // 60 sec for every min, 
	public AudioSource[] sounds;
    public float aiDifficulty;
    public scoresManager scoretable;

	// UI variables
	public GameObject pauseMenu;
	public GameObject controlsScreen;
	public GameObject deathScreen;
	public vp_FPInput enableMouse;

	// player variables
	public static float startTime;
	public GameObject player;
	public float timerScore;
	private bool timerActive;
    public float hitDamage = 0.35f;

	//AI variables
	public GameObject[] aiBlockers;
	public GameObject ui;

	public float maxIdleTime = 15f;
	public float frostStartTime = 5f;
	private float timeStationary = 0f;
	private bool dying;
	/// <summary>
	/// Static, so it keeps its value across level reloads; ResetTimer replaces the 20-second
	/// default.
	/// </summary>
	private static float timerCoundDownStart = 20f; 
	/// <summary>
	/// beingChased is true while this list holds any entry; an AI added twice needs two StopChase
	/// calls.
	/// </summary>
	private List<GameObject> chasingAI = new List<GameObject>();
	private FrostEffect screenFrost;

	// Use this for initialization
	void Start () 
	{
		// Only sources present at level start are collected, so pause and resume mute just these.
		sounds = FindObjectsOfType<AudioSource>();
		startTime = Time.time;
		// Each level played counts its own hits and escapes.
		aiAnimationController.backhandCount = 0;
		aiAnimationController.reachHitCount = 0;
        player = GameObject.FindGameObjectWithTag("Player");
        enableMouse = player.GetComponent<vp_FPInput>();
		aiBlockers = GameObject.FindGameObjectsWithTag("aiBlocker");

        // ResumeGame uses sounds, enableMouse and pauseMenu, so it must follow the lookups above.
        ResumeGame(); // Unpauses game and hides main menu on start

		// remove walls used to stop AI pathing
		foreach( GameObject g in aiBlockers)
		{
		   ((MeshRenderer) g.GetComponent<MeshRenderer>()).enabled = false;
			((BoxCollider) g.GetComponent<BoxCollider>()).isTrigger = true;
		}
		
		screenFrost = player.GetComponentInChildren<FrostEffect>();
    }
	
	// Update is called once per frame
	void Update () 
	{
		// Only W, A, S or D reset this; turning the mouse or other keys does not count as moving.
		timeStationary += Time.deltaTime;
	 	if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.A)
		|| Input.GetKey(KeyCode.D))
		{
			timeStationary = 0f;
		}

		if(timeStationary > maxIdleTime)
		{
			// Called every frame past the limit, but the dying flag turns later calls into no-ops.
			OnDeath(); // die of frost
            
		} 

		if(timeStationary > frostStartTime)
		{
			// With defaults 5 and 15, each second adds 1/10, so frost reaches 1.0 exactly when
			// death triggers.
			screenFrost.FrostAmount += Time.deltaTime / (maxIdleTime - frostStartTime);
		}
		else if(screenFrost.FrostAmount > 0)
		{
			// Thaws at 1/15 per second, so full frost needs fifteen seconds of movement to clear.
			screenFrost.FrostAmount -= Time.deltaTime / maxIdleTime;
		}
		
        TimerCount();
        
        // Logarithmic in game time: at 50 s the log term is 0, giving 6; at 500 s it gives 7.
        aiDifficulty = Mathf.Log10(Time.time * 0.02f)+ 6;
        
        if (ui != null)
        {
            ui.guiText.text = TimeToString(timerScore);
        }
		
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            pause();
        }
	}

	public void pause()
	{
		if(!paused)
		{
		 	// Update keeps running at timeScale 0, so Escape can still unpause; Time.time also
		 	// stops, freezing the countdown.
		 	Time.timeScale = 0; //pauses game
			paused = true;
			enableMouse.ForceCursor = true;
            pauseMenu.SetActive(true); //show menu
			
            foreach (AudioSource s in sounds)
            {
                s.mute = true; // stops all unity controlled sounds
            }
            Screen.lockCursor = false; // shows mouse
        }

        else
        {
            Time.timeScale = 1;
            foreach (AudioSource s in sounds)
            {
                s.mute = false;
            }
            paused = false;
			enableMouse.ForceCursor = false;
            pauseMenu.SetActive(false);
            Screen.lockCursor = true;
        }
    }

	public bool beingChased()
	{
		if(chasingAI.Count == 0)
		{
			return false;
		}
		return true;
	}

	// Used to restart game after player death.
	public static void ResetGame()
	{ 
	 	startTime = Time.time; // to calculate time elapsed
	 	Application.LoadLevel(Application.loadedLevel);
	}

	public void StartTimer(float startingTime)
	{	
		ResetTimer(startingTime);
		SetTimerEnabled(true);
	}

	public void SetTimerEnabled(bool enabled)
	{		
		timerActive = enabled;
	}

	public void ResetTimer(float newTime)
	{
		timerCoundDownStart = newTime;
		startTime = Time.time;
		
		// Each reset restarts the watch and prompt sequence too.
		StartCoroutine(ShowWatch());
	}
	
	private void TimerCount()
	{
		if(timerActive)
		{
			// With a 20-second start and 7 s elapsed this gives 13; it is held at 0 once time runs
			// out.
			timerScore = timerCoundDownStart - (Time.time - startTime);
			if(timerScore < 0)
			{
				timerScore = 0;
			}
		}
    }

	private string TimeToString(float time)
	{
		// Seconds are truncated: 75.6 gives 1 and 15, shown as "1:15"; 9 gives "0:09".
		int min = (int) timerScore / SECONDS_PER_MIN;
		int sec = (int) (timerScore % SECONDS_PER_MIN);
		return "" + min + ":" + sec.ToString().PadLeft(2, '0');
    }
    
	public void AddChase(GameObject aiToAdd)
	{
        if (chasingAI.Count == 0)
        {
        }
        chasingAI.Add(aiToAdd);

    }

	public void StopChase(GameObject aiToRemove)
	{
		chasingAI.Remove(aiToRemove);
        if (chasingAI.Count == 0)
        {
        }
    }

	public void QuitGame()
	{
		Application.Quit ();
	}

	public void ReturnToMainMenu()
	{
		// Time.timeScale is global and survives scene loads, so it is restored before loading.
		Time.timeScale = 1;
		paused = false;
        enableMouse.ForceCursor = false;
        pauseMenu.SetActive(false);
		Application.LoadLevel(0);
		Debug.Log("Menu pressed");
	}

	public void ShowControls()
	{
		controlsScreen.SetActive(true);
	}

	public void HideControls()
	{
		controlsScreen.SetActive(false);
    }

    public void playerHit()
    {
        player.SendMessage("Damage", hitDamage);
    }

    public void OnDeath()
    {
        // Stays set until the level reloads, so only one death sequence runs.
        if (dying)
            return;
        dying = true;
        StartCoroutine(ResetAfterDeath());
    }

    public void ResumeGame()
    {
		Time.timeScale = 1;
		foreach (AudioSource s in sounds)
		{
			s.mute = false;
		}
		paused = false;
		enableMouse.ForceCursor = false;
		pauseMenu.SetActive(false);
	}
	
	
	private IEnumerator ShowWatch()
	{
		player.SendMessage("SetWatchVisible", true);
		// WaitForSeconds uses scaled time, so pausing stretches this watch-and-prompt sequence.
		yield return new WaitForSeconds(2f);
		player.SendMessage("SetWatchVisible", false);
		
		ControlsPrompt ctrlScreen = FindObjectOfType<ControlsPrompt>();
		yield return new WaitForSeconds(1f);
		ctrlScreen.ShowWatchPrompt();
		yield return new WaitForSeconds(4f);
		ctrlScreen.DismissCurrentPrompt();
	}

	private IEnumerator ResetAfterDeath()
	{

        // Score is recorded immediately, before the delay and the death screen.
        scoretable.finishedGame(player.GetComponent<scoreCalc>().score);
        yield return new WaitForSeconds(2f);
		deathScreen.SetActive(true);
		enableMouse.AllowGameplayInput = false;
		player.GetComponentInChildren<vp_FPController>().Stop();
		player.GetComponentInChildren<vp_FPCamera>().enabled = false;
        yield return new WaitForSeconds(4f);
        aiAnimationController.backhandCount = 0;
        aiAnimationController.reachHitCount = 0;
		Application.LoadLevel(Application.loadedLevel);
    }
}
