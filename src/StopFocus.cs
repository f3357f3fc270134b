/*
 * When an object tagged Focus enters, stops its Rigidbody2D, disables its Chase script and
 * destroys this trigger so it acts only once.
 */
using UnityEngine;

[System.Serializable]
public class StopFocus : MonoBehaviour{


	public virtual void  OnTriggerEnter2D ( Collider2D  other  ){
		if (other.gameObject.tag == "Focus") {
			Debug.Log("parar foco");
			other.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
			other.gameObject.GetComponent<Chase>().enabled = false;
			Destroy(this.gameObject);
		}
	}

}
