/*
 * Makes a frog hop between waypoints. After it has been grounded for maxTimeGrounded seconds, it
 * turns toward the current waypoint and pushes up and toward it with AddForce. Drag is 8 on the
 * ground and 1 in the air, and the ground timer restarts whenever it is airborne. The waypoint
 * index advances within 1 unit in x, checked on every step whether or not the frog is grounded.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[Serializable]
public class FrogAI : MonoBehaviour
{

	public float maxTimeGrounded = 2f;
	private float timeGrounded = 0;
	public Transform groundCheck;
	public float groundedRadius = 0.02f;
	public LayerMask whatIsGround;
	public float verticalForce = 400;
	public float horizontalForce = 400;
	private Animator anim;
	public int currentWayPoint = 0;
	public Transform[] wayPoints;
	public float delayTime;
	public float maxDelay = 0.5f;
	private bool grounded;
	private bool facingRight = true;

	// Start is called before the first frame update
	public virtual void Start ()
	{
		anim = GetComponent<Animator>();
		delayTime += Time.deltaTime;
	}

	public virtual void FixedUpdate ()
	{
		// Grounded means any whatIsGround collider overlaps a groundedRadius circle at
		// groundCheck.
		grounded = Physics2D.OverlapCircle (groundCheck.position, groundedRadius, whatIsGround);
		anim.SetBool ("Ground", grounded);
		anim.SetFloat ("vSpeed", GetComponent <Rigidbody2D> ().velocity.y);
		float xDistanceToWaypoint = wayPoints [currentWayPoint].position.x - transform.position.x;
		if (grounded) {
			GetComponent <Rigidbody2D> ().drag = 8f;
			timeGrounded += Time.deltaTime;
			// The timer resets only when airborne, so once it passes the limit the force is added
			// on every grounded step until the frog leaves the ground.
			if (timeGrounded >= maxTimeGrounded) {
				// Same facing rule as the dog's patrol: face left when at least 0.1 units right of
				// the target waypoint, otherwise face right.
				if (currentWayPoint == 1) {
					if (transform.position.x - wayPoints [1].position.x >= 0.1f) {
						if (facingRight)
							Flip ();
					}
					if (transform.position.x - wayPoints [1].position.x <= 0.1f) {
						if (!facingRight)
							Flip ();
					}

				}

				if (currentWayPoint == 0) {
					if (transform.position.x - wayPoints [0].position.x <= 0.1f) {
						if (!facingRight)
							Flip ();
					}
					if (transform.position.x - wayPoints [0].position.x >= 0.1f) {
						if (facingRight)
							Flip ();
					}
				}
				GetComponent <Rigidbody2D> ().AddForce (new Vector2 (Mathf.Sign (xDistanceToWaypoint) * horizontalForce, verticalForce));
			}
		} else {
			GetComponent <Rigidbody2D> ().drag = 1f;
			timeGrounded = 0;
		}
		
		// Uses a 1-unit threshold, wider than the grounded checks, so a hop landing near a
		// waypoint still counts as reaching it.
		if (Mathf.Abs (xDistanceToWaypoint) < 1) {
			currentWayPoint++;
			if (currentWayPoint >= wayPoints.Length) {
				currentWayPoint = 0;
			}
		}
	}

	public virtual void Flip ()
	{
		facingRight = !facingRight;
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}
}
