using UnityEngine;

public class DoveFly : MonoBehaviour {
	
	public float vel = 3;
	private int dir;
	// Use this for initialization
	void Start () {
		// The sign of the starting x scale sets the direction. The cast truncates, so a scale
		// between -1 and 1 gives 0 and the dove flies left.
		dir = (int)transform.localScale.x;
	}
	
	// Update is called once per frame
	void Update () {
		if (dir > 0) {
			Vector2 newVel = GetComponent<Rigidbody2D> ().velocity;
			newVel.x = vel;
			GetComponent<Rigidbody2D> ().velocity = newVel;
		} else {
			Vector2 newVel = GetComponent<Rigidbody2D> ().velocity;
			newVel.x = -vel;
			GetComponent<Rigidbody2D> ().velocity = newVel;
		}
	}
}
