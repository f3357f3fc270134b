/*
 * Enables the assigned Button component while a Player-tagged collider is inside this trigger and
 * disables it on exit; only the component is toggled, not its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ShowButtonTrigger : MonoBehaviour{
	public AudioClip henriMusic;
	public Button button;

	// Use this for initialization
	public virtual void  Start (){
	}

	public virtual void  OnTriggerEnter2D ( Collider2D  other  ){
		if ( other.gameObject.tag == "Player" )
			button.enabled = true;
	}

	public virtual void  OnTriggerExit2D ( Collider2D  other  ){
		if ( other.gameObject.tag == "Player" )
			button.enabled = false;
	}

}
