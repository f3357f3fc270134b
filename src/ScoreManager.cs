/*
 * Each frame, writes "x N" into this object's Text, where N is the fishbone count for the loaded
 * scene: build indices 4 to 8 map to levels one to five, and any other scene leaves the text
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {
	
	Text text;

	void Awake () {
		text = GetComponent<Text>();
	}
	
	void Update () {
		int currentLevel = Application.loadedLevel;
		
		switch (currentLevel)
		{
		  case 4:
		  	text.text = "x " + GameManager.gameManager.fishbonesL1;
		  	break;
		  case 5:
		    text.text = "x " + GameManager.gameManager.fishbonesL2;
		    break;
		  case 6:
		  	text.text = "x " + GameManager.gameManager.fishbonesL3;
		  	break;
		  case 7:
		  	text.text = "x " + GameManager.gameManager.fishbonesL4;
		  	break;
		  case 8:
		  	text.text = "x " + GameManager.gameManager.fishbonesL5;
		  	break;
		}
		
	}
}
