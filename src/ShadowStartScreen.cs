using UnityEngine;

[System.Serializable]
public class ShadowStartScreen : MonoBehaviour{

	public GameObject player;
	private SpriteRenderer spriteRenderer;
	private float alpha;
	private KimchiControl kimchiControl;
	
	// Use this for initialization
	public virtual void  Start (){
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	public virtual void  LateUpdate (){
		spriteRenderer.sprite = player.GetComponent<SpriteRenderer>().sprite;
	}

}
