/*
 * Tracks the cat's health, hit cooldown and deaths, and drives the red screen flash and sprite
 * blinking. Lives are kept on GameManager.gameManager. Every damage path decrements that count and
 * then restarts the level if lives remain, or runs one of the death routines if none do. Collision
 * and trigger callbacks sort incoming objects by tag. Most damage paths share lastHitTime and
 * repeatDamagePeriod as a cooldown, and isDead blocks further damage once a death has begun.
 * Update consumes the one-frame damaged flag that TakeDamage and TakeDamageDove set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class KimchiHealth : MonoBehaviour
{
	/// <summary>
	/// Seconds of invulnerability after a hit. Start also uses it to work out how many times the
	/// sprite blinks.
	/// </summary>
	public float repeatDamagePeriod = 2f;
	public AudioClip[] miauDamageClips;
	public AudioClip fxElectrocution;
	public float hurtForce;
	public Transform lastCheckpoint;
	public Image damageImage;
	public float flashSpeed = 5f;
	/// <summary>
	/// Red at 10% opacity, applied to damageImage on the frame of a hit. Update then fades it out.
	/// </summary>
	public Color  flashColor = new Color(1f, 0, 0, 0.1f);
	/// <summary>
	/// One-frame signal from the damage methods. Update reads it and then clears it.
	/// </summary>
	public bool damaged;
	public Canvas hudCanvas;
	public Canvas gameOverCanvas;
	public int numTimes;
	public float flashDelay;
	/// <summary>
	/// Set when Death, SeenDeath or ClimbingDeath begins. Damage paths check it so a dying cat is
	/// not hurt or killed again.
	/// </summary>
	public bool isDead = false;
	public GameObject gosht;
	public AudioClip deathClip;
	public GameObject poopSplashKimchi;
	/// <summary>
	/// Latches after the first laser sighting in OnTriggerStay2D, so Seen is not restarted on every
	/// physics step while the cat stays inside the beam.
	/// </summary>
	public bool seen;
	public GameObject exclamation;
	public AudioClip exclamFx;
	public GameObject plantPotCrashGround;
	public GameObject plantPotCrashHang;
	public AudioClip potCrash;

	private SpriteRenderer	catSprite;
	/// <summary>
	/// Time.time of the last accepted hit. A new hit counts only after Time.time passes this value
	/// plus repeatDamagePeriod. For example, with a hit at 10 s and the default period of 2 s,
	/// damage is accepted again only after 12 s.
	/// </summary>
	private float lastHitTime;
	private KimchiControl kimchiControl;

	private Animator anim;

	public virtual void Start ()
	{
		kimchiControl = GetComponent<KimchiControl>();
		anim = GetComponent<Animator>();

		// Puts the cat at the saved checkpoint for the loaded scene index. Index 4 reads the L1
		// fields, and so on up to index 8 with the L5 fields. Any other index keeps the position
		// from the scene. z is preserved.
		switch (Application.loadedLevel) {
		case 4:
			transform.position = new Vector3(GameManager.gameManager.currentCheckpointPosXL1, GameManager.gameManager.currentCheckpointPosYL1, transform.position.z);
			break;
		case 5:
			transform.position = new Vector3(GameManager.gameManager.currentCheckpointPosXL2, GameManager.gameManager.currentCheckpointPosYL2, transform.position.z);
			break;
		case 6:
			transform.position = new Vector3(GameManager.gameManager.currentCheckpointPosXL3, GameManager.gameManager.currentCheckpointPosYL3, transform.position.z);
			break;
		case 7:
			transform.position = new Vector3(GameManager.gameManager.currentCheckpointPosXL4, GameManager.gameManager.currentCheckpointPosYL4, transform.position.z);
			break;
		case 8:
			transform.position = new Vector3(GameManager.gameManager.currentCheckpointPosXL5, GameManager.gameManager.currentCheckpointPosYL5, transform.position.z);
			break;
		}

		hudCanvas.GetComponent<Animator>().SetTrigger("FadeIn");
		catSprite = gameObject.GetComponent<SpriteRenderer>();
		// Each blink lasts two flashDelay waits, so this makes the blinking span the
		// invulnerability window. For example, 2 / 0.1 / 2 gives 10 blinks of 0.2 s each, which is
		// 2 s in total.
		numTimes = (int)(repeatDamagePeriod / flashDelay / 2);
	}

	public virtual void Update ()
	{
		// On a hit frame, the overlay jumps to flashColor and blinking starts. On other frames, it
		// eases toward clear at a rate scaled by flashSpeed.
		if (damaged) {
			damageImage.color = flashColor;
			StartCoroutine(FlashSprite());
		}
		else damageImage.color = Color.Lerp(damageImage.color, Color.clear, flashSpeed * Time.deltaTime);
		// Cleared every frame, so each hit starts only one flash coroutine.
		damaged = false;
	}

	public virtual void OnCollisionEnter2D (Collision2D coll)
	{
		// A hole costs a life without any cooldown and disables player input. The current music
		// volume is saved on GameManager before the level restarts.
		if (coll.gameObject.tag == "Hole"){
			GameManager.gameManager.lives = GameManager.gameManager.lives - 1;
			GetComponent<KimchiUserInput>().enabled = false;
			if (GameManager.gameManager.lives >= 1){
				GameManager.gameManager.volumeBeforeDeath = GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().volume;
				StartCoroutine(GameManager.gameManager.RestartLevel());
			}
			else if (!isDead) StartCoroutine(Death());
		}
		
		// Poop is ignored while the cat is in either boxed state. Otherwise the splash is spawned
		// 0.4 below the dropping and the dropping is destroyed even during the cooldown. Only the
		// life loss waits for the cooldown.
		if (coll.gameObject.tag == "Poop" && kimchiControl.currentBaseState.nameHash != KimchiControl.boxedState && kimchiControl.currentBaseState.nameHash != KimchiControl.boxedInvState) {
			Instantiate(poopSplashKimchi, new Vector3(coll.gameObject.transform.position.x, coll.gameObject.transform.position.y - 0.4f, coll.gameObject.transform.position.z), transform.rotation);
			Destroy(coll.gameObject);
			if (Time.time > lastHitTime + repeatDamagePeriod)
				if (GameManager.gameManager.lives >= 1)
					if (!isDead){
						lastHitTime = Time.time;
						TakeDamageDove();
					}
		}
		// The pot crash sound, crash prefab and removal of the pot happen whether or not the hit
		// is still inside the cooldown window.
		if (coll.gameObject.tag == "Pot" && kimchiControl.currentBaseState.nameHash != KimchiControl.boxedState && kimchiControl.currentBaseState.nameHash != KimchiControl.boxedInvState) {
			if (Time.time > lastHitTime + repeatDamagePeriod)
				if (GameManager.gameManager.lives >= 1)
					if (!isDead){
						lastHitTime = Time.time;
						TakeDamageDove();
					}
			AudioSource.PlayClipAtPoint(potCrash, transform.position);
			Instantiate(plantPotCrashHang, transform.position, transform.rotation);
			Destroy(coll.gameObject);
		}
	}
	
	/// <summary>
	/// Runs when the cat is spotted. The life is taken at once and the exclamation mark appears 1.5
	/// units above the cat. After a 2-second pause, input is disabled and either the level restarts
	/// or SeenDeath ends the game.
	/// </summary>
	public virtual IEnumerator Seen ()
	{	
		GameManager.gameManager.lives = GameManager.gameManager.lives - 1;
		Instantiate(exclamation, transform.position + new Vector3(0, 1.5f, 0), transform.rotation);
		AudioSource.PlayClipAtPoint(exclamFx, transform.position);
		yield return new WaitForSeconds(2);
		GetComponent<KimchiUserInput>().enabled = false;
		if (GameManager.gameManager.lives >= 1){
			GameManager.gameManager.volumeBeforeDeath = GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().volume;
			StartCoroutine(GameManager.gameManager.RestartLevel());
		}
		else SeenDeath();
	}

	public virtual void OnCollisionStay2D (Collision2D coll)
	{
		// Contact damage from these tags repeats for as long as the contact lasts, but the
		// cooldown and the isDead check limit it to one life per repeatDamagePeriod.
		if (coll.gameObject.tag == "Rat" || coll.gameObject.tag == "Spikes" || coll.gameObject.tag == "Dove" || coll.gameObject.tag == "Electricity" || coll.gameObject.tag == "LaserBeam" || coll.gameObject.tag == "Frog" || coll.gameObject.tag == "FinalBoss1" || coll.gameObject.tag == "Mole" || coll.gameObject.tag == "NormalMole")
			
			if (Time.time > lastHitTime + repeatDamagePeriod)
				if (GameManager.gameManager.lives >= 1) 
					if (!isDead) {
						lastHitTime = Time.time;
						TakeDamage(coll.transform);
					}
	}

	public virtual void OnTriggerStay2D (Collider2D other)
	{
		// Flying doves and water streams do no damage while the cat is boxed or in free fall.
		if (other.gameObject.tag == "DoveFly" || other.gameObject.tag == "WaterStream")
			if (kimchiControl.currentBaseState.nameHash != KimchiControl.boxedState && kimchiControl.currentBaseState.nameHash != KimchiControl.boxedInvState && kimchiControl.currentBaseState.nameHash != KimchiControl.freeFallState)
				if (Time.time > lastHitTime + repeatDamagePeriod)
					if (GameManager.gameManager.lives >= 1)
						if (!isDead){
							lastHitTime = Time.time;
							TakeDamageDove();
						}
		
		// The laser is escaped by either boxed state or either L5 boxed state. Once spotted, the
		// beam's collider and its parent's animator are switched off, horizontal velocity is
		// zeroed, and Move is called with all-zero input so the cat stops where it stands.
		if (other.gameObject.tag == "Laser" && kimchiControl.currentBaseState.nameHash != KimchiControl.boxedState && kimchiControl.currentBaseState.nameHash != KimchiControl.boxedInvState && kimchiControl.currentBaseState.nameHash != KimchiControl.boxedL5State && kimchiControl.currentBaseState.nameHash != KimchiControl.boxedL5InvState && !seen) {	
			other.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
			other.gameObject.GetComponentInParent<Animator>().enabled = false;
			GetComponent<KimchiUserInput>().enabled = false;
			var velocity = GetComponent<Rigidbody2D>().velocity;
			velocity.x = 0;
			GetComponent<Rigidbody2D>().velocity = velocity;

			GetComponent<KimchiControl>().Move(0, 0, false, false, false, false, false, false, false, 0);
			StartCoroutine(Seen());
			seen = true;
		}
	}

	public virtual void OnTriggerEnter2D (Collider2D other)
	{
		// Same spotting response as in OnTriggerStay2D, but on first entry and without checking or
		// setting seen.
		if (other.gameObject.tag == "Laser" && kimchiControl.currentBaseState.nameHash != KimchiControl.boxedState && kimchiControl.currentBaseState.nameHash != KimchiControl.boxedInvState && kimchiControl.currentBaseState.nameHash != KimchiControl.boxedL5State && kimchiControl.currentBaseState.nameHash != KimchiControl.boxedL5InvState){	
			other.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
			other.gameObject.GetComponentInParent<Animator>().enabled = false;
			GetComponent<KimchiUserInput>().enabled = false;
			var velocity = GetComponent<Rigidbody2D>().velocity;
			velocity.x = 0;
			GetComponent<Rigidbody2D>().velocity = velocity;

			GetComponent<KimchiControl>().Move(0, 0, false, false, false, false, false, false, false, 0);
			StartCoroutine(Seen());
		}
		else if (other.gameObject.tag == "Focus") {
			GetComponent<KimchiUserInput>().enabled = false;
			var velocity = GetComponent<Rigidbody2D>().velocity;
			velocity.x = 0;
			GetComponent<Rigidbody2D>().velocity = velocity;

			GetComponent<KimchiControl>().Move(0, 0, false, false, false, false, false, false, false, 0);
			StartCoroutine(Seen());
		}
	}

	/// <summary>
	/// Damage with no knockback. It plays a random meow, starts the flash and takes a life. If that
	/// was the last life, it skips the flash, sets IsDead, and picks ClimbingDeath when the cat is
	/// in any climbing state, or Death otherwise.
	/// </summary>
	public virtual void TakeDamageDove ()
	{
		// The int overload of Random.Range excludes its upper bound, so the index stays within the
		// clip array.
		var rand = Random.Range(0, miauDamageClips.Length);
		AudioSource.PlayClipAtPoint(miauDamageClips[rand], transform.position);

		damaged = true;
		GameManager.gameManager.lives = GameManager.gameManager.lives - 1;
		
		if (GameManager.gameManager.lives < 1){
			damaged = false;
			anim.SetBool("IsDead", true);
			if (kimchiControl.currentBaseState.nameHash == KimchiControl.climbState || kimchiControl.currentBaseState.nameHash == KimchiControl.climbJumpState || kimchiControl.currentBaseState.nameHash == KimchiControl.climbHangState || kimchiControl.currentBaseState.nameHash == KimchiControl.climbHorizontalPreState || kimchiControl.currentBaseState.nameHash == KimchiControl.climbVerticalPreState || kimchiControl.currentBaseState.nameHash == KimchiControl.climbHorizontalLoopState || kimchiControl.currentBaseState.nameHash == KimchiControl.climbVerticalLoopState ) StartCoroutine(ClimbingDeath());
			else StartCoroutine(Death());
		}
	}

	public virtual void TakeDamage (Transform enemy)
	{
		damaged = true;
		GameManager.gameManager.lives = GameManager.gameManager.lives - 1;
		
		if (GameManager.gameManager.lives >= 1)
		{
			damaged = true;
			// Knockback points from the enemy to the cat, plus 2 units up. For example, with the
			// cat at (0,0) and the enemy at (1,0), the force is (-1,2,0) times hurtForce, which
			// pushes the cat up and to the left.
			var hurtVector = transform.position - enemy.position + Vector3.up * 2;
			GetComponent<Rigidbody2D>().AddForce(hurtVector * hurtForce);
			
			//Hit by electricity
			if (enemy.gameObject.tag == "Electricity" || enemy.gameObject.tag == "LaserBeam"){
				AudioSource.PlayClipAtPoint(fxElectrocution, transform.position);
				anim.SetBool("Electrify", true);
			}
			else {
				anim.SetBool("Damage", true);
				var rand = Random.Range(0, miauDamageClips.Length);
				AudioSource.PlayClipAtPoint(miauDamageClips[rand], transform.position);
			}
				
		}
		
		else {
			// On a fatal hit, a LaserBeam is deactivated before Death starts.
			if (enemy.gameObject.tag == "LaserBeam") enemy.gameObject.SetActive(false);
			StartCoroutine(Death());
		}
	}

	/// <summary>
	/// Does not take a life itself. It ends the game when none remain, and otherwise reloads the
	/// current scene asynchronously after saving the music volume.
	/// </summary>
	public virtual void Respawn ()
	{	
		if (GameManager.gameManager.lives < 1) { 
			Debug.Log("call FreeFallDeath");
			FreeFallDeath();
		}
		else {
			GameManager.gameManager.volumeBeforeDeath = GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().volume;
			Application.LoadLevelAsync(Application.loadedLevel);
		}
	}

	/// <summary>
	/// Takes a life for a fall. When lives remain, it restores normal time scale, restores a
	/// physics step of 0.02 s (50 steps per second), resets terminalVelocity to -6, and then
	/// restarts the level.
	/// </summary>
	public virtual void FreeFall ()
	{		
		GameManager.gameManager.lives = GameManager.gameManager.lives - 1;
		
		if (GameManager.gameManager.lives < 1) FreeFallDeath();
		else {
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.020f;
			GetComponent<KimchiControl>().terminalVelocity = -6;
			GameManager.gameManager.volumeBeforeDeath = GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().volume;
			StartCoroutine(GameManager.gameManager.RestartLevel());
		}
	}

	/// <summary>
	/// Toggles the sprite off and on numTimes times, waiting flashDelay at each switch. If numTimes
	/// is 0 or less, the loop does not run.
	/// </summary>
	public virtual IEnumerator FlashSprite ()
	{
		int i= 0;
		while (i < numTimes){
			catSprite.enabled = false;
			yield return new WaitForSeconds(flashDelay);
			catSprite.enabled = true;
			yield return new WaitForSeconds(flashDelay);
			i++;
		}
	}

	public virtual void InstantiateGosht ()
	{
		// Spawns the ghost and plays the death sound only when no lives remain.
		if (GameManager.gameManager.lives < 1){
			Instantiate(gosht, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation);
			AudioSource.PlayClipAtPoint(deathClip, transform.position);
		}
	}
	
	public virtual void SetKinematicControl ()
	{
		GetComponent<Rigidbody2D>().isKinematic = true;
	}
	
	/// <summary>
	/// Marks the cat dead, plays the death animation, freezes input and movement, and stops the
	/// music. The game-over screen fades in after 3 seconds and the cursor is shown.
	/// </summary>
	public virtual IEnumerator Death ()
	{
		isDead=true;
		anim.SetBool("IsDead", isDead);
		anim.SetTrigger("Die");
		GetComponent<KimchiUserInput>().enabled = false;
		GetComponent<KimchiControl>().Move(0, 0, false, false, false, false, false, false, false, 0);
		gameObject.layer = 19; //19 is InvalidLayer in inspector/tag manager.
		GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().Stop();	
		yield return new WaitForSeconds(3);
		gameOverCanvas.GetComponent<Canvas>().enabled = true;
		gameOverCanvas.GetComponent<Animator>().SetTrigger("FadeIn");
		Cursor.visible= true;
	}
	
	/// <summary>
	/// Ends the game immediately, with no animation and no delay. Seen reaches it once the 2-second
	/// pause is over.
	/// </summary>
	public virtual void SeenDeath ()
	{
		isDead=true;
		GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().Stop();	
		gameOverCanvas.GetComponent<Canvas>().enabled = true;
		gameOverCanvas.GetComponent<Animator>().SetTrigger("FadeIn");
		Cursor.visible= true;
	}
	
	/// <summary>
	/// Restores normal time settings, moves the cat to layer 19, and swaps the HUD for the
	/// game-over screen without any delay.
	/// </summary>
	public virtual void FreeFallDeath ()
	{
		GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().Stop();	
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.020f;
		gameObject.layer = 19; //19 is InvalidLayer in inspector/tag manager.
		hudCanvas.GetComponent<Animator>().SetTrigger("FadeOut");
		gameOverCanvas.GetComponent<Canvas>().enabled = true;
		gameOverCanvas.GetComponent<Animator>().SetTrigger("FadeIn");
		Cursor.visible= true;
	}
	
	/// <summary>
	/// Drops the cat off the wall. It clears climbHang and sets ClimbExit, raises gravityScale to
	/// 4, sets a new box collider size and offset, and sets animator speed to 1 before the Die
	/// trigger. The game-over screen follows 2 seconds later.
	/// </summary>
	public virtual IEnumerator ClimbingDeath ()
	{
		isDead=true;
		gameObject.layer = 19; //19 is InvalidLayer in inspector/tag manager.
		anim.SetBool("ClimbExit", true);
		kimchiControl.climbHang=false;
		GetComponent<Rigidbody2D>().gravityScale = 4;
		kimchiControl.KimchiBoxCollider.size = new Vector2(0.73f, 1.06f);
		kimchiControl.KimchiBoxCollider.offset = new Vector2(0.0455f, -0.01f);
		anim.speed = 1;
		anim.SetTrigger("Die");
		yield return new WaitForSeconds(2);
		GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().Stop();	
		gameOverCanvas.GetComponent<Canvas>().enabled = true;
		gameOverCanvas.GetComponent<Animator>().SetTrigger("FadeIn");
		Cursor.visible= true;
	}
}
