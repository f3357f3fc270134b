/*
 * Draws a ground shadow that copies the player's current sprite each frame, also while the game is
 * not running in the editor.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class ShadowHeight : MonoBehaviour{

	public float initial_y;
	public float final_y;
	public float initial_alpha;
	
	public GameObject player;
	private SpriteRenderer spriteRenderer;
	private float alpha;
	private KimchiControl kimchiControl;
	
	// Use this for initialization
	public virtual void  Start (){
		spriteRenderer = GetComponent<SpriteRenderer>();
		kimchiControl = player.GetComponent<KimchiControl>();
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
		spriteRenderer.sprite = player.GetComponent<SpriteRenderer>().sprite;

		// While grounded, the shadow takes the player's x, sits 0.63 below the player's y and
		// copies its scale so it flips with the player; in the air it is hidden and keeps its last
		// position.
		if(kimchiControl.grounded){
			spriteRenderer.enabled = true;
			this.transform.position = new Vector3 (player.transform.position.x, transform.position.y, transform.position.z);
			transform.position = new Vector3 (transform.position.x, player.transform.position.y - 0.63f, transform.position.z);
			transform.localScale = player.transform.localScale;
		}else{ 
			spriteRenderer.enabled = false;
		}
	}


}
