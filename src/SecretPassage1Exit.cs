/*
 * Shows or hides a secret passage as the player crosses this trigger: the child sprites, the zoom
 * script on ZoomInSecretPassage, the Cage sprite and the cat name canvas. Each Player enter and
 * each Player exit flips one shared flag, which starts false, and EnableSprites applies that flag
 * to every piece at once.
 */
using UnityEngine;

[System.Serializable]
public class SecretPassage1Exit : MonoBehaviour{

	public Canvas catNameCanvas;
	private bool showSprites;
	private Component[] passageSprites;
	private ZoomIn zoomScript;
	private GameObject cage;
	private GameObject meow_sounds;

	// Use this for initialization
	public virtual void  Start (){
		// The child SpriteRenderers are collected once, so sprites added under this object later
		// are not toggled.
		passageSprites = GetComponentsInChildren(typeof(SpriteRenderer));
		cage = GameObject.Find("Cage");
		zoomScript = GameObject.Find ("ZoomInSecretPassage").GetComponent<ZoomIn>();
		meow_sounds = GameObject.Find ("meow_sounds");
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
		if ( other.gameObject.tag == "Player" ) {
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

			// When no object named Cage exists, Find returned null and the cage sprite and canvas
			// are left as they are.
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
