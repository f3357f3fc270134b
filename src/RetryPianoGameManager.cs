/*
 * Retry prompt with yes and no buttons. Yes restarts the current scene and No loads scene 7, both
 * through coroutines started on the persistent GameManager. Each choice first disables both
 * buttons, so they cannot be pressed again while the load is pending.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[System.Serializable]
public class RetryPianoGameManager : MonoBehaviour {

	public Button yesButton, noButton;
	public GameObject yesGO, noGO;
	public AudioClip selectFX;

	private AudioSource music;
	private Canvas canvas;
	private KimchiUserInput userInput;
	private AsyncOperation async;

	public virtual void Start () {
		this.canvas = this.GetComponent<Canvas>();
	}

	public virtual void SetSelectedYesButton() {
		EventSystem.current.SetSelectedGameObject(this.yesGO);
	}

	public virtual void Yes () {
		noButton.interactable = false;
		yesButton.interactable = false;
		GameManager.gameManager.StartCoroutine(GameManager.gameManager.RestartLevel());
	}

	public virtual void No () {
		noButton.interactable = false;
		yesButton.interactable = false;
		GameManager.gameManager.StartCoroutine(GameManager.gameManager.LoadLevel(7));
	}

	public virtual void PlayFx() {
		this.GetComponent<AudioSource>().PlayOneShot(this.selectFX);
	}

}
