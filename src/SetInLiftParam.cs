/*
 * Sets the InLift bool on the player's KimchiControl animator while a Player-tagged collider is
 * inside this trigger and clears it on exit.
 */
using UnityEngine;

[System.Serializable]
public class SetInLiftParam : MonoBehaviour{
	
	public virtual void  OnTriggerEnter2D ( Collider2D  other  ){
		if ( other.gameObject.tag == "Player" )
			other.gameObject.GetComponent<KimchiControl>().anim.SetBool("InLift", true);
	}
	
	
	public virtual void  OnTriggerExit2D ( Collider2D  other  ){
		if ( other.gameObject.tag == "Player" )
			other.gameObject.GetComponent<KimchiControl>().anim.SetBool("InLift", false);
	}


}
