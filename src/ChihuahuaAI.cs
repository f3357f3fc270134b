/*
 * Runs an enemy dog from its Animator's base-layer state on each physics step: it patrols between
 * waypoints, chases the player once the line of sight hits it, gets stunned, or barks. When it
 * barks, the player is frozen and the level reloads after two seconds. FixedUpdate reads the
 * current state and sets Animator bools to request the next one. Each request bool is cleared on
 * the first step spent in the state it leads to. The bark and attacked flags are set by collisions
 * or other code and are cleared at the end of every FixedUpdate, so each counts for one step only.
 * Start must run first, since it caches the Animator, the player and the patrol midpoint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[Serializable]
public class ChihuahuaAI : MonoBehaviour
{

	/// <summary>
	/// Replaced in Start by a tag search, so the Player object must carry KimchiControl,
	/// KimchiUserInput and an Animator.
	/// </summary>
	public GameObject player;
	public bool facingRight = true;
	public static int chihuahuaWalkState = Animator.StringToHash("Base Layer.ChihuahuaWalk");
	public static int chihuahuaRunState = Animator.StringToHash("Base Layer.ChihuahuaRun");
	public static int chihuahuaBarkState = Animator.StringToHash("Base Layer.ChihuahuaBark");
	public static int chihuahuaStuntState = Animator.StringToHash("Base Layer.ChihuahuaStunt");
	public static int chihuahuaAttackStuntState = Animator.StringToHash("Base Layer.ChihuahuaAttackStunt");
	public float patrolSpeed = 1.3f;
	public float chaseSpeed = 5f;
	public Transform lineOfSight;
	public int currentWayPoint = 0;
	public Transform[] wayPoints;
	private Animator anim;
	public AnimatorStateInfo currentBaseState;
	private bool bark;
	public float maxDistanceToPatrolPoint = 12f;
	public float maxDistanceToPlayer = 12f;
	public LayerMask whatIsPlayer;
	private float moveDir;
	private float midPoint;
	public bool attacked;
	private bool waiting;

	// Start is called before the first frame update
	public virtual void Start ()
	{
		anim = GetComponent<Animator>();
		player = GameObject.FindGameObjectWithTag ("Player");
		// Midpoint of waypoints 0 and 1 in x, used as the chase leash centre; for example 2 + (10
		// - 2) * 0.5 = 6, and at least two waypoints are required.
		midPoint = wayPoints [1].position.x + (wayPoints [0].position.x - wayPoints [1].position.x) * 0.5f;
	}

	public RaycastHit2D hit;
	public bool fliped;
	public virtual void FixedUpdate ()
	{
		currentBaseState = anim.GetCurrentAnimatorStateInfo (0);
		// Recast every step from the dog to lineOfSight, hitting only whatIsPlayer layers, so
		// sight reaches only as far as that transform.
		hit = Physics2D.Linecast (transform.position, lineOfSight.position, whatIsPlayer);

		// Patrol moves only in x at patrolSpeed and keeps the vertical velocity; a pending bark
		// beats a pending attack, and that beats spotting the player.
		if (currentBaseState.nameHash == chihuahuaWalkState) {
			Debug.Log ("hello");
			player.GetComponent <KimchiControl> ().persecuted = false;
			anim.SetBool ("Walk", false);
			Vector2 velocity = GetComponent <Rigidbody2D> ().velocity;
			float xDistanceToWaypoint = wayPoints [currentWayPoint].position.x - transform.position.x;
			velocity.x = Mathf.Sign (xDistanceToWaypoint) * patrolSpeed;
			GetComponent<Rigidbody2D> ().velocity = velocity;
			if (bark) {
				anim.SetBool ("Bark", true);
			} else if (attacked) {
				fliped = false;
				anim.SetBool("AttackStunt",true);
				attacked = false;
			} else if (hit.collider != null && hit.collider.gameObject.tag == "Player") {
				anim.SetBool ("Run", true);
			}

			// Advances to the next waypoint within 0.1 units in x, wrapping to 0 past the last
			// one.
			if (Mathf.Abs (xDistanceToWaypoint) < 0.1f) {
				currentWayPoint++;
				if (currentWayPoint >= wayPoints.Length) {
					currentWayPoint = 0;
				}
			}

			// Turns toward whichever of waypoints 0 or 1 is targeted, facing left when the dog is
			// at least 0.1 units right of it and right otherwise.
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
		}

		// Chases the player's x at chaseSpeed; the exits are tested in order: bark, boxed player
		// within 2 units, leash or distance limit reached, player climb-jumping or hanging, player
		// grounded above, then overshoot.
		if (currentBaseState.nameHash == chihuahuaRunState) {
			anim.SetBool ("Run", false);
			anim.SetBool ("Stunt", false);
			player.GetComponent <KimchiControl> ().persecuted = true;
			var sign = Mathf.Sign (player.transform.position.x - transform.position.x);
			Vector2 velocity = GetComponent <Rigidbody2D> ().velocity;
			velocity.x = sign * chaseSpeed;
			GetComponent <Rigidbody2D> ().velocity = velocity;
			if (bark) {
				anim.SetBool ("Bark", true);
			} else if (player.GetComponent<KimchiControl> ().currentBaseState.nameHash == KimchiControl.boxedState && Mathf.Abs (transform.position.x - player.transform.position.x) < 2.0f) {
				anim.SetBool ("Bark", true);
			} else if (Mathf.Abs (transform.position.x - midPoint) >= maxDistanceToPatrolPoint || Mathf.Abs (transform.position.x - player.transform.position.x) >= maxDistanceToPlayer) {
				Flip ();
				anim.SetBool ("Walk", true);
			} else if (player.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).nameHash == KimchiControl.climbJumpState) {
				Flip ();
				anim.SetBool ("Walk", true);
			} else if (player.GetComponent<KimchiControl> ().climbHang) {
				Flip ();
				anim.SetBool ("Walk", true);
			} else {
				if (player.GetComponent<KimchiControl> ().grounded && player.transform.position.y > transform.position.y) {
					Flip ();
					anim.SetBool ("Walk", true);
				} else if (!facingRight && (transform.position.x - 1) - player.transform.position.x < 0 || facingRight && (player.transform.position.x - (transform.position.x + 1)) < 0) {
					Flip ();
					anim.SetBool ("Stunt", true);
				}
			}
		}

		if (currentBaseState.nameHash == chihuahuaBarkState) {
			anim.SetBool ("Bark", false);
			player.GetComponent<KimchiUserInput>().enabled = false;
			player.GetComponent<KimchiControl>().Move (0, 0, false, false, false, false, false, false, false, 0);
			KimchiControl playerInstance = player.GetComponent<KimchiControl>();
			// Flips the dog to face the player when both face the same way with the player behind
			// the dog, unless the player is boxed.
			if (playerInstance.facingRight && facingRight && (transform.position.x - player.transform.position.x) > 0 && playerInstance.currentBaseState.nameHash != KimchiControl.boxedState) {
				Flip ();
			}
			if (!playerInstance.facingRight && !facingRight && (transform.position.x - player.transform.position.x) < 0 && playerInstance.currentBaseState.nameHash != KimchiControl.boxedState) {
				Flip ();
			}
			// Wait starts once per bark; its reload ends the dog.
			if (!waiting) {
				waiting = true;
				StartCoroutine (Wait ());
			}
		}

		if (currentBaseState.nameHash == chihuahuaStuntState) {
			anim.SetBool ("Stunt", false);
			if (bark)
				anim.SetBool ("Bark", true);
		}

		// fliped is reset only when an attack is taken in the walk branch, so each attack turns
		// the dog once, however long this state lasts.
		if (currentBaseState.nameHash == chihuahuaAttackStuntState) {
			Debug.Log ("In attackstunt");
			if (bark)
				anim.SetBool ("Bark", true);
			if (!fliped) {
				Flip ();
				fliped = true;
			}
			anim.SetBool("AttackStunt",false);
		}

		// Cleared after all branches, so a request made in a state that doesn't read it is
		// dropped.
		bark = false;
		attacked = false;
	}

	public virtual void Flip ()
	{
		facingRight = !facingRight;
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}

	public virtual void OnCollisionEnter2D (Collision2D coll)
	{
		if (coll.gameObject.tag == "Player") {
			bark = true;
		}
	}

	/// <summary>
	/// Lowers the shared lives count by one and reloads the active scene by name through the legacy
	/// Application API.
	/// </summary>
	public virtual IEnumerator Wait ()
	{
		yield return new WaitForSeconds (2);
		GameManager.gameManager.lives -= 1;
		Application.LoadLevel (Application.loadedLevelName);
	}
}
