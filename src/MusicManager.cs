using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class MusicManager : MonoBehaviour {

	public virtual void Main () {}
}
