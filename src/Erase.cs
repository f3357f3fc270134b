using UnityEngine;

[System.Serializable]
public class Erase : MonoBehaviour{
	
	private float nextActionTime;
	public int lives;
	public float period;
	
	public Erase (){
		lives = 6;
		period = 5.0f;
	}
	// Use this for initialization
	public virtual void  Start (){
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		// While lives is 6, logs once per period. nextActionTime starts at 0, and a long stall
		// catches up one period per frame.
		if (lives == 6)
		{
			if(Time.time > nextActionTime ) {
				nextActionTime += period;
				Debug.Log("Arise");
			}
		}
	}
	
}
