/*
 * Copies the Inspector's sorting layer and order onto this particle system's renderer once at
 * Start, so the particles draw in that layer.
 */
using UnityEngine;

[System.Serializable]
public class SetSortingLayer : MonoBehaviour{
	public string sortingLayerName;
	public int sortingOrder;
	
	// Use this for initialization
	public virtual void  Start (){
		
		GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = this.sortingLayerName;
		GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = this.sortingOrder;
		
	}

}
