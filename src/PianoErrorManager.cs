using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the piano errors, and at 8, the most KeyManager counts, opens the retry canvas.
/// </summary>
public class PianoErrorManager : MonoBehaviour {

	public Canvas retryCanvas;

	private Text text;

	void Awake () {
		text = GetComponent<Text>();
	}

	void Start () {
		PianoErrors.errors = 0;
		UpdateError();
	}

	public void UpdateError () {
		text.text = PianoErrors.errors.ToString();
		if (PianoErrors.errors >= 8)
			retryCanvas.enabled = true;
	}
}
