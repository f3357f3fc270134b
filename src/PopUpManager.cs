/*
 * Shows and selects the pop-up button while the object tagged Player is inside this trigger, then
 * hides it and clears the EventSystem selection when it leaves. Awake requires an object named
 * EventSystem.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class PopUpManager : MonoBehaviour {

	public GameObject popUpButton;
	private GameObject eventSystem;

	public virtual void Awake() {
		eventSystem = GameObject.Find("EventSystem");
	}

	public virtual void OnTriggerEnter2D (Collider2D other) {
		if (other.gameObject.tag == "Player")	{
			this.eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(popUpButton);
			popUpButton.active = true;
		}
	}

	public virtual void OnTriggerExit2D (Collider2D other) {
		if (other.gameObject.tag == "Player")	{
			this.eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
			popUpButton.active = false;
		}
	}

}
