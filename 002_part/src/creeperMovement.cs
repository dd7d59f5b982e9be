using UnityEngine;

/// <summary>
/// Has no behaviour.
/// </summary>
public class creeperMovement : MonoBehaviour 
{
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void moveTo()
	{
	}
	
	public void moveIn()
	{}
	
	public void stopMove()
	{}
}
