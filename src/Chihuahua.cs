/*
 * Drives a patrolling dog enemy from its Animator state on each physics step. FixedUpdate reads
 * the current base-layer state, sets velocity and facing, and sets Animator bools that request the
 * next state, clearing the bool that led into the current one. Collisions with the player and
 * calls to EnemyHealth only raise the bark and attacked flags, which the next FixedUpdate reads
 * and then resets. Start must run first, since it caches the Animator, the tagged player and the
 * patrol midpoint that FixedUpdate relies on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class Chihuahua : Enemy {
	public GameObject player;
	public KimchiHealth kimchiHealth;
	public bool facingRight = true;
	public float patrolSpeed = 1.3f;
	public float chaseSpeed = 5f;
	public Transform lineOfSight;
	public int currentWayPoint;
	public Transform[] wayPoints;
	private Animator anim;
	public AnimatorStateInfo  currentBaseState; //public to debug
	private bool bark;
	public float maxDistanceToPatrolPoint = 12f;
	public float maxDistanceToPlayer = 12f;
	public LayerMask whatIsPlayer;
	private float moveDir;
	private float midPoint;
	/// <summary>
	/// Full-path hashes matched against AnimatorStateInfo.nameHash; static so they are computed
	/// once, not per instance.
	/// </summary>
	[NonSerialized] public static int chihuahuaWalkState = Animator.StringToHash("Base Layer.ChihuahuaWalk");
	[NonSerialized] public static int chihuahuaRunState = Animator.StringToHash("Base Layer.ChihuahuaRun");
	[NonSerialized] public static int chihuahuaBarkState = Animator.StringToHash("Base Layer.ChihuahuaBark");
	[NonSerialized] public static int chihuahuaStuntState = Animator.StringToHash("Base Layer.ChihuahuaStunt");
	[NonSerialized] public static int chihuahuaAttackStuntState = Animator.StringToHash("Base Layer.ChihuahuaAttackStunt");
	public bool attacked;
	public RaycastHit2D hit;
	public bool fliped;
	
	public override void Start () {
		anim = GetComponent<Animator>();	
		player = GameObject.FindGameObjectWithTag("Player");	
		kimchiHealth = player.GetComponent<KimchiHealth>();
		// Halfway point between the first two waypoints, used as the chase leash centre; waypoint
		// 0 at x=10 and waypoint 1 at x=2 give 2 + 8*0.5 = 6.
		midPoint = wayPoints[1].position.x + (wayPoints[0].position.x-wayPoints[1].position.x)*.5f;
}
	
	public override void FixedUpdate () {
		currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
		// Linecast from the body to the lineOfSight transform, hitting only whatIsPlayer layers;
		// only the walk branch reads the result.
		hit = Physics2D.Linecast(transform.position, lineOfSight.position, whatIsPlayer);

		if(currentBaseState.nameHash == chihuahuaWalkState){
	        anim.SetBool("Walk", false);
			player.GetComponent<KimchiControl>().persecuted = false;
	        Vector2 velocity = GetComponent<Rigidbody2D>().velocity;
	        moveDir = wayPoints[currentWayPoint].position.x - transform.position.x;
			// Mathf.Sign returns 1 for zero, so the dog always moves at full patrolSpeed toward
			// the waypoint; vertical velocity is kept.
			velocity.x = Mathf.Sign(moveDir)*patrolSpeed;
 			GetComponent<Rigidbody2D>().velocity = velocity;
			
			// Only one transition is requested per step, in priority order: touched by the player,
			// then attacked, then player seen.
			if(bark){
				StartCoroutine(kimchiHealth.Seen());
				anim.SetBool("Bark", true);
			}
			else if(attacked){
				fliped = false;
				anim.SetBool("AttackStunt", true);
			}
			else if(hit.collider != null && hit.collider.gameObject.tag == "Player"){
				player.GetComponent<KimchiControl>().persecuted = true;
				anim.SetBool("Run", true);
			}

	        // Within 0.1 of the target the index advances and wraps, so with two waypoints it goes
	        // 1, 2 and back to 0.
	        if (Mathf.Abs(moveDir) < 0.1){
	            currentWayPoint++;
	            if (currentWayPoint >= wayPoints.Length){
	                currentWayPoint = 0;
	            }
	        }
            // Turns the sprite toward the current waypoint when position and facing disagree; at
            // x=5 with waypoint 1 at x=2, a right-facing dog is flipped left.
            if(currentWayPoint == 1){
                if((transform.position.x - wayPoints[1].position.x) > 0.1 && facingRight){
                    Flip ();
                }
                if((transform.position.x - wayPoints[1].position.x) < 0.1 && !facingRight){
                	Flip ();
                }
            }
            if (currentWayPoint == 0){
                if((transform.position.x - wayPoints[0].position.x) < .1 && !facingRight){
                    Flip ();
                }
                if((transform.position.x - wayPoints[0].position.x) > 0.1 && facingRight){
                    Flip ();
                }
            }
		}

		if(currentBaseState.nameHash == chihuahuaRunState){
	        anim.SetBool("Run", false);
	        anim.SetBool("Stunt", false);
			// Sign of the horizontal gap, so the dog runs at ±chaseSpeed (5 by default) toward the
			// player's side.
			float direction = Mathf.Sign(player.transform.position.x - transform.position.x);
			Vector2 chaseVelocity = GetComponent<Rigidbody2D>().velocity;
 			chaseVelocity.x = direction*chaseSpeed;

 			GetComponent<Rigidbody2D>().velocity = chaseVelocity;

            // First matching branch wins; the later branches end the chase by flipping and
            // requesting Walk, or Stunt when the player gets behind.
            if(bark){
               	StartCoroutine(kimchiHealth.Seen());
                anim.SetBool("Bark", true);
               }
             else if((player.GetComponent<KimchiControl>().currentBaseState.nameHash == KimchiControl.boxedState || player.GetComponent<KimchiControl>().currentBaseState.nameHash == KimchiControl.boxedInvState)
             	&& Mathf.Abs(transform.position.x - player.transform.position.x) < 2){
	               	StartCoroutine(kimchiHealth.Seen());
	                anim.SetBool("Bark", true);
             }
             else if(Mathf.Abs(transform.position.x - midPoint) >= maxDistanceToPatrolPoint || Mathf.Abs(transform.position.x - player.transform.position.x) >= maxDistanceToPlayer){
                
                // Leash: gives up once 12 units from the patrol midpoint or from the player with
                // the default limits.
                Flip(); // GO back to patrol
                player.GetComponent<KimchiControl>().persecuted = false;
                anim.SetBool("Walk", true);      
             }   
             else if(player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash == KimchiControl.climbJumpState){
                
                Flip();
                player.GetComponent<KimchiControl>().persecuted = false;
                anim.SetBool("Walk", true);       
             }   
            else if(player.GetComponent<KimchiControl>().climbHang){
                
                Flip();
                player.GetComponent<KimchiControl>().persecuted = false;
                anim.SetBool("Walk", true);
             }    
            else if(player.GetComponent<KimchiControl>().grounded && player.transform.position.y > transform.position.y){
	                Flip();
	                player.GetComponent<KimchiControl>().persecuted = false;
	                anim.SetBool("Walk", true);              		
             } 
            else if(player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash == KimchiControl.hideState){
                // Unlike the other give-up branches, hiding leaves the player's persecuted flag as
                // it was.
                Flip();
                anim.SetBool("Walk", true);
            }
            else if((!facingRight && (transform.position.x - player.transform.position.x) < .1)||
                    (facingRight && (player.transform.position.x - transform.position.x) < .1)){
                // Player is level with or behind the facing direction; facing right with player.x
                // - x = -1 counts as passed.
                Flip();
                anim.SetBool("Stunt", true);
            }  
		}

		if (currentBaseState.nameHash == chihuahuaBarkState){
	        anim.SetBool("Bark", false);
	        // Freezes the caught player by disabling input and feeding a zero Move call every step
	        // of the bark state.
	        player.GetComponent<KimchiUserInput>().enabled = false;
			player.GetComponent<KimchiControl>().Move (0, 0, false, false, false, false, false, false, false, 0);
			KimchiControl control = player.GetComponent<KimchiControl>();
	        // Both face the same way and the dog faces away from the player, unless the player is
	        // boxed; flipping turns the dog toward the player.
	        if ((control.facingRight && facingRight && control.currentBaseState.nameHash != KimchiControl.boxedState && (transform.position.x - player.transform.position.x) > 0) ||
	            (!control.facingRight && !facingRight && control.currentBaseState.nameHash != KimchiControl.boxedState && (transform.position.x - player.transform.position.x) < 0)){
	            Flip ();
	        }   
		}

		if (currentBaseState.nameHash == chihuahuaStuntState){
	        anim.SetBool("Stunt", false);
	        if(bark){
	                StartCoroutine(kimchiHealth.Seen());
	                anim.SetBool("Bark", true);
	        }			
		}

		if (currentBaseState.nameHash == chihuahuaAttackStuntState){	
			Debug.Log ("In attackstunt");
			player.GetComponent<KimchiControl>().persecuted = true;
	        if(bark){
	                StartCoroutine(kimchiHealth.Seen());
	                anim.SetBool("Bark", true);
	        }	
	        // fliped allows one flip per attack; the walk branch resets it to false when it
	        // requests AttackStunt.
	        if(fliped == false)	
	        {
                Flip();
                fliped = true;
	        }
	        anim.SetBool("AttackStunt", false);
		}

		// Flags last one step: whatever set them before this step is read here, then cleared
		// whether or not the current state used them.
		bark = false;
		attacked = false;
    }

    /// <summary>
    /// Mirrors the sprite by negating x scale and keeps facingRight in step with it.
    /// </summary>
    public override void Flip (){
        facingRight = !facingRight;
        Vector3 scale = transform.localScale;
        scale.x *= -1;
        transform.localScale = scale;
    }

    /// <summary>
    /// Contact with the player only flags a bark; the state handlers above decide whether it
    /// triggers.
    /// </summary>
    public override void OnCollisionEnter2D(Collision2D coll) {
        if(coll.gameObject.tag == "Player"){
			bark = true;
		}
    }

    /// <summary>
    /// After two seconds, takes one life from the game manager and reloads the loaded level.
    /// </summary>
    public override IEnumerator Wait(){
        yield return new WaitForSeconds(2);
        GameManager.gameManager.lives -= 1;
        Application.LoadLevel(Application.loadedLevelName);
    }

    /// <summary>
    /// An attack counts only while patrolling; in any other state the call does nothing.
    /// </summary>
    public override void EnemyHealth(){
    	if(currentBaseState.nameHash == chihuahuaWalkState)
    		attacked = true;
    }
}
