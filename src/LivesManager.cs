using UnityEngine;
using UnityEngine.UI;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class LivesManager: MonoBehaviour {

	private Text text;

	public virtual void Awake () {
		text = this.GetComponent<Text>();
	}

	public virtual void Update () {
		text.text = "x " + GameManager.gameManager.lives;
	}
	public virtual void Main () {}
}
