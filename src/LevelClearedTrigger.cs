/*
 * Responds to 2D trigger entries only by testing the entering object for the Player tag.
 */
using UnityEngine;

[System.Serializable]
public class LevelClearedTrigger : MonoBehaviour{

	public LevelClearedTrigger (){
	}
	public virtual void  OnTriggerEnter2D ( Collider2D  other  ){
		if ( other.gameObject.tag == "Player") {
		}
	}



}
