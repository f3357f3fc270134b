/*
 * Runs the pause menu on a canvas. Escape or joystick button 7 toggles the canvas and calls Pause,
 * which flips Time.timeScale between 0 and 1. Pausing shows the cursor, records whether player
 * input was already disabled, disables it, makes button navigation explicit and selects the resume
 * button. Resuming reverses these steps and turns input back on only if it was on before the
 * pause. LoadStartMenu and Quit restore the time scale, lock both buttons and hand the scene load
 * to the shared GameManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[System.Serializable]
public class PauseManager : MonoBehaviour {
	public Button resumeButton, quitButton;
	public GameObject resumeGO;
	public AudioClip selectFX;

	private Canvas canvas;
	private KimchiUserInput userInput;
	private AudioSource music;
	private bool inputWasDisabled;

	public virtual void Start () {
		this.canvas = this.GetComponent<Canvas>();
		// Start requires an object tagged Player with KimchiUserInput and an object named
		// BackgroundMusic in the scene.
		this.userInput = GameObject.FindGameObjectWithTag("Player").GetComponent<KimchiUserInput>();
		this.music = GameObject.Find("BackgroundMusic").GetComponent<AudioSource>();
	}

	public virtual void Update () {
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton7)) {
			this.canvas.enabled = !this.canvas.enabled;
			this.Pause();
		}
	}

	public virtual void Pause () {
		// Any non-zero scale counts as running and becomes 0; resuming always sets exactly 1.
		Time.timeScale = Time.timeScale != 0 ? 0 : 1;

		if (Time.timeScale == 0) {

			Cursor.visible = true;

			// Disabling user input
			if(this.userInput.enabled == false) {
				this.inputWasDisabled = true;
			} else {
				this.inputWasDisabled = false;
			}

			// Setting the buttons to be selected
			this.userInput.enabled = false;
			Navigation resumeNavigation = this.resumeButton.navigation;
			resumeNavigation.mode = Navigation.Mode.Explicit;
			this.resumeButton.navigation = resumeNavigation;
			Navigation quitNavigation = this.quitButton.navigation;
			quitNavigation.mode = Navigation.Mode.Explicit;
			this.quitButton.navigation = quitNavigation;
			EventSystem.current.SetSelectedGameObject(this.resumeGO);

		} else {

			Cursor.visible   = false;
			
			// Setting the buttons to not be selected and setting the original selected game object as null
			Navigation resumeNavigation = this.resumeButton.navigation;
			resumeNavigation.mode = Navigation.Mode.None;
			this.resumeButton.navigation = resumeNavigation;
			Navigation quitNavigation = this.quitButton.navigation;
			quitNavigation.mode = Navigation.Mode.None;
			this.quitButton.navigation = quitNavigation;
			EventSystem.current.SetSelectedGameObject(null);
			// Input that was already disabled before the pause, for example by an open NPC dialog,
			// stays disabled after resuming.
			if(this.inputWasDisabled == false) {
				this.userInput.enabled = true;
			}
		}
	}

	public virtual void LoadStartMenu () {
		// The scale must be 1 here, because LoadLevel waits with WaitForSeconds, which does not
		// finish at scale 0.
		Time.timeScale = 1;
		this.resumeButton.interactable = false;
		this.quitButton.interactable = false;
		GameManager.gameManager.StartCoroutine(GameManager.gameManager.LoadLevel(2));
	}

	public virtual void Quit () {
		Time.timeScale = 1;
		this.resumeButton.interactable = false;
		this.quitButton.interactable = false;
		GameManager.gameManager.StartCoroutine(GameManager.gameManager.LoadLevel(3));
	}

	public virtual void PlayFx() {
		this.GetComponent<AudioSource>().PlayOneShot(this.selectFX);
	}

}
