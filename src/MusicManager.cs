using UnityEngine;

[System.Serializable]
public class MusicManager : MonoBehaviour {

	public virtual void Main () {}
}
