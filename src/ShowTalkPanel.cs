/*
 * Shows the canvas on Player entry only once GameManager.meetTonks is true; any Player exit hides
 * it.
 */
using UnityEngine;

[System.Serializable]
public class ShowTalkPanel : MonoBehaviour{
	public Canvas canvas;

	// Use this for initialization
	public virtual void  Start (){
	}

	public virtual void  OnTriggerEnter2D ( Collider2D  other  ){
		// The flag is read only on entry, so a player already inside sees nothing until entering
		// again.
		if (other.gameObject.tag == "Player" && GameManager.gameManager.meetTonks)
			canvas.enabled = true;
	}

	public virtual void  OnTriggerExit2D ( Collider2D  other  ){
		if ( other.gameObject.tag == "Player" )
			canvas.enabled = false;
	}

}
