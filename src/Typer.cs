using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Types a message into textComp one letter at a time. endLine is true while no line is being typed.
/// A new message replaces the one being typed.
/// </summary>
public class Typer : MonoBehaviour {

	public Text textComp;
	public bool endLine = true;
	public float letterPause = 0.05f;
	int line;

	public IEnumerator TypeInTest (string message) {
		int mine = ++line;
		endLine = false;
		textComp.text = string.Empty;
		foreach (char letter in message) {
			if (mine != line)
				yield break;
			textComp.text += letter;
			yield return new WaitForSeconds(letterPause);
		}
		endLine = true;
	}
}
