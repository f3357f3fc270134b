/*
 * Fades a black shadow that tracks the player's x, offset by 0.1, out as the player rises.
 */
using UnityEngine;

[System.Serializable]
public class ShadowLevel3 : MonoBehaviour{

	public float initial_y;
	public float final_y;
	public float initial_alpha;

	private SpriteRenderer spriteRenderer;
	public GameObject player;
	public float alpha;
	private KimchiControl kimchiControl;

	// Use this for initialization
	public virtual void  Start (){
		spriteRenderer = GetComponent<SpriteRenderer>();
		kimchiControl = player.GetComponent<KimchiControl>();
	}

	// Update is called once per frame
	public virtual void  Update (){

		this.transform.position = new Vector3 (player.transform.position.x+0.1f, transform.position.y, transform.position.z);

		// Alpha falls in a straight line from initial_alpha at initial_y to zero at final_y and
		// stays zero above it; e.g. initial_y 0, final_y 4, initial_alpha 200 and player y 1 give
		// 150, and 150/255 ≈ 0.59 becomes the color alpha.
		if(player.transform.position.y < final_y)       
			alpha = (1 - (player.transform.position.y - initial_y)/(final_y - initial_y))*initial_alpha;
		else
			alpha = 0;

		spriteRenderer.color = new Color(0, 0, 0, alpha/255);
	}

}
