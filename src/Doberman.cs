using UnityEngine;

/// <summary>
/// Runs as a state machine keyed on the Animator's base-layer state. Each branch sets bools to
/// request the next state, and the target state clears its own bool when entered.
/// </summary>
public class Doberman : Enemy {
	
	public GameObject player;							//Reference to the kimcho character
	public KimchiHealth kimchiHealth;								//Reference to the player health script
	public static int dobermanWalkState = Animator.StringToHash("Base Layer.DobermanWalk");
	public static int dobermanRunState = Animator.StringToHash("Base Layer.DobermanRun");
	public static int dobermanBarkState = Animator.StringToHash("Base Layer.DobermanBark");
	public static int dobermanStuntState = Animator.StringToHash("Base Layer.DobermanStunt");
	public static int dobermanAttackStuntState = Animator.StringToHash("Base Layer.DobermanAttackStunt");

	
	public bool facingRight = true;					//For determining which way the doberman is currently facing.
	
	public float patrolSpeed = 1.3f;						//The patrolling speed of the enemy.
	public float chaseSpeed = 5f;						//The while chasing speed of the enemy.
	public Transform lineOfSight;						//For checking if Kimcho is in front of him when searching.

	public int currentWayPoint;							//For patrolling from waypoint to waypoint
	public Transform[] wayPoints;						//Array of the locations of the waypoints.

	
	private Animator anim;								//Reference to the Animator component.
	private AnimatorStateInfo currentBaseState;			//A reference to the current state of the Animator, used for base layer.
	private bool bark = false;							// If kimcho has been seen by the dog
	
	public float maxDistanceToPatrolPoint = 12;			// How far the doberman can move from the middle of the way points
	public float maxDistanceToPlayer = 12;				// How far the doberman can move from the player
	public LayerMask whatIsPlayer;						

	private float moveDir = 0f;
	private float midPoint;								// Mid point between way points

	public bool attacked = false;
	public RaycastHit2D hit;
	public bool fliped = false;
	void Start() {
		anim = GetComponent<Animator>();
		player = GameObject.FindGameObjectWithTag("Player");
		kimchiHealth = player.GetComponent<KimchiHealth>();
		// Halfway between the first two waypoints, e.g. 10 + (2 - 10) * .5 = 6 for x = 2 and x =
		// 10. At least two waypoints are required.
		midPoint = wayPoints [1].position.x + (wayPoints [0].position.x - wayPoints [1].position.x) * .5f;

	}


	void FixedUpdate() {		
		currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
		
		// Only layers in whatIsPlayer can be hit, so hit.collider is null unless such a collider
		// lies between the dog and lineOfSight.
		hit = Physics2D.Linecast (transform.position, lineOfSight.position, whatIsPlayer);		

		// Patrolling State
		if (currentBaseState.nameHash == dobermanWalkState) {
			player.GetComponent<KimchiControl>().persecuted = false;
			// Cleared on entry so the transition back to walking does not fire again.
			anim.SetBool ("Walk", false);
			Vector2 targetVelocity = this.GetComponent<Rigidbody2D> ().velocity;
			float target = wayPoints [currentWayPoint].position.x - this.transform.position.x;
			// Only the sign of the offset is used, so speed stays patrolSpeed at any distance.
			// Vertical velocity is kept so gravity still applies.
			targetVelocity.x = Mathf.Sign(target) * patrolSpeed;

			this.GetComponent<Rigidbody2D>().velocity = targetVelocity;

			// Check if kimcho has touched us and switch to bark state
			if (bark) {
				StartCoroutine(kimchiHealth.Seen());
				anim.SetBool("Bark", true);
			}
			else if (attacked) {
				fliped = false;
				anim.SetBool("AttackStunt", true);
			}
			// Check if kimcho is in line of sight and switch to run state
			else if (hit.collider != null && hit.collider.gameObject.tag == "Player") {
				anim.SetBool ("Run", true);
			}

			// Check if we have reached our target
			if (Mathf.Abs (target) < .1f) {
				// A waypoint counts as reached within 0.1 units, and the index wraps to 0 after
				// the last one.
				currentWayPoint++;
				// if we have reach the last waypoint restart
				if (currentWayPoint >= wayPoints.Length) {
					currentWayPoint = 0;
				}
			}

			// Turns the dog to face the waypoint it is heading for. Only indices 0 and 1 are
			// handled.
			if (currentWayPoint == 1) {
				if (this.transform.position.x-wayPoints [1].position.x > .1f && facingRight) {
					Flip ();
				}
				if (this.transform.position.x - wayPoints[1].position.x < .1f && !facingRight) {
					Flip();
				}
			}
			if (currentWayPoint == 0) {
				if (this.transform.position.x - wayPoints[0].position.x < .1f && !facingRight) {
					Flip();
				}
				if (this.transform.position.x - wayPoints[0].position.x > .1f && facingRight) {
					Flip();
				}
			}

		}
		
		// Chasing State
		if (currentBaseState.nameHash == dobermanRunState) {
			anim.SetBool ("Run", false);
			anim.SetBool ("Stunt", false);

			player.GetComponent<KimchiControl>().persecuted = true;
			float direction = Mathf.Sign (player.transform.position.x - transform.position.x);
			Vector2 newVel = GetComponent<Rigidbody2D> ().velocity;
			newVel.x = direction * chaseSpeed;
			GetComponent<Rigidbody2D> ().velocity = newVel;
			
			// Check if kimcho has touched us and switch to bark state
			if (bark) {
				StartCoroutine(kimchiHealth.Seen());
				anim.SetBool("Bark", true);
			}
			else {
				// If Kimcho is boxed and within 2 steps of us we notice him and bark
				if(player.GetComponent<KimchiControl>().currentBaseState.nameHash == KimchiControl.boxedState
					&& Mathf.Abs(transform.position.x - player.transform.position.x) < 2)
				{
					StartCoroutine(kimchiHealth.Seen());
					anim.SetBool("Bark", true);
				}
				else if (Mathf.Abs(transform.position.x - midPoint) < maxDistanceToPatrolPoint && Mathf.Abs(transform.position.x - player.transform.position.x) < maxDistanceToPlayer) {
					// Inside both ranges, the chase is dropped if the player is climb-jumping,
					// hanging, or grounded above the dog.
					if (player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash == KimchiControl.climbJumpState) {
						Flip ();
						anim.SetBool ("Walk", true);
					}
					else if (player.GetComponent<KimchiControl>().climbHang) {
						Flip ();
						anim.SetBool ("Walk", true);
					}
					else if (player.GetComponent<KimchiControl>().grounded && player.transform.position.y > transform.position.y) {
						Flip();
						anim.SetBool ("Walk", true);
					}
					else if ((!facingRight && transform.position.x - 1 - player.transform.position.x < 0) || (facingRight && player.transform.position.x - (transform.position.x + 1) < 0)) {
						// The player is behind the dog or less than one unit in front of it, so
						// the dog turns and is stunned.
						Flip ();
						anim.SetBool ("Stunt", true);
					}					
				}
				else {
					// Too far from the patrol midpoint or from the player, so turn back and
					// patrol.
					Flip ();
					anim.SetBool ("Walk", true);
				}
			}			
		}
		
		// Barking State	
		if (currentBaseState.nameHash == dobermanBarkState) {
			anim.SetBool ("Bark", false);

			// Stop kimcho movemnt
			player.GetComponent<KimchiUserInput>().enabled = false;
			player.GetComponent<KimchiControl>().Move(0,0, false, false, false, false, false, false, false, 0);

			//Flip to face Kimcho
			KimchiControl control = player.GetComponent<KimchiControl>();
			// Turn only when both face the same way and the player is not boxed. For example, both
			// face right with the dog to the player's right.
			if (control.facingRight && facingRight && control.currentBaseState.nameHash != KimchiControl.boxedState) {
				if (transform.position.x - player.transform.position.x > 0) {
					Flip ();
				}
			}
			if (!control.facingRight && !facingRight && control.currentBaseState.nameHash != KimchiControl.boxedState) {
				if (transform.position.x - player.transform.position.x < 0) {
					Flip ();
				}
			}
	
		}
		
		// Stunt State
		if (currentBaseState.nameHash == dobermanStuntState) {

			anim.SetBool ("Stunt", false);
			if (bark) {
				StartCoroutine(kimchiHealth.Seen());
				anim.SetBool("Bark", true);
			}
		}

			// Attacked state
			if (currentBaseState.nameHash == dobermanAttackStuntState) {
			player.GetComponent<KimchiControl>().persecuted = true;
			Debug.Log ("In attackstunt");
			if (bark) {
				StartCoroutine(kimchiHealth.Seen());
				anim.SetBool("Bark", true);
			}

			// Flips once per attack stun, since fliped is reset when the stun is requested.
			if (!fliped) {
				Flip ();
				fliped = true;
			}
			anim.SetBool ("AttackStunt", false);
		}

		// One-shot flags set by collisions and hits, cleared every step. They only take effect if
		// the current state checks them on the next step.
		bark = false;
		attacked = false;
	}

	
	
	/// <summary>
	/// facingRight must stay in step with the sign of localScale.x.
	/// </summary>
	public override void Flip() {
		// Switch the way the doberman is labelled as facing.
		facingRight = !facingRight;
		// Multiply the x component of localScale by -1.
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}
	
	public override void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject.tag == "Player"){
			bark = true;
		}
	}
	
	/// <summary>
	/// Hits are only noticed while walking.
	/// </summary>
	public override void EnemyHealth() {
		// Check if we are in walk state
		if (currentBaseState.nameHash == dobermanWalkState) {
			attacked = true;
		}
	}
}
