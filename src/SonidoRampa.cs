/*
 * Plays fxRampa from this object's AudioSource while the player is in the trigger and stops it on
 * exit; each new entry restarts the clip.
 */
using UnityEngine;

[System.Serializable]
public class SonidoRampa : MonoBehaviour{

	public AudioClip fxRampa;

	public virtual void  OnTriggerEnter2D ( Collider2D  other  ){
		if ( other.gameObject.tag == "Player" ){
			GetComponent<AudioSource>().clip = fxRampa;
			GetComponent<AudioSource>().Play();
		}
	}

	public virtual void  OnTriggerExit2D ( Collider2D  other  ){
		if ( other.gameObject.tag == "Player" )
			GetComponent<AudioSource>().Stop();
	}

}
