using UnityEngine;

[System.Serializable]
public class ElevatorParallax : MonoBehaviour{
	public float scrollSpeed;
	public GameObject elevator;
	public float offset;
	
	public ElevatorParallax (){
		scrollSpeed = 0.5f;
	}
	// Use this for initialization
	public virtual void  Start (){

	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
		// Mathf.Sign returns 1 for zero, so the texture keeps scrolling while the elevator is
		// still.
		offset += Time.deltaTime * scrollSpeed * Mathf.Sign(elevator.GetComponent<Rigidbody2D>().velocity.y);
		
		// Accessing material gives this renderer its own material instance.
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0, -offset));
	}
	
	
	
	public virtual void Main (){}
}
