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
		
		// System.Math.Sign gives 0 for zero, unlike Mathf.Sign, so the texture stops while the
		// elevator is still.
		offset += Time.deltaTime * scrollSpeed * System.Math.Sign(elevator.GetComponent<Rigidbody2D>().velocity.y);
		
		// Accessing material gives this renderer its own material instance.
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0, -offset));
	}
	
	
	
}
