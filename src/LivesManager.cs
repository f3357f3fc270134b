/*
 * Shows the shared lives value as "x " followed by the number in this object's Text, refreshed
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LivesManager: MonoBehaviour {

	private Text text;

	public virtual void Awake () {
		text = this.GetComponent<Text>();
	}

	public virtual void Update () {
		text.text = "x " + GameManager.gameManager.lives;
	}
}
