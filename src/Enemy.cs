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

	/// <summary>The wait after a bark; each dog gives its own.</summary>
	public virtual IEnumerator Wait () {
		yield break;
	}
}
