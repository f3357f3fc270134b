using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Types a message into textComp one letter at a time. endLine is true while no line is being typed.
/// </summary>
public class Typer : MonoBehaviour {

	public Text textComp;
	public bool endLine = true;
	public float letterPause = 0.05f;

	public IEnumerator TypeInTest (string message) {
		endLine = false;
		textComp.text = string.Empty;
		foreach (char letter in message) {
			textComp.text += letter;
			yield return new WaitForSeconds(letterPause);
		}
		endLine = true;
	}
}
