using UnityEngine;

public class DoveWalk : MonoBehaviour {
	
	// Different types of movemnt
	public float speed = 1.3f;							//The speed of normal patrol and chasing speed of the enemy
	
	public int currentWayPoint;							//For patrolling from waypoint to waypoint
	public Transform[] wayPoints;						//Array of the locations of the waypoints.
	
	// Enemy life bar
	public int lives = 2;								// How many times the enemy can be hit
	
	
	// Player detection and facin direction 
	public bool facingRight = true;					//For determining which way the dove is currently facing.
	
	// Ground detection
	public Transform groundCheck;						// For checking if we are on the ground
	public LayerMask whatIsGround;						// define platforms
	public float groundedRadius = .02f;					// Radius around groundcheck to check if we are grounded
	public bool grounded = false;						// To ease movmement when we are in the air
	
	/// <summary>
	/// Grows every frame. Walking starts only once this exceeds maxDelay and the dove is grounded.
	/// </summary>
	public float delayTime = 0;
	public float maxDelay = 2;
	
	void Update () {
		delayTime += Time.deltaTime;
	}
	
	void FixedUpdate () {
		// Check if we are on the ground
		grounded = Physics2D.OverlapCircle(groundCheck.position, groundedRadius, whatIsGround);
		
		if (grounded && delayTime > maxDelay) {
			// High drag while walking on the ground, and low drag otherwise.
			GetComponent<Rigidbody2D>().drag = 8;
			Vector2 targetVelocity = this.GetComponent<Rigidbody2D> ().velocity;
			GetComponent<Rigidbody2D>().isKinematic = false;
			float target = wayPoints [currentWayPoint].position.x - transform.position.x;
			targetVelocity.x = Mathf.Sign(target) * speed;
			
			this.GetComponent<Rigidbody2D> ().velocity = targetVelocity;
			
			// Check if we have reached our target
			if (Mathf.Abs (target) < 1) {
				Flip ();
				currentWayPoint++;
				// if we have reach the last waypoint restart
				if (currentWayPoint >= wayPoints.Length) {
					currentWayPoint = 0;
				}
			}
			
			// Check if we have flip when chasing and have reach a waypoint, if so flip
			
			if (transform.position.x - wayPoints[0].position.x >= 0 && facingRight) {
				// Corrects facing at the ends, which expects waypoint 0 to be right of waypoint 1.
				Flip ();
			}else if (transform.position.x - wayPoints[1].position.x <= 0 && !facingRight) {
				Flip ();
			}
		} 
		else {
			GetComponent<Rigidbody2D>().drag = 1;
		}		
	}
	
	public void Hurt() {
		lives--;
	}
	
	public void Flip() {
		// Switch the way the dove is labelled as facing.
		facingRight = !facingRight;
		// Multiply the x component of localScale by -1.
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}
}
