/*
 * Keeps a per-id flag in GameManager so the object stays removed after reloads: Start destroys it
 * if flagged or registers the id as false, Jump sets the flag, and ReloadLevel reloads so Start
 * checks it again.
 */
using UnityEngine;

[System.Serializable]
public class FishboneTest : MonoBehaviour{
	
	public int id;
	 
	// Use this for initialization
	public virtual void  Start (){
		if (GameManager.gameManager.fishboneState.ContainsKey(id)) {
			if (GameManager.gameManager.fishboneState[id]) {
				Destroy (this.gameObject);
			}
		}
		else{
			GameManager.gameManager.fishboneState.Add (id, false);
		}
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		if (Input.GetButtonDown("Jump"))
		{
			GameManager.gameManager.fishboneState[id] = true;

		}
	}
	
	public virtual void  ReloadLevel (){
		Application.LoadLevel ("FishboneTest");
	}

}
