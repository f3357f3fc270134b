/*
 * Enables the assigned Canvas while a Player-tagged collider is inside this trigger and disables
 * it when one exits.
 */
using UnityEngine;

[System.Serializable]
public class ShowPanel : MonoBehaviour{
	public Canvas canvas;

	// Use this for initialization
	public virtual void  Start (){
	}

	public virtual void  OnTriggerEnter2D ( Collider2D  other  ){
		if ( other.gameObject.tag == "Player" )
			canvas.enabled = true;
	}

	public virtual void  OnTriggerExit2D ( Collider2D  other  ){
		if ( other.gameObject.tag == "Player" )
			canvas.enabled = false;
	}

}
