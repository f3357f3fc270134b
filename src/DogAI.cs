/*
 * Runs a simpler dog enemy on three Animator states. Walk moves toward the current waypoint and
 * switches to run when the line of sight reaches the player. Run chases until the player is over 7
 * units away or the dog strays beyond maxDistance from the midpoint of waypoints 0 and 1. A Player
 * collision requests bark, which has no branch here. player is not looked up, so it must be set on
 * the component.
 */
using System;
using UnityEngine;

[Serializable]
public class DogAI : MonoBehaviour
{
    public GameObject player;
    public bool facingRight = true;	

    public float patrolVel = 1.3f;
    public float chaseVel = 5f;
    public Transform lineOfSight;
	public float distanceAway = 10;

    public int currentWayPoint;
    public Transform[] wayPoints;

    public Animator anim;
    public AnimatorStateInfo currentBaseState;
    public static int pitbullWalkState = Animator.StringToHash("Base Layer.PitbullWalk");
    public static int pitbullRunState = Animator.StringToHash("Base Layer.PitbullRun");
    public static int pitbullBarkState = Animator.StringToHash("Base Layer.PitbullBark");
    public int layerMask;
    public bool bark;

    public float maxDistance = 12;

    public virtual void  Start (){
		anim = GetComponent<Animator>();
		// The mask covers every layer except Enemy, so the linecast stops at the first non-enemy
		// collider and a chase starts only if that collider is the player.
		layerMask = 1 << LayerMask.NameToLayer ("Enemy");
		layerMask = ~layerMask;
	}
	
    public virtual void  Update (){
	}
	
	
	public virtual void  FixedUpdate (){
		currentBaseState = anim.GetCurrentAnimatorStateInfo(0);


		if (currentBaseState.nameHash == pitbullWalkState) {
			anim.SetBool("Walk", false);
			anim.SetBool ("Bark", false);
			
			Vector2 v = GetComponent<Rigidbody2D>().velocity;
			
			float xDistanceToWaypoint = wayPoints [currentWayPoint].position.x - transform.position.x;
			RaycastHit2D hit = Physics2D.Linecast (transform.position, lineOfSight.position, layerMask);
			
			// Patrol speed is constant toward the waypoint; only the sign of the gap matters.
			v.x = Mathf.Sign (xDistanceToWaypoint) * patrolVel;
			GetComponent<Rigidbody2D>().velocity = v;
			
			if (bark) {
				Flip ();
				anim.SetBool ("Bark", true);
			} else if (hit.collider != null) {
				if (hit.collider.gameObject.tag == "Player")
					anim.SetBool ("Run", true);
			} else if (Mathf.Abs (xDistanceToWaypoint) < 1) {	
				currentWayPoint++;
				if (currentWayPoint >= wayPoints.Length) {
					currentWayPoint = 0;
					
				} 
				
			}
		}
		
		
		if (currentBaseState.nameHash == pitbullRunState) {
			anim.SetBool ("Run", false);
			
			Vector2 v = GetComponent<Rigidbody2D>().velocity;
			RaycastHit2D hit = Physics2D.Linecast (transform.position, lineOfSight.position, layerMask);
			float xDistanceToPlayer = player.transform.position.x - transform.position.x;
			v.x = Mathf.Sign (xDistanceToPlayer) * chaseVel;
			GetComponent<Rigidbody2D>().velocity = v;
			
			
			// Recomputed each run step from two waypoints, so waypoints at 10 and 2 give 6.
			float midPoint = wayPoints [1].position.x + (wayPoints[0].position.x - wayPoints [1].position.x) * 0.5f;
			if (Mathf.Abs (player.transform.position.x - transform.position.x) > 7 || (Mathf.Abs(transform.position.x - midPoint) > maxDistance)) {
				currentWayPoint = 0;
				anim.SetBool ("Walk", true);
				Flip ();
			}
			
			
			if (bark)
				anim.SetBool ("Bark", true);
		}
		bark = false;
		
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
	
}
