/*
 * Runs a dog enemy on the Doberman walk, run and bark Animator states, using the same hashes as
 * DobermanAI, with debug logging. Walk patrols between waypoints, turning on arrival, and starts a
 * chase when the linecast hits the player. Run chases until the player is touched, caught boxed
 * nearby, or out of range of player or midpoint. Bark stops the player's input and movement each
 * step. Hurt only turns the dog while it walks.
 */
using System;
using UnityEngine;

[Serializable]
public class DogBackup : MonoBehaviour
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
    public static int dobermanWalkState = Animator.StringToHash("Base Layer.DobermanWalk");
    public static int dobermanRunState = Animator.StringToHash("Base Layer.DobermanRun");
    public static int dobermanBarkState = Animator.StringToHash("Base Layer.DobermanBark");
    bool bark;

    public float maxDistanceToPatrolPoint = 12;
    public float maxDistanceToPlayer = 12;
    public LayerMask whatIsPlayer;
    private float moveDir;
    private float midPoint;

    
    public RaycastHit2D hit;

    public virtual void  Start (){
		anim = GetComponent<Animator>();
		player = GameObject.FindGameObjectWithTag ("Player");
		
		// Fixed at Start as the halfway x of waypoints 1 and 0, the anchor for the run branch's
		// range check.
		midPoint = wayPoints [1].position.x + (wayPoints[0].position.x - wayPoints [1].position.x) * 0.5f;
	}
	
	public virtual void  FixedUpdate (){
		currentBaseState = anim.GetCurrentAnimatorStateInfo(0);

		// Limited to whatIsPlayer layers, though the walk branch still checks the tag.
		hit = Physics2D.Linecast (transform.position, lineOfSight.position, whatIsPlayer);
		
		if (currentBaseState.nameHash == dobermanWalkState) {
			player.GetComponent<KimchiControl>().persecuted = false;

			anim.SetBool("Walk", false);
			Vector2 v = GetComponent<Rigidbody2D>().velocity;
			
			float xDistanceToWaypoint = wayPoints [currentWayPoint].position.x - transform.position.x;
			v.x = Mathf.Sign (xDistanceToWaypoint) * patrolSpeed;
			GetComponent<Rigidbody2D>().velocity = v;

			// A collision bark comes before sighting, which comes before waypoint arrival, so the
			// index only moves when nothing is hit.
			if (bark == true) {
				anim.SetBool("Bark", true);
			} else if (hit.collider != null) {
				Debug.Log("hit.collider.gameObject: " + hit.collider.gameObject.name);
				if (hit.collider.gameObject.tag == "Player")
					anim.SetBool("Run", true);
			} else if (Mathf.Abs (xDistanceToWaypoint) < 1) {
				Debug.Log ("eeeeyyyyyyyyyyyyyyyyyyyyyyyyyyyyyyyyyyy22222222222222");
				// Turns before the index advances. Bound for waypoint 0, facing right, with it 0.5
				// ahead, 0.5 > 0.1 flips the dog, and then the index becomes 1.
				if ((xDistanceToWaypoint < .1f && facingRight == false && currentWayPoint == 1) || (xDistanceToWaypoint > .1f && facingRight == true && currentWayPoint == 0))
					Flip ();
				currentWayPoint++;
				if (currentWayPoint >= wayPoints.Length) {
					currentWayPoint = 0;
				}
			} else Debug.Log ("eeeeeeeeeeeeeeeyyyyyyyyyyyy3333333333333333");

		}
		if (currentBaseState.nameHash == dobermanRunState) {
			anim.SetBool ("Run", false);
			// Flags the player as chased; the walk branch clears it.
			player.GetComponent<KimchiControl>().persecuted = true;
			
			float direction = Mathf.Sign (player.transform.position.x - transform.position.x);
			Vector2 v = GetComponent<Rigidbody2D>().velocity;
			v.x = direction * chaseSpeed;
			GetComponent<Rigidbody2D>().velocity = v;
			Debug.Log("distance" + Mathf.Abs (player.transform.position.x - transform.position.x));
			Debug.Log("kimchi state: " + player.GetComponent<KimchiControl>().currentBaseState);

			if (bark == true) {
				anim.SetBool("Bark", true);
			} else if (player.GetComponent<KimchiControl>().currentBaseState.nameHash == KimchiControl.boxedState && Mathf.Abs (transform.position.x - player.transform.position.x) < 2){
				anim.SetBool ("Bark", true);
			} else if (Mathf.Abs (transform.position.x - midPoint) >= maxDistanceToPatrolPoint || Mathf.Abs (transform.position.x - player.transform.position.x) >= maxDistanceToPlayer) {
				Flip();
				anim.SetBool ("Walk", true);
			}
		}

		if (currentBaseState.nameHash == dobermanBarkState) {
			anim.SetBool ("Bark", false);
			// Disables player input and zeroes their movement for every step the bark state lasts.
			player.GetComponent<KimchiUserInput>().enabled = false;
			player.GetComponent<KimchiControl>().Move (0,0,false,false,false,false,false,false,false,0);
		}

		
		// A contact counts for the next step only.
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


	public virtual void Hurt(){
		// Reads the state cached by the last FixedUpdate.
		if (currentBaseState.nameHash == dobermanWalkState) 
			Flip();
	}

	
	
}
