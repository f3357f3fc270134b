using UnityEngine;
using System.Collections;

public class EnemyHealth : MonoBehaviour {
	
	public int startingHealth = 3;							// The amount of health the enemy starts the game with.
	public int currentHealth;								// The current health the enemy has.
	public Animator  anim;									// Reference to the animator.
	public bool isDead;										// Whether the enemy is dead.
	public AudioClip explosionFx;							// For when the enemy dies.
	public GameObject explosionPrefab;
	public SpriteRenderer enemySprite;
	public float repeatDamagePeriod = 2f;						// How frequently the enemy can be damaged.
	public int numTimes;
	public float flashDelay;
	public bool flashing;
	public float slowMotionSpeed = 0.1f;

	// Use this for initialization
	void Start () {
		// Setting up references.
		anim = GetComponent<Animator>();
		// Setting the current health when the enemy first spawns.
		currentHealth = startingHealth;

		// Get the enemy sprite
		enemySprite = GetComponent<SpriteRenderer>(); 

		// One flash cycle lasts 2 * flashDelay, so the flashes fill repeatDamagePeriod. For
		// example, 2 / 0.1 / 2 = 10 cycles.
		numTimes = (int) (repeatDamagePeriod/ flashDelay / 2);
	}
	
	public void TakeDamage() {
		// If the enemy is already dead don't do anything
		if (isDead)
			return;

		// Only the object named Final_Boss flashes, and a new flash never starts while one runs.
		if (gameObject.name == "Final_Boss" && !flashing)
			StartCoroutine (FlashSprite ());

		// Take damage
		currentHealth--;
		
		// If the enemy is dead start the death routine
		if (currentHealth <= 0) {
			
			StartCoroutine(Death ());
		}
	}

	public IEnumerator Death() {

		if (gameObject.name == "Final_Boss")  {


			Time.timeScale = slowMotionSpeed;
			// Scaled with timeScale so physics steps keep the same game-time length, e.g. 0.1 *
			// .02 = 0.002.
			Time.fixedDeltaTime = slowMotionSpeed * .02f;
			GameObject.Find ("BackgroundMusic").GetComponent<BackgroundMusic> ().factor = .7f;
			GetComponent<AudioSource>().pitch = .7f; 

			// Set before yielding so further TakeDamage calls return early.
			isDead = true;
			flashDelay = 0;
			gameObject.GetComponent<FinalBoss1> ().enabled = false;
			Object.Destroy (gameObject, 1.8f);
			// The wait is shorter than the 1.8 s destroy delay, so the transform still exists when
			// the explosion is spawned.
			yield return new WaitForSeconds (1.6f);
			GameObject explosion = Instantiate(explosionPrefab, transform.position, transform.rotation);
			explosion.GetComponent<AudioSource>().pitch = .3f; 
		}
		else {

			isDead = true;
			
			// Set the speed to zero so it stops were it is.
			anim.speed = 0f;
			
			// Destroy the enemy after a short delay
			Object.Destroy (gameObject, 0.6f);
			// The wait is shorter than the 0.6 s destroy delay, so the position is still readable
			// afterwards.
			yield return new WaitForSeconds (0.5f);
			
			// Instantiate the explosion where the enemy was.
			Instantiate(explosionPrefab, transform.position, transform.rotation);
			
			// Play the explosion sound effect.
			AudioSource.PlayClipAtPoint(explosionFx, transform.position);
		}
	}
	
	
	public IEnumerator FlashSprite() {

		// Layer 21 is used while flashing, and the object returns to layer 20 afterwards.
		gameObject.layer = 21;

		// Start flash sprite
		flashing = true;

		for (int i = 0; i < numTimes; i++) {
			enemySprite.enabled = false;
			yield return new WaitForSeconds(flashDelay);
			enemySprite.enabled = true;
			yield return new WaitForSeconds(flashDelay);
		}

		flashing = false;
		gameObject.layer = 20;

	}

	public void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject.tag == "Hole") {
			// Destroys the parent, so the enemy must have one.
			Object.Destroy(transform.parent.gameObject);
		}
	}

}
