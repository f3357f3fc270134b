/*
 * Passes a ShowDialog call on to the NPCDialogManager set in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class ShowDialogCollider : MonoBehaviour{

	public NPCDialogManager npcDialogManager;
	
	public virtual void  ShowDialog (){
		npcDialogManager.ShowDialog();
	}

}
