using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the dogs that run off their Animator's states. Each dog overrides the physics step and
/// answers contact, hits and turning in its own way.
/// </summary>
public abstract class Enemy : MonoBehaviour {

	public virtual void Start () {
	}

	public virtual void FixedUpdate () {
	}

	public abstract void Flip ();

	public abstract void OnCollisionEnter2D (Collision2D coll);

	public abstract void EnemyHealth ();

	/// <summary>
	/// After 2 seconds, one life is lost and the current level reloads.
	/// </summary>
	public virtual IEnumerator Wait () {
		yield return new WaitForSeconds(2);
		GameManager.gameManager.lives -= 1;
		Application.LoadLevel(Application.loadedLevelName);
	}
}
