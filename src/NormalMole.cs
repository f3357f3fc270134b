/*
 * Controls a mole enemy that starts with its Animator off and switches it on for good once the
 * player comes within activationDist. Nothing here turns it off again. The remaining public
 * methods switch its one box collider and play its arise and hide clips through the object's
 * AudioSource.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[Serializable]
public class NormalMole : MonoBehaviour
{
	public static int undergroundState = Animator.StringToHash("Base Layer.Underground");
	public static int lairAriseState = Animator.StringToHash("Base Layer.LairArise");
	public static int hideEnterState = Animator.StringToHash("Base Layer.HideEnter");
	public static int hideExitState = Animator.StringToHash("Base Layer.HideExit");
	public BoxCollider2D coll;
	public AudioClip fxLairArise;
	public AudioClip fxHideEnter;
	public AudioClip fxHideExit;
	public AnimatorStateInfo currentBaseState;
	public float activationDist;
	private Animator anim;
	private GameObject player;

	// Start is called before the first frame update
	public virtual void Start ()
	{
		anim = GetComponent<Animator>();
		coll = GetComponent<BoxCollider2D> ();
		// The player is looked up once, so an object tagged later is not found.
		player = GameObject.FindWithTag ("Player");
	}

	public virtual void FixedUpdate ()
	{
		currentBaseState = anim.GetCurrentAnimatorStateInfo (0);
		if (!anim.enabled) {
			// Vector3.Distance includes z, so a depth offset between mole and player adds to the
			// measured distance.
			if (Vector3.Distance (transform.position, player.transform.position) < activationDist)
				anim.enabled = true;
		}
	}

	public virtual void EnableCollider ()
	{
		coll.enabled = true;
	}

	public virtual void DisableCollider ()
	{
		coll.enabled = false;
	}

	/// <summary>
	/// Each sound method reassigns the shared AudioSource clip and restarts it, cutting off any
	/// clip still playing.
	/// </summary>
	public virtual void PlayAriseLairSound ()
	{
		GetComponent<AudioSource> ().clip = fxLairArise;
		GetComponent<AudioSource> ().Play ();
	}

	public virtual void PlayHideEnterSound ()
	{
		GetComponent<AudioSource> ().clip = fxHideEnter;
		GetComponent<AudioSource> ().Play ();
	}

	public virtual void PlayHideExitSound ()
	{
		GetComponent<AudioSource> ().clip = fxHideExit;
		GetComponent<AudioSource> ().Play ();
	}
}
