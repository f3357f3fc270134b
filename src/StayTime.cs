/*
 * Destroys this object and plays tikaClip once a Player-tagged rigidbody has stayed in its trigger
 * for 5 seconds in total; leaving resets the count to zero.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StayTime : MonoBehaviour{
	float elapsedTime;
	public AudioClip tikaClip;


	// Use this for initialization
	public virtual void  Start (){
	}

	// Update is called once per frame
	public virtual void  Update (){
	}

	public virtual void  OnTriggerStay2D ( Collider2D  other  ){

		// Uses the tag of the attached Rigidbody2D, so a player collider on a child object still
		// counts.
		if(other.attachedRigidbody.tag == "Player")
			elapsedTime += Time.deltaTime;

		if(elapsedTime >= 5){
			// The clip plays from a temporary object, so it outlives this destroyed object.
			AudioSource.PlayClipAtPoint(tikaClip, transform.position);
			Destroy(this.gameObject);
		}
	}

	public virtual void  OnTriggerExit2D ( Collider2D  other  ){
		if(other.attachedRigidbody.tag == "Player")
			elapsedTime = 0;
	}


	public virtual IEnumerator PlayClip (){
		GetComponent<AudioSource>().clip = tikaClip;
		GetComponent<AudioSource>().Play ();
		
		yield return new WaitForSeconds(2);
		Destroy(this.gameObject);
	}

}
