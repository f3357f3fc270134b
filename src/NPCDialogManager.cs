/*
 * Toggles an NPC dialog. The first ShowDialog call hides the pop-up button, stops player input and
 * horizontal motion, shows the canvas group, types a randomly picked message and selects the next
 * button. The following call restores input, hides and clears the dialog and shows the button
 * again. menuOn carries the open or closed state between calls.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class NPCDialogManager : MonoBehaviour {
	
	public Typer typer;
	public string[] msg;
	public GameObject popUpButton;
	public GameObject nextButton;

	private GameObject player;
	private bool menuOn = false;
	private int randomIndex;
	private CanvasGroup canvasGroup;
	public GameObject eventSystem;

	public virtual void Awake() {
		this.canvasGroup = this.GetComponentInChildren<CanvasGroup>();
		this.player = GameObject.FindGameObjectWithTag("Player");
	}

	public virtual void ShowDialog() {

		// Integer Random.Range excludes its upper bound, giving 0 to msg.Length-1; a new index is
		// drawn on closing calls too.
		this.randomIndex = Random.Range(0, this.msg.Length);

		popUpButton.SetActive(false);

		if(!this.menuOn) {
			this.player.GetComponent<KimchiUserInput>().enabled = false;
			this.player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, this.player.GetComponent<Rigidbody2D>().velocity.y);
			this.player.GetComponent<KimchiControl>().Move(0, 0, false, false, false, false, false, false, false, 0);
			this.canvasGroup.alpha = 1;
			this.typer.StartCoroutine("TypeInTest", this.msg[this.randomIndex]);
			this.menuOn = true;

			this.eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(nextButton);

		} else {
			this.player.GetComponent<KimchiUserInput>().enabled = true;
			this.canvasGroup.alpha = 0;
			this.typer.textComp.text = string.Empty;
			this.menuOn = false;
			popUpButton.SetActive(true);
		}
	}

}
