/*
 * Drives a patrolling dog enemy from its Animator. Each physics step reads the base-layer state
 * hash and runs that state's branch: walk patrols the waypoints, run chases the player, bark
 * freezes the player and starts Wait, and the two stunt states turn the dog. Each branch then sets
 * Animator bools to request the next state. Collisions and Hurt only raise the bark and attacked
 * flags, which FixedUpdate reads and clears at its end. Start must run first to cache the
 * Animator, find the Player-tagged object and compute midPoint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DobermanAI : MonoBehaviour
{
    public GameObject player;
    public bool facingRight = true;	

    public float patrolSpeed = 1.3f;
    public float chaseSpeed = 5f;
    public Transform lineOfSight;

    public int currentWayPoint;
    public Transform[] wayPoints;

    Animator anim;
    AnimatorStateInfo currentBaseState;
    /// <summary>
    /// Compared with the base layer's current nameHash each step, so the Animator needs states at
    /// these full paths.
    /// </summary>
    public static int dobermanWalkState = Animator.StringToHash("Base Layer.DobermanWalk");
    public static int dobermanRunState = Animator.StringToHash("Base Layer.DobermanRun");
    public static int dobermanBarkState = Animator.StringToHash("Base Layer.DobermanBark");
    public static int dobermanStuntState = Animator.StringToHash("Base Layer.DobermanStunt");
    public static int dobermanAttackStuntState = Animator.StringToHash("Base Layer.DobermanAttackStunt");
    bool bark;

    public float maxDistanceToPatrolPoint = 12;
    public float maxDistanceToPlayer = 12;
    public LayerMask whatIsPlayer;
    private float moveDir;
    private float midPoint;

    public bool attacked;
    bool waiting;
    public RaycastHit2D hit;
    public bool fliped;

    public virtual void  Start (){
		anim = GetComponent<Animator>();
		player = GameObject.FindGameObjectWithTag ("Player");
		
		// Halfway x between the first two waypoints, so at least two are required: waypoint 1 at 2
		// and waypoint 0 at 10 give 2 + (10 - 2) * 0.5 = 6.
		midPoint = wayPoints [1].position.x + (wayPoints[0].position.x - wayPoints [1].position.x) * 0.5f;
	}
	
	public virtual void  FixedUpdate (){
		currentBaseState = anim.GetCurrentAnimatorStateInfo(0);

		// Cast every step whatever the state, from the dog to the lineOfSight point, against
		// whatIsPlayer layers only.
		hit = Physics2D.Linecast (transform.position, lineOfSight.position, whatIsPlayer);

		if (currentBaseState.nameHash == dobermanWalkState) {
			player.GetComponent<KimchiControl>().persecuted = false;

			anim.SetBool("Walk", false);
			Vector2 v = GetComponent<Rigidbody2D>().velocity;
			
			float xDistanceToWaypoint = wayPoints [currentWayPoint].position.x - transform.position.x;
			// Only the sign of the gap is used, so patrol speed stays constant, and Mathf.Sign(0)
			// is 1, so standing exactly on the waypoint moves right.
			v.x = Mathf.Sign (xDistanceToWaypoint) * patrolSpeed;
			GetComponent<Rigidbody2D>().velocity = v;

			// A collision bark comes before a hit this step, which comes before sighting the
			// player.
			if (bark == true) {
				anim.SetBool("Bark", true);
			} else if (attacked == true) {
				fliped = false;
				anim.SetBool("AttackStunt", true);
			} else if (hit.collider != null) {
				if (hit.collider.gameObject.tag == "Player")
					anim.SetBool("Run", true);
			}
			
			// Within 0.1 units the target advances, wrapping to 0 past the last waypoint.
			if (Mathf.Abs (xDistanceToWaypoint) < .1f) {
				currentWayPoint ++;
				if (currentWayPoint >= wayPoints.Length) {
					currentWayPoint = 0;
				}
			}

			// Turns the dog toward its target. Bound for waypoint 1 at x 2 from x 6, the gap 4
			// exceeds 0.1, so a right-facing dog flips. Each pair of tests excludes itself, so
			// there is at most one flip per step.
			if (currentWayPoint == 1) {
				if (transform.position.x - wayPoints [1].position.x > .1f && facingRight)
					Flip();
				if (transform.position.x - wayPoints [1].position.x < .1f && !facingRight)
					Flip();
			}
			if (currentWayPoint == 0) {
				if (transform.position.x - wayPoints [0].position.x < .1f && !facingRight)
					Flip();
				if (transform.position.x - wayPoints [0].position.x > .1f && facingRight)
					Flip ();
			}

		}
		if (currentBaseState.nameHash == dobermanRunState) {
			anim.SetBool ("Run", false);
			anim.SetBool ("Stunt", false);
			player.GetComponent<KimchiControl>().persecuted = true;

			float direction = Mathf.Sign (player.transform.position.x - transform.position.x);
			Vector2 v = GetComponent<Rigidbody2D>().velocity;
			v.x = direction * chaseSpeed;
			GetComponent<Rigidbody2D>().velocity = v;
			if (bark == true) {
				anim.SetBool("Bark", true);
			} else if (player.GetComponent<KimchiControl>().currentBaseState.nameHash == KimchiControl.boxedState && Mathf.Abs (transform.position.x - player.transform.position.x) < 2){
				anim.SetBool ("Bark", true);
			} else if (Mathf.Abs (transform.position.x - midPoint) >= maxDistanceToPatrolPoint || Mathf.Abs (transform.position.x - player.transform.position.x) >= maxDistanceToPlayer) {
				Flip ();
				anim.SetBool ("Walk", true);
			} else if (player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash == KimchiControl.climbJumpState){
				Flip ();
				anim.SetBool ("Walk", true);
			} else if (player.GetComponent<KimchiControl>().climbHang){
				Flip ();
				anim.SetBool ("Walk", true);
			} else if (player.GetComponent<KimchiControl>().grounded && player.transform.position.y > transform.position.y){
				Flip();
				anim.SetBool ("Walk", true);
			} else {
				
				// The player is behind the dog or less than 1 unit ahead, so it turns and stunts.
				// Facing right at x 5 with the player at 5.5 gives 5.5 - 6 = -0.5 < 0.
				if ((!facingRight && transform.position.x - 1 - player.transform.position.x < 0) || (facingRight && player.transform.position.x - (transform.position.x + 1) < 0)) {
					Flip();
					anim.SetBool ("Stunt", true);
				}
			}
		}
		if (currentBaseState.nameHash == dobermanBarkState) {
			anim.SetBool ("Bark", false);
			player.GetComponent<KimchiUserInput>().enabled = false;
			player.GetComponent<KimchiControl>().Move (0,0,false,false,false,false,false,false,false,0);
			KimchiControl playerControl = player.GetComponent<KimchiControl>();
			// Turns to face the player when both face the same way and the player is behind the
			// dog, unless the player is boxed.
			if (playerControl.facingRight && facingRight && (playerControl.currentBaseState.nameHash != KimchiControl.boxedState) && transform.position.x - player.transform.position.x > 0)
				Flip();
			else if (!playerControl.facingRight && !facingRight && (playerControl.currentBaseState.nameHash != KimchiControl.boxedState) && transform.position.x - player.transform.position.x < 0)
				Flip ();
			// Wait starts once per bark; its reload ends the dog.
			if (!waiting) {
				waiting = true;
				StartCoroutine (Wait ());
			}
		}
		if (currentBaseState.nameHash == dobermanStuntState) {
			anim.SetBool("Stunt", false);
			if (bark == true) {
				anim.SetBool("Bark", true);
			}
		}

		if (currentBaseState.nameHash == dobermanAttackStuntState) {
			Debug.Log("In attackstunt");
			if (bark == true) {
				anim.SetBool("Bark", true);
			}
			// fliped limits this to one turn while the state lasts, and the walk branch resets it
			// when attacked.
			if (!fliped) {
				Flip ();
				fliped = true;
			}
			anim.SetBool ("AttackStunt", false);
		}

		// Both flags live for one step, so a bark or hit only counts if the branch running this
		// step reads it.
		bark = false;
		attacked = false;
	}
	public virtual void  Flip (){
		facingRight = !facingRight;
		
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}
	
	public virtual void  OnCollisionEnter2D ( Collision2D coll   ){
		if (coll.gameObject.tag == "Player")
			bark = true;
	}

	public virtual IEnumerator  Wait (){
		// After two seconds, one life is taken from the shared GameManager and the current level
		// reloads by name.
		yield return new WaitForSeconds(2);
		GameManager.gameManager.lives = GameManager.gameManager.lives-1;
		Application.LoadLevel(Application.loadedLevelName);
	}

	public virtual void Hurt(){
		Debug.Log ("hurtttt");
		// Reads the state cached by the last FixedUpdate, so hits count only while walking. The
		// walk branch then turns attacked into AttackStunt.
		if (currentBaseState.nameHash == dobermanWalkState) 
			attacked=true;
	
	}
	
}
