/*
 * Runs a crow boss through Animator base-layer states on each physics step. In the attack cycle it
 * idles, swoops toward waypoint 1 or the player's last grounded height, then flies back to
 * waypoint 0. Once retreatTime reaches timeAttacking it flies to waypoint 2, enlarges its
 * collider, and makes lateral passes between waypoints 3 and 4 at random heights. When the passes
 * run out it restores the collider and returns to idle. Each branch clears its own request bool
 * and sets the next one, and staying in contact with the player ends an attack and moves the crow
 * to another layer for one second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[Serializable]
public class FinalBoss1 : MonoBehaviour
{

	public static int crowIdleState = Animator.StringToHash("Base Layer.CrowIdle");
	public static int crowAttackState = Animator.StringToHash("Base Layer.CrowAttack");
	public static int crowBackToIdleState = Animator.StringToHash("Base Layer.CrowBackToIdle");
	public static int crowToRetreatState = Animator.StringToHash("Base Layer.CrowToRetreat");
	public static int crowRetreatState = Animator.StringToHash("Base Layer.CrowRetreat");
	public static int crowRightToLeftFlyState = Animator.StringToHash("Base Layer.CrowRightToLeftFly");
	public static int crowLeftToRightFlyState = Animator.StringToHash("Base Layer.CrowLeftToRightFly");
	public Transform idlePoint;
	public Transform pickRocksPoint;
	public float retreatTime;
	public bool facingRight = true;
	public GameObject player;
	private float idleTime;
	private float attackTime;
	public int currentWayPoint;

	public Transform[] waypoints;
	public AudioClip wingFlap;
	private Animator anim;
	private AnimatorStateInfo currentBaseState;
	private BoxCollider2D crowBoxCollider;
	public float attackVel = 6f;
	public float backToIdleVel = 6f;
	public float toRetreatVel = 6f;
	public float lateralFlyVel = 14f;
	public float timeAttacking = 60f;
	public float timebetweenAttacks = 6f;
	public float playerPrevGroundY;
	public bool contact;
	private int currentFlight;
	public int maxFlights = 4;

	// Start is called before the first frame update
	public virtual void Start ()
	{
		anim = GetComponent<Animator>();
		player = GameObject.FindGameObjectWithTag ("Player");
		crowBoxCollider = GetComponent<BoxCollider2D>();
	}

	public virtual void FixedUpdate ()
	{
		currentBaseState = anim.GetCurrentAnimatorStateInfo (0);
		// Grows in every state and is reset only when the lateral flights end, so the retreat
		// timer runs through the attacks too.
		retreatTime += Time.deltaTime;
		if (player.GetComponent <KimchiControl> ().grounded)
			playerPrevGroundY = player.transform.position.y;
		if (currentBaseState.nameHash == crowIdleState) {
			anim.SetBool ("Idle", false);
			if (retreatTime >= timeAttacking) {
				anim.SetBool ("ToRetreat", true);
			}
			idleTime += Time.deltaTime;
			// idleTime is reset only on reaching waypoint 0 again, so one attack follows each
			// return.
			if (idleTime >= timebetweenAttacks) {
				anim.SetBool ("Attack", true);
			}
		} else if (currentBaseState.nameHash == crowAttackState) {
			anim.SetBool ("Attack", false);
			attackTime += Time.deltaTime;
			Vector2 velocityHit = new Vector2 ();
			if (player.GetComponent <KimchiControl> ().grounded) {
				// The dive always aims at waypoint 1 in x, and its height follows the player only
				// when the player is off the ground.
				velocityHit = new Vector2 (waypoints [1].position.x - transform.position.x, waypoints [1].position.y - transform.position.y);

			} else {
				velocityHit = new Vector2 (waypoints [1].position.x - transform.position.x, playerPrevGroundY - transform.position.y);
			}

			// Normalizing keeps the dive speed at attackVel whatever the distance.
			Vector2 direction = velocityHit.normalized * attackVel;

			// Ends the dive whenever the crow's height comes within 1 unit of y = 2, before the
			// target or contact checks.
			if (Mathf.Abs (2 - transform.position.y) < 1) {
				attackTime = 0;
				anim.SetBool ("ToIdle", true);
				direction = Vector2.zero;
			} else if (velocityHit.magnitude < 0.1f || contact) {
				attackTime = 0;
				anim.SetBool ("ToIdle", true);
				direction = Vector2.zero;
				contact = false;
			} else if (attackTime >= 8f) {
				attackTime = 0;
				anim.SetBool ("ToIdle", true);
			}
			
			GetComponent <Rigidbody2D> ().velocity = direction;
		} else if (currentBaseState.nameHash == crowBackToIdleState) {
			anim.SetBool ("ToIdle", false);
			// Returns to waypoint 0 at backToIdleVel and stops within 0.1 units, restarting the
			// idle timer.
			Vector2 velocityHit = new Vector2 (waypoints [0].position.x - transform.position.x, waypoints [0].position.y - transform.position.y);
			Vector2 direction = velocityHit.normalized * backToIdleVel;
			if (velocityHit.magnitude < 0.1f) {
				direction = Vector2.zero;
				idleTime = 0;
				anim.SetBool ("Idle", true);
			}
			GetComponent <Rigidbody2D> ().velocity = direction;
		} else if (currentBaseState.nameHash == crowToRetreatState) {
			anim.SetBool ("ToRetreat", false);
			Vector2 velocityHit = new Vector2 (waypoints [2].position.x - transform.position.x, waypoints [2].position.y - transform.position.y);
			Vector2 direction = velocityHit.normalized * toRetreatVel;
			if (velocityHit.magnitude < 0.1f) {
				direction = Vector2.zero;
				anim.SetBool ("Retreat", true);
			}
			GetComponent <Rigidbody2D> ().velocity = direction;
		} else if (currentBaseState.nameHash == crowRetreatState) {
			anim.SetBool ("Retreat", false);
			// Runs on every step spent in this state, so ChangeFlyHight re-rolls the pass height
			// until the flight state starts.
			crowBoxCollider.size = new Vector2 (2.096087f, 1.655778f);
			crowBoxCollider.offset = new Vector2 (-0.145874f, 0.3759294f);
			anim.SetBool ("StartFlight", true);
			ChangeFlyHight ();
		} else if (currentBaseState.nameHash == crowRightToLeftFlyState) {
			anim.SetBool ("StartFlight", false);
			anim.SetBool ("StartRightToLeftFly", false);
	
			Vector2 velocityHit = new Vector2 (waypoints [3].position.x - transform.position.x, waypoints [3].position.y - transform.position.y);
			// Within 1 unit of waypoint 3, a pass is counted and the crow is mirrored to x scale
			// -1 for the return pass.
			if (velocityHit.magnitude < 1) {
				currentFlight++;

				transform.localScale = new Vector3 (-1, transform.localScale.y, transform.localScale.z);
				anim.SetBool ("StartLeftToRightFly", true);
				ChangeFlyHight ();
			}
			GetComponent<Rigidbody2D> ().velocity = velocityHit.normalized * lateralFlyVel;

		} else if (currentBaseState.nameHash == crowLeftToRightFlyState) {
			anim.SetBool ("StartLeftToRightFly", false);

			Vector2 velocityHit = new Vector2 (waypoints [4].position.x - transform.position.x, waypoints [4].position.y - transform.position.y);

			// Taking the first pass as one that ends at waypoint 3, with maxFlights 4 the count
			// reads 1 to 5 on successive arrivals, and the sixth arrival, at waypoint 4 with the
			// count at 5, restores the collider and resets both counters.
			if (velocityHit.magnitude < 1) {
				if (currentFlight < maxFlights) {
					transform.localScale = new Vector3 (1, transform.localScale.y, transform.localScale.z);
					currentFlight++;
					anim.SetBool ("StartRightToLeftFly", true);
					ChangeFlyHight ();
				} else {
					transform.localScale = new Vector3 (1, transform.localScale.y, transform.localScale.z);
					crowBoxCollider.size = new Vector2 (1.176514f, 1.102717f);
					crowBoxCollider.offset = new Vector2 (0.007324219f, -0.01414299f);
					retreatTime = 0;
					currentFlight = 0;
					anim.SetBool ("ToIdle", true);
				}
			} else {
				GetComponent<Rigidbody2D> ().velocity = velocityHit.normalized * lateralFlyVel;
			}
		}
	}

	public virtual void PlayWingFlap ()
	{
		GetComponent<AudioSource> ().clip = wingFlap;
		GetComponent<AudioSource> ().Play ();
	}

	public virtual void Flip ()
	{
		facingRight = !facingRight;
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}

	/// <summary>
	/// Moves the crow to layer 21 for the given seconds, then to layer 20.
	/// </summary>
	public virtual IEnumerator ChangeLayer (float time)
	{
		gameObject.layer = 21;
		yield return new WaitForSeconds (time);
		gameObject.layer = 20;
	}

	public virtual void OnCollisionStay2D (Collision2D coll)
	{
		if (coll.gameObject.tag == "Player") {
			contact = true;
			// A stay callback fires on each physics step of contact, so each of those steps starts
			// another coroutine.
			StartCoroutine (ChangeLayer (1));
		}
	}

	/// <summary>
	/// Writes one random integer altitude into the y of both waypoints 3 and 4, so both ends of a
	/// pass share a height; this moves those transforms themselves.
	/// </summary>
	public virtual void ChangeFlyHight ()
	{
		int altitude = UnityEngine.Random.Range (9, 1);
		Vector3 temp = waypoints [3].position;
		temp.y = altitude;
		waypoints [3].position = temp;

		temp = waypoints [4].position;
		temp.y = altitude;
		waypoints [4].position = temp;

	}
}
