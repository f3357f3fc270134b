/*
 * Shows NPC lines in order while the player stands in this object's trigger. Awake replaces msg
 * with the lines of the text file for the shared language setting and keeps the inspector array
 * when that file is unset. Entering or leaving the trigger shows or hides the bubbles object.
 * While the bubbles are shown and the typer has finished its line, pressing Jump opens or closes
 * the dialog.
 */
using UnityEngine;

[System.Serializable]
public class NPCDialogManager_v2 : MonoBehaviour {

	public GameObject bubbles;
	public Typer typer;
	public string[] msg;
	public TextAsset textFile_ES;
	public TextAsset textFile_EN;
	public TextAsset textFile_FR;
	public GameObject player;

	private bool menuOn = false;
	private int randomIndex;
	public CanvasGroup canvasGroup;

	public virtual void Awake() {
		player = GameObject.FindGameObjectWithTag("Player");
		// Reads GameManager.gameManager, so the manager must already exist when this object wakes.
		if(GameManager.gameManager.language == 0) {
			// ES Keys
			if(textFile_ES != null) {
		        // Splitting on '\n' leaves any '\r' at the end of a line, and a file ending in a
		        // newline yields a final empty line.
		        msg = (textFile_ES.text.Split('\n'));
		    }
		} else if(GameManager.gameManager.language == 1) {
			// EN keys
			if(textFile_EN != null) {
		        msg = (textFile_EN.text.Split('\n'));
		    }
		} else if(GameManager.gameManager.language == 2) {
			// FR keys
			if(textFile_FR != null) {
		        msg = (textFile_FR.text.Split('\n'));
		    }
		}			
	}

	public virtual void Update() {
		if(Input.GetButtonDown("Jump") && bubbles.active == true && typer.endLine) {
			ShowDialog();
		}
	}

	public virtual void ShowDialog() {
		if(!menuOn) {
			player.GetComponent<KimchiUserInput>().enabled = false;
			player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, player.GetComponent<Rigidbody2D>().velocity.y);
			player.GetComponent<KimchiControl>().Move(0, 0, false, false, false, false, false, false, false, 0);
			canvasGroup.alpha = 1;
			typer.StartCoroutine("TypeInTest", msg[randomIndex]);
			menuOn = true;

			// Moves to the next line for the next opening and wraps around; with 3 lines, index 2
			// goes back to 0.
			if(randomIndex >= msg.Length - 1) {
				randomIndex = 0;
			} else {
				randomIndex++;
			}			
		} else {
			player.GetComponent<KimchiUserInput>().enabled = true;
			canvasGroup.alpha = 0;
			typer.textComp.text = string.Empty;
			menuOn = false;
		}
	}

	public virtual void OnTriggerEnter2D (Collider2D other) {
		if (other.gameObject.tag == "Player")	{
			bubbles.active = true;
		}
	}

	public virtual void OnTriggerExit2D (Collider2D other) {
		if (other.gameObject.tag == "Player")	{
			bubbles.active = false;
		}
	}

}
