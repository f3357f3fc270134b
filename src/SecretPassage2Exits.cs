/*
 * Shows or hides a secret passage as the player crosses this trigger: the child sprites, the zoom
 * script on ZoomInOutSecretPassage, the Cage sprite and the cat name canvas. Each Player enter and
 * each Player exit flips one shared flag, which starts false, and EnableSprites applies it to all
 * of them together.
 */
using UnityEngine;

[System.Serializable]
public class SecretPassage2Exits : MonoBehaviour{

	public Canvas catNameCanvas;
	public GameObject cage;			
	private bool showSprites;
	private Component[] passageSprites;
	private ZoomInOut zoomScript;
	
	// Use this for initialization
	public virtual void  Start (){
		passageSprites = GetComponentsInChildren(typeof(SpriteRenderer));
		// Start replaces any cage set in the Inspector with the object named Cage, or with null if
		// there is none.
		cage = GameObject.Find("Cage");
		zoomScript = GameObject.Find ("ZoomInOutSecretPassage").GetComponent<ZoomInOut>();
	}
	
	// Update is called once per frame
	public virtual void  Update (){

	}
	
	
	public virtual void  OnTriggerEnter2D ( Collider2D  other  ){
		if ( other.gameObject.tag == "Player" ) {
			showSprites = !showSprites;
			EnableSprites();
		}
	}
	
	
	public virtual void  OnTriggerExit2D ( Collider2D  other  ){
		if ( other.gameObject.tag == "Player") {
			showSprites = !showSprites;
			EnableSprites();
		}
	}
	
	public virtual void  EnableSprites (){
		if ( showSprites ) {
			foreach (SpriteRenderer spriteRenderer in passageSprites) {
				spriteRenderer.enabled = true;
				zoomScript.enabled = true;
			}

			if (cage) {
				SpriteRenderer sr = cage.GetComponent<SpriteRenderer>();
				sr.enabled = true;
				catNameCanvas.enabled = true;
			}
		}else {
			foreach (SpriteRenderer spriteRenderer in passageSprites) {
				spriteRenderer.enabled = false;
				zoomScript.enabled = false;
			}

			if (cage) {
				SpriteRenderer sr = cage.GetComponent<SpriteRenderer>();
				sr.enabled = false;
				catNameCanvas.enabled = false;
			}
		}
	}


}
