/*
 * Holds the colliders, sounds, dust child and hit flashing of a mole boss. FixedUpdate only reads
 * the Animator and turns off both colliders while the HideExitDust state plays. The other public
 * methods toggle the colliders, play clips, run the dust child's fade triggers and flash the
 * sprite. Start needs at least two BoxCollider2D components on the object and a first child with
 * an Animator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[Serializable]
public class FinalBossMoleAI : MonoBehaviour
{

	public AudioClip fxLairArise;
	public AudioClip fxHideEnter;
	public AudioClip fxHideExit;
	public static int undergroundState = Animator.StringToHash("Base Layer.Underground");
	public static int lairAriseState = Animator.StringToHash("Base Layer.LairArise");
	public static int hideEnterState = Animator.StringToHash("Base Layer.HideEnter");
	public static int hideExitState = Animator.StringToHash("Base Layer.HideExit");
	public static int hideExitDust = Animator.StringToHash("Base Layer.HideExitDust");

	public BoxCollider2D[] colls;
	public BoxCollider2D coll1, coll2;
	public int numTimes;
	public float flashDelay;
	public SpriteRenderer enemySprite;
	public AnimatorStateInfo currentBaseState;
	private Animator anim;
	public GameObject dust;
	public AudioClip dustAudio;

	// Start is called before the first frame update
	public virtual void Start ()
	{
		anim = GetComponent<Animator>();
		colls = GetComponents<BoxCollider2D> ();
		// Taken in the order GetComponents returns them; with fewer than two colliders this
		// throws.
		coll1 = colls [0];
		coll2 = colls [1];
		enemySprite = GetComponent<SpriteRenderer> ();

		// The dust object is whichever child is first in the hierarchy.
		dust = gameObject.transform.GetChild (0).gameObject;


	}

	public virtual void FixedUpdate ()
	{
		currentBaseState = anim.GetCurrentAnimatorStateInfo (0);
		// Forced off on every step of this state, overriding an EnableCollider call made during
		// it.
		if (currentBaseState.nameHash == hideExitDust) {
			coll1.enabled = false;
			coll2.enabled = false;
		}
	}

	public virtual void EnableCollider ()
	{
		coll1.enabled = true;
		coll2.enabled = true;
	}

	public virtual void DisableCollider ()
	{
		coll1.enabled = false;
		coll2.enabled = false;
	}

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

	/// <summary>
	/// Toggles the sprite numTimes times with flashDelay between changes, lasting numTimes * 2 *
	/// flashDelay seconds, for example 3 * 2 * 0.1 = 0.6, while the object sits on layer 21 before
	/// ending on layer 12.
	/// </summary>
	public virtual IEnumerator FlashSprite ()
	{
		gameObject.layer = 21;
		int i = 0;
		while (i < numTimes) {
			enemySprite.enabled = false;
			yield return new WaitForSeconds (flashDelay);
			enemySprite.enabled = true;
			yield return new WaitForSeconds (flashDelay);
			i++;
		}
		gameObject.layer = 12;
	}

	public virtual void FadeInDust ()
	{
		dust.GetComponent<Animator> ().SetTrigger ("FadeIn");
		// Plays through a temporary source at the mole's position, leaving the object's own
		// AudioSource free.
		AudioSource.PlayClipAtPoint (dustAudio, transform.position);
	}

	public virtual void FadeOutDust ()
	{
		dust.GetComponent<Animator> ().SetTrigger ("FadeOut");
	}
}
