using UnityEngine;

[System.Serializable]
public class ForcePositiveScale : MonoBehaviour{
	// Use this for initialization
	public virtual void  Start (){
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		// Negative times negative keeps the world scale positive under a flipped parent. It is
		// never set back when the parent unflips.
		if(transform.parent.localScale.x < 0)
			transform.localScale = new Vector3(-0.01271368f, transform.localScale.y, transform.localScale.z);
	}
	
	
}
