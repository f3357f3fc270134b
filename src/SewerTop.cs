/*
 * Swaps the closed sewer lid for the open one, tapadera_abierta, when a CementBag hits it.
 */
using UnityEngine;

[System.Serializable]
public class SewerTop : MonoBehaviour{
	public GameObject openSewer;
	public AudioClip sewerFx;

	// Use this for initialization
	public virtual void  Start (){
		openSewer = GameObject.Find("tapadera_abierta");
	}

	public virtual void  OnCollisionEnter2D ( Collision2D  coll  ){
		if(coll.gameObject.tag == "CementBag"){
			// The clip plays from a separate temporary object, so it keeps sounding after this lid
			// is destroyed; Destroy takes effect at frame end, so the open sprite is still shown.
			AudioSource.PlayClipAtPoint(sewerFx, transform.position);
			Destroy(coll.gameObject);
			Destroy(this.gameObject);
			SpriteRenderer sr = openSewer.GetComponent<SpriteRenderer>();
			sr.enabled = true;

		}
	}


}
