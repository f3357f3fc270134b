/*
 * Judges key presses against notes for one of four playing zones. Trigger callbacks record whether
 * a note tagged "Note" is inside the zone and which note it is, and Update reads that state when
 * the zone's button is pressed. A press on an overlapping note shows the hit effect and removes
 * the note. Otherwise it shows the error effect, plays the error sound and raises the shared
 * PianoErrors count.
 */
using System;
using UnityEngine;

[Serializable]
public class KeyManager : MonoBehaviour {

 	public bool overlap = false;
	/// <summary>
	/// Picks the zone's button: 1 is "a", 2 "s", 3 "d", 4 "f"; any other value ignores all presses.
	/// </summary>
	public int buttonNum;
	public GameObject note;
	public GameObject rightEffect;
	public GameObject errorEffect;
	public AudioClip errorAudio;
	public PianoErrorManager pianoErrorManager;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetButtonDown("a") && buttonNum == 1){
			if (overlap == true){
				Instantiate(rightEffect, transform.position, Quaternion.Euler (0, 0, 0));
				// Clearing overlap here stops a second press from scoring the same note.
				overlap = false;
				Destroy(note);
			}else{
				Instantiate(errorEffect, transform.position, Quaternion.Euler (0, 0, 0));
				AudioSource.PlayClipAtPoint(errorAudio, transform.position);
				// Raises the count only while it is at most 7, so it stops at 8: at 7 it becomes 8
				// and UpdateError runs, at 8 neither happens.
				if(PianoErrors.errors <= 7){
					PianoErrors.errors++;
					pianoErrorManager.UpdateError();
				}
			}
		}
		if(Input.GetButtonDown("s") && buttonNum == 2){
			if (overlap == true){
				Instantiate(rightEffect, transform.position, Quaternion.Euler (0, 0, 0));
				overlap = false;
				Destroy(note);
			}else{
				Instantiate(errorEffect, transform.position, Quaternion.Euler (0, 0, 0));
				AudioSource.PlayClipAtPoint(errorAudio, transform.position);
				if(PianoErrors.errors <= 7){
					PianoErrors.errors++;
					pianoErrorManager.UpdateError();
				}
			}
		}
		if(Input.GetButtonDown("d") && buttonNum == 3){
			if (overlap == true){
				Instantiate(rightEffect, transform.position, Quaternion.Euler (0, 0, 0));
				overlap = false;
				Destroy(note);
			}else{
				Instantiate(errorEffect, transform.position, Quaternion.Euler (0, 0, 0));
				AudioSource.PlayClipAtPoint(errorAudio, transform.position);
				if(PianoErrors.errors <= 7){
					PianoErrors.errors++;
					pianoErrorManager.UpdateError();
				}
			}
		}
		if(Input.GetButtonDown("f") && buttonNum == 4){
			if (overlap == true){
				Instantiate(rightEffect, transform.position, Quaternion.Euler (0, 0, 0));
				overlap = false;
				Destroy(note);
			}else{
				Instantiate(errorEffect, transform.position, Quaternion.Euler (0, 0, 0));
				AudioSource.PlayClipAtPoint(errorAudio, transform.position);
				if(PianoErrors.errors <= 7){
					PianoErrors.errors++;
					pianoErrorManager.UpdateError();
				}
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D other){
		if(other.gameObject.tag == "Note"){
			overlap = true;
			// Only the latest note to enter is kept, and it is the one a hit destroys.
			note = other.gameObject;
			
		}
	}
	void OnTriggerExit2D(Collider2D other){
		if(other.gameObject.tag == "Note"){
			// Once the note leaves the zone, a press counts as an error.
			overlap = false;
		}
	}
}
