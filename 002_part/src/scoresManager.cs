using UnityEngine;

public class scoresManager : MonoBehaviour 
{
	
	public GUIText[] textboxes;
	//also use this to load new scors in Game 
	private string levelName;
	
	// Use this for initialization
	void Start () 
	{
		
		levelName = Application.loadedLevelName;
		for( int i=0; i < 5; i++ )
		{
			//check to see if score  exists yet
			if(PlayerPrefs.HasKey("Coffee Infused" + levelName + "score"+i) == false)
			{
				PlayerPrefs.SetFloat("Coffee Infused" + levelName + "score"+i,0);
			}
		}
	}
	
	/// <summary>
	/// Inserts score into a top-five list kept in descending order. Whatever a slot held is carried
	/// down as the next score to place. For example, stored 9,5,0,0,0 with a new 7 becomes
	/// 9,7,5,0,0.
	/// </summary>
	public void finishedGame(float score)
	{
		
		float tempScore;
		int placement = 0;
		
		//Save high score here
		for(int i = 0; i < 5; i ++)
		{
			//check scor
			tempScore = PlayerPrefs.GetFloat("Coffee Infused" + levelName + "score" + i);
			// A slot holding 0 counts as empty and is always taken, and once the new score is
			// placed every slot below takes the score carried down to it.
			if(tempScore < score || tempScore == 0 || placement > 0)
			{
				print (tempScore);
				print (score);
				PlayerPrefs.SetFloat("Coffee Infused" + levelName + "score" + i, score);
				placement ++;
				score = tempScore;
			}
			textboxes[i].text = PlayerPrefs.GetFloat("Coffee Infused" + levelName + "score" + i).ToString();
			// placement equals 1 only at the slot where the new score landed. Slots above it stay
			// at 0 and slots below reach 2 or more, so they show red.
			if(placement == 1)
			{
				//set to highest score color to yellow
				textboxes[i].color = Color.yellow;
			}else{
				//set to others colors
				textboxes[i].color = Color.red;
			}
		}
	}
}
