/*
 * Projects a copy of this object's sprite onto the surface below it, also in the editor. Each
 * frame three downward rays of length shadowHeight, limited to layerMask, start at the centre,
 * 0.303 to the left and 0.385 to the right. A ledge under either edge therefore still catches the
 * shadow.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class ShadowRaycast : MonoBehaviour{

	public float shadowHeight;
	public GameObject shadow;
	public GameObject shadow_ground;
	
	public LayerMask layerMask;
	public RaycastHit2D raycasthit;
	public RaycastHit2D raycasthitleft;
	public RaycastHit2D raycasthitright;

	public GameObject player;
	private SpriteRenderer spriteRenderer;

	public ShadowRaycast (){
		shadowHeight = 5;
	}

	// Use this for initialization
	public virtual void  Start (){
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	// Update is called once per frame
	public virtual void  Update (){
		// Draws the same three rays in the Scene view.
		Debug.DrawRay (transform.position, Vector3.down * shadowHeight);
		Debug.DrawRay (transform.position+new Vector3(-0.303f, 0, 0), Vector3.down * shadowHeight);
		Debug.DrawRay (transform.position+new Vector3(0.385f, 0, 0), Vector3.down * shadowHeight);
		// shadow_ground is turned back on every frame and turned off again at the end only while
		// this object is below y 2.
		shadow_ground.SetActive (true);

		raycasthit = Physics2D.Raycast (transform.position, -Vector2.up, shadowHeight, layerMask);
		raycasthitleft = Physics2D.Raycast (transform.position+new Vector3(-0.303f, 0, 0), -Vector2.up, shadowHeight, layerMask);
		raycasthitright = Physics2D.Raycast (transform.position+new Vector3(0.385f, 0, 0), -Vector2.up, shadowHeight, layerMask);

		// Any hit shows the shadow 0.1 below the highest hit point. A ray that misses counts as
		// float.MinValue in the Max, not as its zero point.
		if(raycasthit.collider!=null || raycasthitleft.collider!=null || raycasthitright.collider!=null){
			shadow.SetActive (true);
			shadow.GetComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite;
			shadow.transform.localScale = this.gameObject.transform.localScale;
			shadow.transform.position = new Vector3 (transform.position.x, shadow.transform.position.y, shadow.transform.position.z);
			// E.g. centre hit at y 1.0, left miss, right hit at 1.5: the shadow goes to y 1.4 at
			// this object's x.
			shadow.transform.position = new Vector3 (shadow.transform.position.x, Mathf.Max(raycasthit.collider!=null ? raycasthit.point.y : float.MinValue, raycasthitleft.collider!=null ? raycasthitleft.point.y : float.MinValue, raycasthitright.collider!=null ? raycasthitright.point.y : float.MinValue)-0.1f, shadow.transform.position.z);
		}
		else
			shadow.SetActive (false);
		
		if(transform.position.y < 2)
			shadow_ground.SetActive (false);
	}

}
