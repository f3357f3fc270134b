/*
 * Drives a 2D platformer character by pairing a Rigidbody2D with an Animator state machine.
 * FixedUpdate samples physics: overlap circles at three foot points for the ground, cable and
 * slope layers, a circle for enemies and a linecast for draggable objects. It stores the results
 * in fields and animator parameters and caches the current base-layer state. Move takes input
 * values, runs the single branch that matches that cached state hash, then applies shared
 * horizontal movement, the fall-speed clamp and landing or takeoff effects. Trigger and collision
 * callbacks set the hide, climb and main-ground flags that Move and FixedUpdate read.
 */
using System;
using UnityEngine;

[Serializable]
public class KimchiControl : MonoBehaviour
{
	/// <summary>
	/// True when any of the three foot probes overlaps whatIsGround; recomputed every FixedUpdate
	/// and copied to the Ground parameter.
	/// </summary>
	public bool grounded = false;
	/// <summary>
	/// Back probe on ground while the front probe is over air, for example standing with the front
	/// feet past a ledge.
	/// </summary>
	public bool edged = false;
	/// <summary>
	/// Mirror of edged: front probe on ground, back probe over air.
	/// </summary>
	public bool invEdged = false;
	/// <summary>
	/// Back uses leftGroundCheck, front uses rightGroundCheck, belly the centre probe; Flip mirrors
	/// the child probes, so front and back follow the facing direction.
	/// </summary>
	public bool backLegs = false;
	public bool frontLegs = false;
	public bool belly = false;

	/// <summary>
	/// True when any foot probe touches whatIsCable; Move then damps input, blocks superjump and
	/// down, widens the probes and swaps the box collider for the circle collider.
	/// </summary>
	bool cabled = false;
	bool sloped = false;
	
	public Transform groundCheck;
	public Transform leftGroundCheck;
	public Transform rightGroundCheck;
	public Transform slopeCheck;
	public LayerMask whatIsGround;
	public LayerMask whatIsCable;
	public LayerMask whatIsSlope;
	/// <summary>
	/// Lower bound for vertical velocity; Move clamps velocity.y to it after movement, so a fall at
	/// -25 is cut to -18.
	/// </summary>
	public float terminalVelocity=-18f;
	/// <summary>
	/// Radius of every overlap probe. Move rewrites it on each call (0.2 on a cable, 0.028
	/// otherwise, 0.02 when falling from a creeper, 0.4 in free fall), so the inspector value only
	/// applies before the first Move.
	/// </summary>
	public float groundedRadius = 0.02f;
	/// <summary>
	/// Applied in a single AddForce call in the default force mode, so the takeoff impulse is force
	/// times the fixed timestep, for example 3250 × 0.02 = 65.
	/// </summary>
	public float highJumpForce=3250f;
	public float lowJumpForce=2250f;
	
	public Animator anim;
	/// <summary>
	/// Snapshot of animator layer 0 taken in FixedUpdate; every state branch in Move compares its
	/// nameHash, so Move depends on FixedUpdate having run first.
	/// </summary>
	public AnimatorStateInfo currentBaseState;
	
	/// <summary>
	/// State hashes are computed once from full "Layer.State" path strings. A Move branch runs only
	/// when the controller's current state hashes to the same value, so a renamed state silently
	/// stops its branch from running.
	/// </summary>
	public static int standIdleState = Animator.StringToHash("Base Layer.StandIdle");
	public static int locomotionState = Animator.StringToHash("Base Layer.Locomotion");
	public static int highJumpState = Animator.StringToHash("Jump.HighJump");
	public static int lowJumpState = Animator.StringToHash("Jump.LowJump");
	public static int highJumpCushionState = Animator.StringToHash("Jump.HighJumpCushion");
	public static int lowJumpCushionState = Animator.StringToHash("Jump.LowJumpCushion");
	public static int lowJumpToRunState = Animator.StringToHash("Jump.LowJumpToRun");
	public static int staticJumpState = Animator.StringToHash("Jump.StaticJump");
	public static int staticJumpCushionState = Animator.StringToHash("Jump.StaticJumpCushion");
	public static int impulsePreState = Animator.StringToHash("Impulse.ImpulsePre");
	public static int impulseLoopState = Animator.StringToHash("Impulse.ImpulseLoop");
	public static int hideEnterState = Animator.StringToHash("Hide.HideEnter");
	public static int hideState = Animator.StringToHash("Hide.Hide");
	public static int hideExitState = Animator.StringToHash("Hide.HideExit");
	public static int aproximationState = Animator.StringToHash("Base Layer.Aproximation");
	public static int aproximationState2 = Animator.StringToHash("Base Layer.Aproximation2");
	public static int climbState = Animator.StringToHash("Base Layer.Climb");
	public static int climbJumpState = Animator.StringToHash("Climb.ClimbJump");
	public static int climbHangState = Animator.StringToHash("Climb.ClimbHang");
	public static int climbHorizontalPreState = Animator.StringToHash("Climb.ClimbHorizontalPre");
	public static int climbVerticalPreState = Animator.StringToHash("Climb.ClimbVerticalPre");
	public static int climbHorizontalLoopState = Animator.StringToHash("Climb.ClimbHorizontalLoop");
	public static int climbVerticalLoopState = Animator.StringToHash("Climb.ClimbVerticalLoop");
	public static int fallFromCreeperState = Animator.StringToHash("Base Layer.FallFromCreeper");
	public static int slashState = Animator.StringToHash("Base Layer.Slash");
	public static int descendSlopeState = Animator.StringToHash("Base Layer.DescendSlope");
	public static int slopeJumpState = Animator.StringToHash("Base Layer.DescendSlope");
	public static int cableIdleState = Animator.StringToHash("Cabled.CableIdleState");	
	public static int dragState = Animator.StringToHash("Drag.Drag");
	public static int dragLoopState = Animator.StringToHash("Drag.DragLoop");
	public static int pushState = Animator.StringToHash("Push.Push");
	public static int pushLoopState = Animator.StringToHash("Push.PushLoop");

	public static int aerialSlashState = Animator.StringToHash("Base Layer.AerialSlash");
	public static int lickState = Animator.StringToHash("Idle.Lick");
	public static int hitState = Animator.StringToHash("Damage.Hit");
	public static int hitCushionState = Animator.StringToHash("Damage.StaticJumpCushion");
	
	public static int electrifyState = Animator.StringToHash("Damage.Electrify");
	
	public static int awningJumpState = Animator.StringToHash("AwningJump.Jump");
	public static int awningCushionState = Animator.StringToHash("AwningJump.StaticJumpCushion");
	
	public static int boxedState = Animator.StringToHash("Base Layer.Boxed");
	public static int boxedInvState = Animator.StringToHash("Base Layer.BoxedInv");
	public static int boxedL5State = Animator.StringToHash("Base Layer.BoxedL5");
	public static int boxedL5InvState = Animator.StringToHash("Base Layer.BoxedL5Inv");
	
	public static int freeFallState = Animator.StringToHash("Base Layer.FreeFall");
	
	public static int inEdgeState = Animator.StringToHash("Edged.InEdge");
	public static int inEdgeLoopState = Animator.StringToHash("Edged.InEdgeLoop");
	public static int EdgedToImpulseState = Animator.StringToHash("Impulse.EdgedToImpulse");
	public static int ImpulseToEdgedState = Animator.StringToHash("Edged.ImpulseToEdged");
	
	public static int invInEdgeState = Animator.StringToHash("InvEdged.InvInEdge");
	public static int invInEdgeLoopState = Animator.StringToHash("InvEdged.InvInEdgeLoop");
	
	public static int deadLandingState = Animator.StringToHash("Base Layer.DeadLanding");
	public static int airDeadState = Animator.StringToHash("Base Layer.AirDead");
	public static int groundDeadState = Animator.StringToHash("Base Layer.GroundDead");
	
	public float maxSpeed=10.0f;
	public float moveForce=365.0f;
	/// <summary>
	/// Grounded value from the previous Move; comparing it with grounded detects the frame of
	/// landing and the frame of takeoff.
	/// </summary>
	public bool prevGrounded =true;
	/// <summary>
	/// Last vertical velocity seen while airborne; on landing it is copied to prevYVelocity so the
	/// animator gets the impact speed.
	/// </summary>
	private float auxYVelocity = 0f;
	public float prevYVelocity = 0f;
	
	/// <summary>
	/// Rigidbody drag is swapped between these two values on every Move depending on grounded.
	/// </summary>
	public float linearDragGrounded = 10;
	public float linearDragOnAir = 0.6f;
	
	/// <summary>
	/// Within this class only Flip changes it, always together with the sign of localScale.x.
	/// </summary>
	public bool facingRight = true;
	
	private SpriteRenderer kimchiSprite;
	
	public BoxCollider2D KimchiBoxCollider;
	private CircleCollider2D KimchiCircleCollider;
	
	
	bool descendSlope = false;
	
	public bool hideZone = false;
	/// <summary>
	/// World positions read from the hideable object's children when its trigger is entered; they
	/// stay fixed until another hideable trigger is entered.
	/// </summary>
	public Vector3 leftHidePoint;
	private Vector3 rightHidePoint;
	bool hide = false;
	public float hideAproximationSpeed = 4.0f;
	/// <summary>
	/// Horizontal distance within which pressing up snaps straight onto a hide point instead of
	/// starting the approach walk.
	/// </summary>
	public float distToHidePoint = 0.7f;
	
	/// <summary>
	/// World position of the "creeperPos" child of the last climb-jump trigger entered.
	/// </summary>
	private Vector3 creeperJumpPos;
	
	public bool climbJumpZone = false;
	
	bool applyForce = false;
	bool climb = false;
	
	/// <summary>
	/// Set when the climb jump slows to 3 or less; it switches Move to climb movement, where
	/// velocity is set directly from input.
	/// </summary>
	public bool climbHang = false;
	public bool aprox = false;
	public float climbJumpForce=3050f;
	public float climbAproximationSpeed = 8.0f;
	public float climbSpeed = 0.4f;
	/// <summary>
	/// Horizontal distance, exclusive, within which a climb jump is allowed and the character is
	/// snapped onto creeperJumpPos.
	/// </summary>
	public float distToClimbPoint = 0.7f;
	
	public GameObject climbCollider;
	public GameObject hideZoneCollider;
	
	public bool push = false;
	
	public bool drag = false;
	/// <summary>
	/// Result of the body-to-dragCheck linecast against the Draggable layer; it converts to true
	/// when something was hit.
	/// </summary>
	public RaycastHit2D dragCheckRay;
	public Transform dragCheck;
	/// <summary>
	/// Configured from distance, dampingRatio and frequency when a drag starts, and disconnected
	/// when drag or push ends or locomotion resumes.
	/// </summary>
	public SpringJoint2D dragJoint;
	public float distance = 1.5f;
	public float dampingRatio = 0.5f;
	public float frequency = 4.0f;
	
	/// <summary>
	/// Enemy collider overlapping the slashCheck circle, or null; refreshed every FixedUpdate.
	/// </summary>
	public Collider2D slashContact;
	public float slashForce=3000f;
	
	public GameObject DustJump;
	public GameObject DustRun;
	public RaycastHit2D groundHit;
	/// <summary>
	/// Rate factor for the slerp that aligns the body to the slope normal while descending.
	/// </summary>
	public float rotSpeed = 10.0f;
	public bool enemyContact = false;
	public GameObject enemy;
	public Transform slashCheck;
	public float slashRadius = 1.0f;
	public LayerMask whatIsEnemy;
	
	//Audio
	public AudioClip fxLick;
	public AudioClip landSound;
	public AudioClip jumpSound;
	
	//Bush view exception
	public Animator bushAnimator;
	
	
	//Hideout blocking
	public bool persecuted = false;
	/// <summary>
	/// Blocks leaving a hideout; persecuted blocks entering one.
	/// </summary>
	public bool hideoutBlocked = false;
	
	//Box lock if is on a boxblocked zone;
	public bool boxBlocked = false;
	public GameObject boxBlockedCollider;
	
	//FreeFall behaviour
	public float slowMotionSpeed = 0.1f;
	public GameObject backgroundMusic;
	
	//shadow
	public GameObject shadow;
	
	/// <summary>
	/// Accumulates scaled delta time while in free fall; at slowMotionSpeed 0.1 the 0.2 threshold
	/// takes about two real seconds.
	/// </summary>
	public float freeFallTime = 0.0f;
	
	/// <summary>
	/// Recomputed every FixedUpdate: requires the game manager's box flags and contact with a
	/// Ground-tagged collider.
	/// </summary>
	public bool boxedAllowed = false;
	
	/// <summary>
	/// Set by entering collision with a Ground-tagged object and cleared by leaving one.
	/// </summary>
	public bool mainGround=false;
	
	/// <summary>
	/// One-shot guards. This class never sets them back to true, so each action fires at most once
	/// per component instance.
	/// </summary>
	private bool slowMotionPending = true;
	private bool freeFallPending = true;
	private bool deathFallPending = true;
	
	/// <summary>
	/// Start requires scene objects named ClimbCollider, hideZoneCollider and boxBlockedCollider to
	/// exist and be active, because GameObject.Find only returns active objects and the results are
	/// used without null checks.
	/// </summary>
	public void  Start (){
		anim = GetComponent<Animator>();
		kimchiSprite = GetComponent<SpriteRenderer>();
		
		KimchiBoxCollider= GetComponent<BoxCollider2D>();
		
		KimchiCircleCollider= GetComponent<CircleCollider2D>();
		dragJoint = GetComponent<SpringJoint2D>();
		
		// Restores normal time and physics step, since free fall changes both globally and those
		// values persist across scene loads.
		Time.timeScale = 1f;
		Time.fixedDeltaTime = 0.02f;
		
		backgroundMusic = GameObject.Find("BackgroundMusic");
		boxBlockedCollider =  GameObject.Find("boxBlockedCollider");
		
		climbCollider = GameObject.Find("ClimbCollider");
		hideZoneCollider = GameObject.Find("hideZoneCollider");
		
		// The climb collider starts hidden; the climb-jump branches in Move activate it.
		climbCollider.active = false;
		
		// InLevel5 is true only when the loaded scene index is 8; the boxed states include
		// separate L5 variants.
		if (Application.loadedLevel == 8)
			anim.SetBool("InLevel5",true);
		else
			anim.SetBool("InLevel5",false);
	}
	
	
	/// <summary>
	/// Physics sampling step. It only reads the world and writes fields and animator parameters; it
	/// applies no forces, so Move sees results from the latest physics step.
	/// </summary>
	public void  FixedUpdate (){
		// All three conditions must hold for Move to allow entering the box.
		boxedAllowed = GameManager.gameManager.boxPicked && GameManager.gameManager.boxedInLevel && mainGround;
		
		currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
		
		anim.SetFloat("vSpeed",GetComponent<Rigidbody2D>().velocity.y);
		anim.SetFloat("AbshSpeed",Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x));
		anim.SetBool("FacingRight",facingRight);
		
		// Any single probe touching ground counts, so the character stays grounded while hanging
		// half over an edge.
		grounded= Physics2D.OverlapCircle(groundCheck.position, groundedRadius,whatIsGround)||Physics2D.OverlapCircle(leftGroundCheck.position, groundedRadius,whatIsGround)||Physics2D.OverlapCircle(rightGroundCheck.position, groundedRadius,whatIsGround);
		
		anim.SetBool("Ground",grounded);
		
		backLegs= Physics2D.OverlapCircle(leftGroundCheck.position, groundedRadius,whatIsGround);
		frontLegs= Physics2D.OverlapCircle(rightGroundCheck.position, groundedRadius,whatIsGround);
		belly= Physics2D.OverlapCircle(groundCheck.position, groundedRadius,whatIsGround);
		
		// Example: back probe on ground and front probe over a gap gives edged true and invEdged
		// false; both on ground gives both false.
		edged= backLegs && !frontLegs;
		invEdged= frontLegs && !backLegs;
		
		anim.SetBool("InEdge",edged);
		anim.SetBool("InvInEdge",invEdged);
		
		anim.SetFloat("PlayerHigh",this.transform.position.y);
		
		cabled= Physics2D.OverlapCircle(groundCheck.position, groundedRadius,whatIsCable)||Physics2D.OverlapCircle(leftGroundCheck.position, groundedRadius,whatIsCable)||Physics2D.OverlapCircle(rightGroundCheck.position, groundedRadius,whatIsCable);
		
		sloped= Physics2D.OverlapCircle(groundCheck.position, groundedRadius,whatIsSlope)||Physics2D.OverlapCircle(leftGroundCheck.position, groundedRadius,whatIsSlope)||Physics2D.OverlapCircle(rightGroundCheck.position, groundedRadius,whatIsSlope);
		
		anim.SetBool("Slope",sloped);
		
		slashContact= Physics2D.OverlapCircle(slashCheck.position, slashRadius,whatIsEnemy);
		
		// Shifting 1 by the layer index builds a mask containing only the Draggable layer.
		dragCheckRay = Physics2D.Linecast(transform.position, dragCheck.position, 1 << LayerMask.NameToLayer("Draggable"));
		
	}
	
	
	/// <summary>
	/// Handles one step of input. The branch for the current animator state may zero or scale h and
	/// v; the shared movement code after the branches then turns h into force, so a branch that
	/// sets h to 0 blocks walking in that state. Within a branch, earlier conditions win, so
	/// pressing jump and slash together only jumps.
	/// </summary>
	public void Move ( float h ,   float v ,   bool jump ,   bool superjump ,   bool downButtonPressed ,   bool upButtonPressed ,   bool slash ,   bool boxed ,   bool dragButtonPressed ,   float idleTime ) {
		anim.SetFloat("AbsH",Mathf.Abs(h));
		anim.SetFloat("AbsV",Mathf.Abs(v));
		
		anim.SetFloat("IdleTime",idleTime);
		
		// Runs before the state branches, so the damped h and the cleared superjump and down flags
		// apply to every state for this call.
		if (cabled){
			
			h *= 0.3f;
			superjump = false;
			downButtonPressed = false;
			
			groundedRadius = 0.2f;
			
			KimchiCircleCollider.enabled = true;
			KimchiBoxCollider.enabled = false;
		}
		else {
			
			groundedRadius = 0.028f;
			
			KimchiCircleCollider.enabled = false;
			KimchiBoxCollider.enabled = true;
		}
		
		// In locomotion the character is reset to its normal layer, tag, sorting order and
		// collider, and any drag joint is released. Then one action is chosen, in priority order:
		// superjump, jump, hide, climb jump, push, slash, box, flip.
		if (currentBaseState.nameHash == locomotionState ){
			
			anim.SetBool("PushExit",false);
			anim.SetBool("BoxOut",false);
			anim.SetBool("BoxIn",false);
			
			dragJoint.enabled = false;
			dragJoint.connectedBody = null;
			
			boxBlockedCollider.SetActive(false);
			
			kimchiSprite.sortingOrder = 0;
			
			this.gameObject.layer =13;
			
			this.gameObject.tag = "Player";
			
			if(superjump&& grounded){
				anim.SetBool("HighJump",true);
				anim.SetBool("LowJump",false);
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0,highJumpForce));
			}
			
			else if (jump && grounded){
				anim.SetBool("LowJump",true);
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0,lowJumpForce));
			}
			
			else  if(hideZone && upButtonPressed == true && !persecuted) {

				// Vectors from the body to each hide point; only their x parts are used.
				Vector2 toLeftHidePoint = new Vector2(leftHidePoint.x - transform.position.x, leftHidePoint.y - transform.position.y);
				Vector2 toRightHidePoint = new Vector2(rightHidePoint.x - transform.position.x, rightHidePoint.y - transform.position.y);
				
				// Within reach of the left point: snap onto it, face right, move to layer 14, hide
				// the shadow and start HideEnter. Example: left point at x 3, body at 3.5 gives
				// 0.5, which is within 0.7.
				if(Mathf.Abs(toLeftHidePoint.x)<=distToHidePoint){
					SetPositionX(leftHidePoint.x);
					SetVelocityX(0);
					if(!facingRight)Flip();
					this.gameObject.layer =14;
					if(this.shadow) this.shadow.GetComponent<SpriteRenderer>().enabled = false;
					anim.SetBool("HideEnter",true);
				}
				else if(Mathf.Abs(toRightHidePoint.x)<=distToHidePoint){
					SetPositionX(rightHidePoint.x);
					SetVelocityX(0);
					if(facingRight)Flip();
					this.gameObject.layer =14;
					if(this.shadow) this.shadow.GetComponent<SpriteRenderer>().enabled = false;
					anim.SetBool("HideEnter",true);
				}
				
				else if(toLeftHidePoint.x >= 0.01f && facingRight ||  toRightHidePoint.x <= 0.01f && !facingRight || toLeftHidePoint.x <= 0.01f && toRightHidePoint.x >= 0.01f )
					anim.SetBool("AproximationEnter",true);
			}
			
			else  if(climbJumpZone && upButtonPressed && grounded==true && !dragCheckRay)  {
				Vector2 toClimbPoint = new Vector2(creeperJumpPos.x - transform.position.x, creeperJumpPos.y - transform.position.y);
				
				if(Mathf.Abs(toClimbPoint.x) < distToClimbPoint){
					h = 0;
					
					SetVelocityX(0);
					SetPositionX(creeperJumpPos.x);
					
					// The climb collider is enabled and the hide-zone collider disabled for the
					// climb.
					climbCollider.SetActive(true);
					hideZoneCollider.SetActive(false);
					
					anim.SetBool("Climb",true);
					
					GetComponent<Rigidbody2D>().AddForce(new Vector2(0,climbJumpForce));
				}
			}
			
			else if(dragCheckRay){	
				
				// A push starts only when input points the same way the character faces.
				if((h > 0 && facingRight) || (h < 0 && !facingRight))
					anim.SetBool("PushEnter",true);
				
			}
			
			else if(slash){
				
				anim.SetBool("Slash",true);
				
			}
			
			else if (boxed && !boxBlocked && boxedAllowed) {
				anim.SetBool("BoxIn",true);
			}
			
			else if(h > 0 && !facingRight)
				Flip();
			
			else if(h < 0 && facingRight)
				Flip();
		}
		
		else if (currentBaseState.nameHash == highJumpState){
			anim.SetBool("Impulse",false);
			anim.SetBool("HighJump",false);
			
			SetBoxSizeX(0.73f);
			SetBoxOffsetX(0.0455f);
			
			//Detect when is high and wants to slash.
			if(this.GetComponent<Rigidbody2D>().velocity.y < 6 && this.GetComponent<Rigidbody2D>().velocity.y > -5 && slash){
				
				anim.SetBool("AerialSlash",true);
			}
			
			else if(h >0 && !facingRight)
				
				Flip();
			
			else if(h < 0 && facingRight)
				
				Flip();
			
		}
		
		else if (currentBaseState.nameHash ==lowJumpState){
			anim.SetBool("LowJump",false);
			anim.SetBool("HighJump",false);
			anim.SetBool("ClimbExit",false);
			
			anim.speed = 1f;
			
			if(h >0 && !facingRight )
				Flip();
			
			else if(h < 0 && facingRight)
				Flip();
			
			else if(descendSlope)
				anim.SetBool("DescendSlope",true);
		}
		
		else if (currentBaseState.nameHash == fallFromCreeperState){
			
			KimchiBoxCollider.size =new Vector2(0.73f,1.06f);
			SetBoxOffsetX(0.0455f);
			
			anim.SetBool("ClimbExit",false);
			
			groundedRadius = 0.02f;
			
			KimchiCircleCollider.enabled = false;
			KimchiBoxCollider.enabled = true;
			
			this.transform.rotation =  Quaternion.identity;
			
			anim.speed = 1f;
			
			if(h >0 && !facingRight )
				Flip();
			
			else if(h < 0 && facingRight)
				Flip();
			
			SetVelocityX(this.GetComponent<Rigidbody2D>().velocity.x * 0.7f);
			
			
		}
		
		else if (currentBaseState.nameHash ==lowJumpCushionState){
			// Landing cushions stop horizontal motion; only a slash can interrupt them.
			h = 0;
			SetVelocityX(0);
			
			if(slash)	anim.SetBool("Slash",true);
		}
		
		else if (currentBaseState.nameHash ==highJumpCushionState){
			h = 0;
			SetVelocityX(0);
			
			if(slash)	anim.SetBool("Slash",true);
		}
		
		else if (currentBaseState.nameHash ==lowJumpToRunState){
			if(superjump && grounded){
				anim.SetBool("HighJump",true);
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0,highJumpForce));
			}
			else if (jump && grounded){
				anim.SetBool("LowJump",true);
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0,lowJumpForce));
			}
			
			else if(slash)anim.SetBool("Slash",true);
			
			if(h >0 && !facingRight)
				Flip();
			
			else if(h < 0 && facingRight)
				Flip();
		}
		
		else if (currentBaseState.nameHash == standIdleState || currentBaseState.nameHash ==inEdgeState || currentBaseState.nameHash == inEdgeLoopState || currentBaseState.nameHash == ImpulseToEdgedState){
			anim.SetBool("EndImpulse",false);
			
			anim.SetBool("AproximationExit",false);
			anim.SetBool("DragExit",false);
			anim.SetBool("PushExit",false);
			anim.SetBool("BoxOut",false);
			anim.SetBool("BoxIn",false);
			
			boxBlockedCollider.active = false;
			
			kimchiSprite.sortingOrder = 0;
			KimchiBoxCollider.size =new Vector2(0.73f,1.06f);
			SetBoxOffsetX(0.0455f);
			this.gameObject.layer =13;
			
			this.gameObject.tag = "Player";
			if(GetComponent<AudioSource>().clip == fxLick) GetComponent<AudioSource>().Stop();
			if(superjump && grounded){
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0,highJumpForce));
				
				anim.SetBool("HighJump",true);
				anim.SetBool("LowJump",false);
			}
			
			else if (jump && grounded){
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0,lowJumpForce));
				
				anim.SetBool("LowJump",true);
				anim.SetBool("HighJump",false);
			}
			
			else if (downButtonPressed && grounded ){
				anim.SetBool("Impulse",true);
			}
			
			else  if(hideZone && upButtonPressed == true && !persecuted) {

				Vector2 toLeftHidePoint = new Vector2(leftHidePoint.x - transform.position.x, leftHidePoint.y - transform.position.y);
				Vector2 toRightHidePoint = new Vector2(rightHidePoint.x - transform.position.x, rightHidePoint.y - transform.position.y);
				
				if(Mathf.Abs(toLeftHidePoint.x)<=distToHidePoint){
					SetPositionX(leftHidePoint.x);
					h = 0;
					SetVelocityX(0);
					if(!facingRight)Flip();
					this.gameObject.layer =14;
					if(this.shadow) this.shadow.GetComponent<SpriteRenderer>().enabled = false;
					anim.SetBool("HideEnter",true);
				}
				else if(Mathf.Abs(toRightHidePoint.x)<=distToHidePoint){
					SetPositionX(rightHidePoint.x);
					h = 0;
					SetVelocityX(0);
					if(facingRight)Flip();
					this.gameObject.layer =14;
					if(this.shadow) this.shadow.GetComponent<SpriteRenderer>().enabled = false;
					anim.SetBool("HideEnter",true);
				}
				
				else if(toLeftHidePoint.x >= 0.01f && facingRight ||  toRightHidePoint.x <= 0.01f && !facingRight || toLeftHidePoint.x <= 0.01f && toRightHidePoint.x >= 0.01f )
					anim.SetBool("AproximationEnter",true);
			}
			
			else  if(climbJumpZone && upButtonPressed && grounded==true && !dragCheckRay)  {
				
				Vector2 toClimbPoint = new Vector2(creeperJumpPos.x - transform.position.x, creeperJumpPos.y - transform.position.y);
				
				if(Mathf.Abs(toClimbPoint.x) < distToClimbPoint){
					SetPositionX(creeperJumpPos.x);
					h = 0;
					
					SetVelocityX(0);
					climbCollider.active = true;
					hideZoneCollider.active = false;
					
					anim.SetBool("Climb",true);
					
					GetComponent<Rigidbody2D>().AddForce(new Vector2(0,climbJumpForce));
				}
			}
			
			else if(slash){	
				anim.SetBool("Slash",true);}			
			else if (boxed && !boxBlocked && boxedAllowed)
				{
					anim.SetBool("BoxIn",true);
				}
			else if(dragCheckRay  && dragButtonPressed == true)
				{
					// The joint attaches to whatever rigidbody the draggable linecast hit, using
					// the inspector spring settings.
					dragJoint.connectedBody =  dragCheckRay.rigidbody;
					dragJoint.distance = distance;
					dragJoint.dampingRatio = dampingRatio;
					dragJoint.frequency = frequency;
					
					dragJoint.enabled = true;
					anim.SetBool("DragEnter",true);
				}
			
			else if(!grounded && !jump && !superjump)
				anim.SetBool("LowJump",true);
			
			
			// Outside the action chain, so the character can turn on the same call an action
			// fires.
			if(h >0 && !facingRight)
				Flip();
			
			else if(h < 0 && facingRight)
				Flip();  
			
		}
		
		else if (currentBaseState.nameHash == inEdgeState || currentBaseState.nameHash == inEdgeLoopState || currentBaseState.nameHash == ImpulseToEdgedState ){
			anim.SetBool("EndImpulse",false);
			kimchiSprite.sortingOrder = 0;
			if(superjump && grounded){
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0,highJumpForce));
				
				anim.SetBool("HighJump",true);
			}
			
			else if (jump && grounded){
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0,lowJumpForce));
				
				anim.SetBool("LowJump",true);
			}
			
			else if (downButtonPressed && grounded ){
				anim.SetBool("Impulse",true);
			}
			
			else  if(climbJumpZone && upButtonPressed && grounded==true && !dragCheckRay)  {
				
				Vector2 toClimbPoint = new Vector2(creeperJumpPos.x - transform.position.x, creeperJumpPos.y - transform.position.y);
				
				if(Mathf.Abs(toClimbPoint.x) < distToClimbPoint){
					h = 0;
					SetVelocityX(0);
					SetPositionX(creeperJumpPos.x);
					climbCollider.active = true;
					hideZoneCollider.active = false;
					
					anim.SetBool("Climb",true);
					
					GetComponent<Rigidbody2D>().AddForce(new Vector2(0,climbJumpForce));
				}
			}
			
			else if(slash){	
				
				anim.SetBool("Slash",true);
				
			}
			
			else if(!grounded && !jump && !superjump)
				anim.SetBool("LowJump",true);
			
		}
		else if (currentBaseState.nameHash == invInEdgeState || currentBaseState.nameHash == invInEdgeLoopState ){
			kimchiSprite.sortingOrder = 0;
			if(superjump && grounded){
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0,highJumpForce));
				
				anim.SetBool("HighJump",true);
			}
			
			else if (jump && grounded){
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0,lowJumpForce));
				
				anim.SetBool("LowJump",true);
			}
			
			else if (downButtonPressed && grounded ){
				anim.SetBool("Impulse",true);
			}
			
			else  if(climbJumpZone && upButtonPressed && grounded==true && !dragCheckRay)  {
				
				Vector2 toClimbPoint = new Vector2(creeperJumpPos.x - transform.position.x, creeperJumpPos.y - transform.position.y);
				
				if(Mathf.Abs(toClimbPoint.x) < distToClimbPoint){
					h = 0;
					SetVelocityX(0);
					SetPositionX(creeperJumpPos.x);
					climbCollider.active = true;
					hideZoneCollider.active = false;
					
					anim.SetBool("Climb",true);
					
					GetComponent<Rigidbody2D>().AddForce(new Vector2(0,climbJumpForce));
				}
			}
			
			else if(slash){	
				
				anim.SetBool("Slash",true);
				
			}
			
			else if(!grounded && !jump && !superjump)
				anim.SetBool("LowJump",true);
			
		}
		else if (currentBaseState.nameHash ==climbJumpState){
			
			// Clearing Climb stops the climb transition from re-triggering while the jump rises.
			anim.SetBool("Climb",false);
			
			h = 0;
			
			dragJoint.enabled = false;
			dragJoint.connectedBody = null;
			
			SetVelocityX(0);
			
			// Once the upward speed has decayed to 3 or less, the character latches onto the
			// creeper: velocity is zeroed, gravity turned off, and the box becomes tall and thin,
			// 0.51 by 1.97.
			if(GetComponent<Rigidbody2D>().velocity.y<=3){
				climbHang = true;
				GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				GetComponent<Rigidbody2D>().gravityScale = 0.0f;
				
				SetBoxOffsetX(-0.11f);
				SetBoxOffsetY(0.2f);	
				
				SetBoxSizeX(0.51f);
				SetBoxSizeY(1.97f);
			}
			
		}
		else if (currentBaseState.nameHash ==climbHangState){
			anim.SetBool("LowJump",false);
			anim.speed = 1f;
		}
		else if (currentBaseState.nameHash ==climbHorizontalPreState){
			
			
			anim.speed = 1f;
			
			// Climb input is scaled to 0.4; climb movement later multiplies by maxSpeed and
			// climbSpeed, so full input gives 0.4 × 10 × 0.4 = 1.6 units per second.
			h *= 0.4f;
			v *= 0.4f;
			
		}
		
		else if (currentBaseState.nameHash ==climbVerticalPreState){
			
			anim.speed = 1f;
			
			v *= 0.4f;
			h *= 0.4f;
		}
		else if (currentBaseState.nameHash ==climbHorizontalLoopState){
			
			// Input direction drives playback. Positive input plays the loop forward, negative
			// plays it backward with speed -1, and no input freezes the pose with speed 0.
			if(h > 0){
				
				anim.speed = 1f;
				
				h *= 0.4f;
				v *= 0.4f;
			}
			
			else if(h < 0){
				anim.speed = -1f;
				
				h *= 0.4f;
				v *= 0.4f;
			}
			else anim.speed = 0f;
			
		}
		
		else if (currentBaseState.nameHash ==climbVerticalLoopState){
			
			if(v > 0){
				
				anim.speed = 1f;
				
				h *= 0.4f;
				v *= 0.4f;
			}
			
			else if(v < 0){
				anim.speed = -1f;
				
				h *= 0.4f;
				v *= 0.4f;
			}
			else anim.speed = 0f;
			
		}
		
		else if (currentBaseState.nameHash ==hideEnterState){
			// Both flags are cleared here so entering the hide does not retrigger.
			anim.SetBool("AproximationEnter",false);
			anim.SetBool("HideEnter",false);
			
			h = 0;
			SetVelocityX(0);
			
		}
		
		else if (currentBaseState.nameHash == hideState){
			
			// While hidden the character is held still on layer 14. Down, unless the hideout is
			// blocked, restores the shadow and the hide-zone collider and starts HideExit.
			h = 0;
			hideZoneCollider.active = false;
			this.gameObject.layer =14;
			SetVelocityX(0);
			
			if(downButtonPressed && !hideoutBlocked){
				
				if(this.shadow) this.shadow.GetComponent<SpriteRenderer>().enabled = true;
				
				anim.SetBool("HideExit",true);
				hideZoneCollider.active = true;
			}
			
		}
		
		else if (currentBaseState.nameHash == hideExitState){
			
			h = 0;
			SetVelocityX(0);
			// Returns to the normal layer as the exit animation starts.
			this.gameObject.layer =13;
			
			anim.SetBool("HideExit",false);
			
		}
		
		else if (currentBaseState.nameHash == aproximationState ){
			
			anim.SetBool("AproximationEnter",false);
			
			Vector2 toLeftHidePoint = new Vector2(leftHidePoint.x - transform.position.x,0);
			Vector2 toRightHidePoint = new Vector2(rightHidePoint.x - transform.position.x, 0);
			
			// A tighter 0.25 snap window is used during the walk, so the character ends exactly on
			// the point.
			if(Mathf.Abs(toLeftHidePoint.x) <= 0.25f && !persecuted){
				
				SetPositionX(leftHidePoint.x);
				h = 0;
				SetVelocityX(0);
				if(!facingRight)Flip();
				this.gameObject.layer =14;
				if(this.shadow) this.shadow.GetComponent<SpriteRenderer>().enabled = false;
				anim.SetBool("HideEnter",true);
			}
			else if (Mathf.Abs(toRightHidePoint.x) <= 0.25f && !persecuted){
				
				SetPositionX(rightHidePoint.x);
				h = 0;
				SetVelocityX(0);
				if(facingRight)Flip();
				this.gameObject.layer =14;
				if(this.shadow) this.shadow.GetComponent<SpriteRenderer>().enabled = false;
				anim.SetBool("HideEnter",true);
			}
			else if (upButtonPressed){
				if(toLeftHidePoint.x >= 0.01f && facingRight && !persecuted){
					h = 0;
					// Each call moves a fixed fraction of the remaining gap, hideAproximationSpeed
					// × delta time. At a 0.02 s step that is 8%, so the approach slows as it nears
					// the point.
					GetComponent<Rigidbody2D>().MovePosition(GetComponent<Rigidbody2D>().position + toLeftHidePoint* hideAproximationSpeed * Time.deltaTime);
				}
				else if(toRightHidePoint.x <= 0.1f && !facingRight && !persecuted){
					h = 0;
					GetComponent<Rigidbody2D>().MovePosition(GetComponent<Rigidbody2D>().position + toRightHidePoint* hideAproximationSpeed * Time.deltaTime);
				}
				
				else if((toLeftHidePoint.x <= 0.01f && toRightHidePoint.x >= 0.01f) && !persecuted){
					h = 0;
					if(facingRight)		
						GetComponent<Rigidbody2D>().MovePosition(GetComponent<Rigidbody2D>().position + toRightHidePoint* hideAproximationSpeed * Time.deltaTime);
					else
						GetComponent<Rigidbody2D>().MovePosition(GetComponent<Rigidbody2D>().position + toLeftHidePoint* hideAproximationSpeed * Time.deltaTime);
				}
				
			}
			
			else
				anim.SetBool("AproximationExit",true);
			
		}
		
		else if (currentBaseState.nameHash == impulsePreState || currentBaseState.nameHash == impulseLoopState ||currentBaseState.nameHash == EdgedToImpulseState ){
			anim.SetBool("Impulse",false);
			
			if(!downButtonPressed ){
				anim.SetBool("EndImpulse",true);
			}		
			
			else if(superjump && grounded){
				
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0,highJumpForce));
				
				anim.SetBool("HighJump",true);
				
			}
			
			
			h = 0;
			SetVelocityX(0);
			
		}
		
		else if (currentBaseState.nameHash == staticJumpState){
			anim.SetBool("LowJump",false);
			
			if(jump && grounded){
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0,lowJumpForce));
				anim.SetBool("LowJump",true);
			}
			
			if(h >0 && !facingRight)
				Flip();
			
			else if(h < 0 && facingRight)
				Flip();
			
		}
		
		else if (currentBaseState.nameHash == staticJumpCushionState){
			
			// From this cushion, jump with down held gives a high jump and plain jump gives a low
			// jump.
			if (jump && downButtonPressed == true && grounded){
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0,highJumpForce));
				anim.SetBool("HighJump",true);
			}
			
			else if (jump && grounded){
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0,lowJumpForce));
				anim.SetBool("LowJump",true);
			}
			
			h = 0;
			SetVelocityX(0);
			if(slash)	anim.SetBool("Slash",true);
		}
		
		else if (currentBaseState.nameHash == slashState){
			
			anim.SetBool("Slash",false);
			
			h = 0;
			SetVelocityX(0);
		}
		
		else if (currentBaseState.nameHash == descendSlopeState){
			
			// Linecast down to slopeCheck on the Slope layer; the x sign of the normal picks the
			// downhill direction.
			groundHit = Physics2D.Linecast(transform.position, slopeCheck.position, 1 << LayerMask.NameToLayer("Slope"));  
			
			if(groundHit.normal.x > 0){
				
				if(!facingRight)Flip();
				
				// A fixed diagonal speed of 5 by -5 is used, facing downhill.
				SetVelocityX(5);
				SetVelocityY(-5);
			}
			
			else if(groundHit.normal.x < 0){
				
				if(facingRight)Flip();
				
				SetVelocityX(-5);
				SetVelocityY(-5);
				
			}
			
			// LookRotation keeps the forward axis and points up along the slope normal. The slerp
			// closes a delta time × rotSpeed share of the remaining angle each call.
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (transform.forward, groundHit.normal),Time.deltaTime * rotSpeed);
			
			h *= 0;
			
		}
		
		else if (currentBaseState.nameHash == dragState){
			anim.SetBool("DragEnter",false);
			KimchiBoxCollider.size =new Vector2(0.73f,1.06f);
			SetBoxOffsetX(0.0455f);
			
			h *= 0;
			
			// The drag ends when the button is released or the draggable object leaves the
			// linecast.
			if(!dragButtonPressed || !dragCheckRay){
				dragJoint.enabled = false;
				dragJoint.connectedBody = null;
				anim.speed = 1f;
				
				anim.SetBool("DragExit",true);
			}
		}
		
		else if (currentBaseState.nameHash == dragLoopState ){
			
			if(!dragButtonPressed || !dragCheckRay){
				dragJoint.enabled = false;
				dragJoint.connectedBody = null;
				anim.speed = 1f;
				
				anim.SetBool("DragExit",true);
			}
			
			else if((facingRight && h < 0) ||(!facingRight && h > 0)){
				
				anim.speed = 1f;
				
				h *= 0.3f;
			}
			
			else if((facingRight && h > 0) || (!facingRight && h < 0)){
				dragJoint.enabled = false;
				dragJoint.connectedBody = null;
				
				anim.SetBool("PushEnter",true);
			}
			
			else anim.speed = 0f;
			
		}
		
		else if (currentBaseState.nameHash == aerialSlashState){
			
			anim.SetBool("AerialSlash",false);
			
			// Damps horizontal speed by a quarter each call during the aerial slash.
			SetVelocityX(this.GetComponent<Rigidbody2D>().velocity.x * 0.75f);
		}	
		
		else if (currentBaseState.nameHash ==pushState || currentBaseState.nameHash == pushLoopState){
			
			anim.SetBool("PushEnter",false);
			
			anim.speed = 1f;
			
			h *= 0.3f;
			
			dragJoint.enabled = false;
			dragJoint.connectedBody = null;
			
			// Widens the box to 1.53 to cover the pushed object.
			KimchiBoxCollider.size =new Vector2(1.53f,1.06f);
			
			if(!dragCheckRay)
				anim.SetBool("PushExit",true);
			else if((h <= 0 && facingRight) ||(h >= 0 && !facingRight))
				anim.SetBool("PushExit",true);
		}	
		
		else if (currentBaseState.nameHash == lickState ){
			
			// Starts the lick clip only when the source is idle, so the sound is not restarted
			// every call.
			if(!GetComponent<AudioSource>().isPlaying){
				GetComponent<AudioSource>().clip = fxLick;
				GetComponent<AudioSource>().Play();
			}
			
		}
		
			else if (currentBaseState.nameHash == hitState ){
			// Clears jump and damage flags so they do not re-fire. The player may still turn, but
			// h is zeroed so there is no walking.
			anim.SetBool("HighJump",false);
			
			SetBoxSizeX(0.73f);
			SetBoxOffsetX(0f);
			
			anim.SetBool("LowJump",false);
			
			anim.SetBool("Damage",false);
			
			if(h >0 && !facingRight)
				Flip();
			
			else if(h < 0 && facingRight)
				Flip();
			
			h = 0;
			
		}
		
		else if (currentBaseState.nameHash == hitCushionState || currentBaseState.nameHash ==awningCushionState ){
					
			h = 0;
		}
		
		else if (currentBaseState.nameHash == electrifyState ){
			anim.SetBool("Electrify",false);
			
			SetBoxSizeX(0.73f);
			SetBoxOffsetX(0.0455f);
			
			h = 0;
		}
		
		else if (currentBaseState.nameHash ==awningJumpState){
			
			KimchiBoxCollider.size =new Vector2(0.73f,1.06f);
			SetBoxOffsetX(0.0455f);
			
			if(h >0 && !facingRight )
				Flip();
			
			else if(h < 0 && facingRight)
				Flip();
			// Steering during the awning jump is reduced to 70% of the input.
			h*=0.7f;
			
		}
		
		else if (currentBaseState.nameHash == boxedState || currentBaseState.nameHash ==boxedInvState ||currentBaseState.nameHash ==boxedL5State||currentBaseState.nameHash ==boxedL5InvState){
			// While boxed the character uses tag Box, layer 14 and a wide 1.69 box, and the
			// box-blocked collider is enabled. Pressing box again, unless blocked, restores the
			// player tag, layer and narrow box and starts BoxOut.
			anim.SetBool("BoxIn",false);
			boxBlockedCollider.active = true;
			this.gameObject.layer =14;
			
			this.gameObject.tag = "Box";
			
			KimchiBoxCollider.size =new Vector2(1.69f,1.06f);
			KimchiBoxCollider.offset = new Vector2(-0.01f,-0.01f);
			
			h *= 0;
			
			if(boxed  && !boxBlocked)
			{
				this.gameObject.layer =13;
				
				this.gameObject.tag = "Player";
				
				KimchiBoxCollider.size =new Vector2(0.73f,1.06f);
				KimchiBoxCollider.offset = new Vector2(0.14f,-0.01f);
				
				anim.SetBool("BoxOut",true);
			}
		}
		
		else if (currentBaseState.nameHash ==freeFallState){
			
			// Free fall uses layer 19, a 0.4 probe radius, a shorter box and foot probes raised to
			// local y -0.295.
			this.gameObject.layer =19;
			
			groundedRadius = 0.4f;
			
			h=0;
			KimchiBoxCollider.offset = new Vector2(0.04550171f,0.1110115f);
			KimchiBoxCollider.size =new Vector2(0.73f,0.8179791f);
			SetLocalPositionY(groundCheck, -0.295f);
			SetLocalPositionY(leftGroundCheck, -0.295f);
			SetLocalPositionY(rightGroundCheck, -0.295f);
			
			SetVelocityX(0);
			
			// Slow motion and the music factor are applied once per instance, guarded by
			// slowMotionPending.
			if(slowMotionPending){
				Time.timeScale = slowMotionSpeed;
				Time.fixedDeltaTime = slowMotionSpeed * 0.02f;
				
				backgroundMusic.GetComponent<BackgroundMusic>().factor = 0.7f;
				slowMotionPending = false;
			}
			
			freeFallTime += Time.deltaTime;
			
			// The health FreeFall call happens once: on touching ground or after 0.2 s of
			// accumulated fall time, whichever comes first.
			if(grounded && freeFallPending){
				GetComponent<KimchiHealth>().FreeFall();
				freeFallPending = false;
			}
			else if(freeFallTime > 0.2f && freeFallPending){
				GetComponent<KimchiHealth>().FreeFall();
				freeFallPending = false;
			}
			
		}
		
		//Apply movement to non-movement states
		if(!climbHang) {
			
			float maxSpeedFactor;
			
			if (currentBaseState.nameHash == highJumpState)
				maxSpeedFactor = 0.6f;
			else
				maxSpeedFactor = 1.0f;
			
			
			// Force is added while the signed product h × vx is below the cap. Example with
			// maxSpeed 10: h 1 and vx 4 gives 4, below 10, so 365 force is added. Input against
			// the motion gives a negative product, so turning always gets force. The high jump
			// uses a 0.6 factor, which caps speed at 6 and force at 219.
			if (h * GetComponent<Rigidbody2D>().velocity.x < maxSpeed * maxSpeedFactor)
				
				GetComponent<Rigidbody2D>().AddForce(Vector2.right * h * moveForce * maxSpeedFactor);
			
			
			
			// Hard clamp that keeps the sign: vx -12 becomes -10.
			if(Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x)> maxSpeed * maxSpeedFactor)
				
				GetComponent<Rigidbody2D>().velocity = new Vector2(Mathf.Sign(GetComponent<Rigidbody2D>().velocity.x) * maxSpeed* maxSpeedFactor, GetComponent<Rigidbody2D>().velocity.y);
			
			// On the ground with no input, speeds below 2 snap to zero so the character does not
			// creep.
			if(grounded)
				if(Mathf.Abs (GetComponent<Rigidbody2D>().velocity.x) < 2 && Mathf.Abs(h)< 0.01f)
					
					SetVelocityX(0);
			
			
			
		}
		
		//Apply movement to climb movement states
		else{
			
			// Climb velocity is set directly from input, bypassing forces and the speed cap.
			GetComponent<Rigidbody2D>().velocity = new Vector2 (h * maxSpeed * climbSpeed, v * maxSpeed * climbSpeed);
		}
		
		if(GetComponent<Rigidbody2D>().velocity.y < terminalVelocity)
			SetVelocityY(terminalVelocity);
		
		if(grounded){
			
			// The landing frame plays the land sound, records the last airborne vertical speed and
			// spawns dust 0.27 ahead at the feet. Dust on the left is mirrored through FlipGO.
			if(!prevGrounded){
				
				
				//Play land fx
				
				GetComponent<AudioSource>().clip = landSound;
				
				GetComponent<AudioSource>().Play();
				
				
				
				prevYVelocity = auxYVelocity;
				GetComponent<Rigidbody2D>().drag = linearDragGrounded;
				
				//Jump Dust
				if(facingRight)
					
					Instantiate(DustJump,new Vector3(this.transform.position.x + 0.27f,this.transform.position.y-0.47f,this.transform.position.z),this.transform.rotation);
				
				else{
					GameObject jumpDust = Instantiate(DustJump,new Vector3(this.transform.position.x - 0.27f,this.transform.position.y-0.47f,this.transform.position.z),this.transform.rotation);
					
					jumpDust.GetComponent<FlipGO>().FlipGameObject();
				}
			}
			
			prevGrounded = true;
			
			GetComponent<Rigidbody2D>().drag = linearDragGrounded;
		}
		else{
			
			// The takeoff frame plays the jump sound; this includes walking off a ledge, not only
			// jumps.
			if(prevGrounded){
				
				//Play jump fx
				
				GetComponent<AudioSource>().clip = jumpSound;
				
				GetComponent<AudioSource>().Play();
			}
			
			prevGrounded = false;
			
			// Updated every airborne call, so on landing it holds the vertical speed just before
			// contact.
			auxYVelocity = GetComponent<Rigidbody2D>().velocity.y;
			
			GetComponent<Rigidbody2D>().drag = linearDragOnAir;
			
		}
		
		// Dead Behaviour
		if(currentBaseState.nameHash == airDeadState){
			
			// Horizontal motion is stopped in the air-death state.
			SetVelocityX(0);
			h *= 0;
		}
		// On a ground death, normal time is restored, player input is disabled and layer 14 is
		// used. The health FreeFall call happens only if no free-fall handling ran before, and
		// only once.
		if(currentBaseState.nameHash == deadLandingState || currentBaseState.nameHash == groundDeadState){
			
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			
			
			GetComponent<KimchiUserInput>().enabled = false;
			this.gameObject.layer =14;
			
			if(deathFallPending && slowMotionPending && freeFallPending){
				GetComponent<KimchiHealth>().FreeFall();
				deathFallPending = false;
			}
			
			
		}
		
		// Written last, so the animator's next transitions see this call's landing data.
		anim.SetFloat("PrevYVelocity",prevYVelocity);
		anim.SetBool("PrevGrounded",prevGrounded);
	}
	
	/// <summary>
	/// Rigidbody velocity is a struct copy, so the helpers read it, change one component and write
	/// it back; editing the copy alone would have no effect.
	/// </summary>
	private void SetVelocityX (float x){
		Vector2 velocity = GetComponent<Rigidbody2D>().velocity;
		velocity.x = x;
		GetComponent<Rigidbody2D>().velocity = velocity;
	}
	
	private void SetVelocityY (float y){
		Vector2 velocity = GetComponent<Rigidbody2D>().velocity;
		velocity.y = y;
		GetComponent<Rigidbody2D>().velocity = velocity;
	}
	
	/// <summary>
	/// Moves the transform, not the rigidbody, to snap the character onto hide or climb points.
	/// </summary>
	private void SetPositionX (float x){
		Vector3 position = transform.position;
		position.x = x;
		transform.position = position;
	}
	
	private void SetBoxOffsetX (float x){
		Vector2 offset = KimchiBoxCollider.offset;
		offset.x = x;
		KimchiBoxCollider.offset = offset;
	}
	
	private void SetBoxOffsetY (float y){
		Vector2 offset = KimchiBoxCollider.offset;
		offset.y = y;
		KimchiBoxCollider.offset = offset;
	}
	
	private void SetBoxSizeX (float x){
		Vector2 size = KimchiBoxCollider.size;
		size.x = x;
		KimchiBoxCollider.size = size;
	}
	
	private void SetBoxSizeY (float y){
		Vector2 size = KimchiBoxCollider.size;
		size.y = y;
		KimchiBoxCollider.size = size;
	}
	
	/// <summary>
	/// Changes only the local y, keeping the probe's x offset relative to the character.
	/// </summary>
	private static void SetLocalPositionY (Transform target, float y){
		Vector3 localPosition = target.localPosition;
		localPosition.y = y;
		target.localPosition = localPosition;
	}
	
	/// <summary>
	/// Negating scale x mirrors the sprite and every child transform, including the foot, slash and
	/// drag checks, so the front and back probes swap sides with the facing.
	/// </summary>
	public void Flip (){
		
		facingRight = !facingRight;
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale; 
	}
	
	/// <summary>
	/// Spawns run dust 0.64 ahead at the feet only above speed 6; dust facing left is mirrored
	/// through FlipGO.
	/// </summary>
	public void InstantiateRunDust() {
		if(Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) > 6){
			
			
			
			//Run Dust
			if(facingRight)
				
				Instantiate(DustRun, new Vector3(this.transform.position.x + 0.64f,this.transform.position.y - 0.39f,this.transform.position.z),this.transform.rotation);
			
			else{
				GameObject runDust = Instantiate(DustRun, new Vector3(this.transform.position.x - 0.64f,this.transform.position.y - 0.39f,this.transform.position.z),this.transform.rotation);
				
				runDust.GetComponent<FlipGO>().FlipGameObject();
			}
		}
	}
	
	/// <summary>
	/// Hideable objects need children named leftHidePoint and rightHidePoint, and climb-jump
	/// objects need creeperPos; Find returns null otherwise and the position read then throws.
	/// </summary>
	public void OnTriggerEnter2D (Collider2D other){
		
		if(other.gameObject.tag == "Hideable"){
			
			leftHidePoint = other.transform.Find("leftHidePoint").position;
			rightHidePoint = other.transform.Find("rightHidePoint").position;
			
			bushAnimator = other.gameObject.GetComponent<Animator>(); 
			hideZone = true;
		}
		
		if(other.gameObject.tag == "ClimbJump"){
			
			creeperJumpPos = other.transform.Find("creeperPos").position;
			climbJumpZone = true;
			
		}
		
		
	}
	
	/// <summary>
	/// Leaving a climb-jump zone restores animator speed to 1, since climb loops may have left it
	/// at 0 or -1.
	/// </summary>
	public void OnTriggerExit2D (Collider2D other){
		
		if(other.gameObject.tag == "Hideable"){
			
			anim.SetBool("Climb",false);
			hideZone = false;
		}
		
		if(other.gameObject.tag == "ClimbJump"){
			
			climbJumpZone = false;
			anim.speed = 1f;
		}
	}
	
	/// <summary>
	/// Only collisions with Ground-tagged objects change mainGround, which gates boxedAllowed.
	/// </summary>
	public void OnCollisionEnter2D(Collision2D coll) {
		if(coll.gameObject.tag == "Ground")mainGround=true;
	}
 
	
	public void OnCollisionExit2D(Collision2D coll) {
		if(coll.gameObject.tag == "Ground")mainGround=false;
	}

	/// <summary>
	/// Order -2 draws the sprite behind renderers at order 0 in the same sorting layer, such as the
	/// bush.
	/// </summary>
	public void ChangeSortingOrderOnHideEnter (){
		
		kimchiSprite.sortingOrder = -2;
	}
	
	public void ChangeSortingOrderOnHideExit (){
		
		kimchiSprite.sortingOrder = 0;
	}
	
	/// <summary>
	/// Facing right here means the character snapped to the left hide point, since that snap turns
	/// it right, so the bush gets HideLeft; facing left gets HideRight.
	/// </summary>
	public void bushAnimation (){
		
		if(facingRight && bushAnimator)
			bushAnimator.SetBool("HideLeft",true);
		
		else if(!facingRight && bushAnimator)
			bushAnimator.SetBool("HideRight",true);
	}
	
	
	/// <summary>
	/// Both shadow helpers do nothing when no shadow object is assigned.
	/// </summary>
	public void EnableShadow (){
		
		if(this.shadow) this.shadow.SetActive(true);
		
	}
	
	public void DisableShadow (){
		
		if(this.shadow) this.shadow.SetActive(false);
		
	}
}
