/*
 * Fills one world-map level panel once, at Start, from GameManager state. The level field picks
 * which fishbone count, caged-animal flag, special-item flag and final-boss flag to read. The
 * count is shown against 200. The cage and item texts become "1 / 1" only when their flag is set
 * and otherwise keep their scene text. levelCleared is enabled only when the count is exactly 200
 * and all three flags are set, and it is never disabled here.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldMapScoreManager : MonoBehaviour {

	/// <summary>
	/// Expected to be 1 to 5; any other value falls through the switch and leaves every text as it
	/// is in the scene.
	/// </summary>
	public int level;

	public int fishbones;
	public Text fishboneText;
	public Text cageText;
	public Text specialItemText;
	public Text levelCleared;

	void Start () 
	{		

		// Example: with level 3, fishbonesL3 at 150 and meetSheldon, cooper_book and
		// finalBoss3Defeated all true, the panel shows "150 / 200" and both "1 / 1" texts, but
		// levelCleared stays hidden because 150 is not 200.
		switch (level)
		{
		  case 1:
			fishboneText.text = GameManager.gameManager.fishbonesL1 + " / 200";
			
			if (GameManager.gameManager.meetTonks)
			cageText.text = "1 / 1";

			if (GameManager.gameManager.henri_book)
			specialItemText.text = "1 / 1";

			if (GameManager.gameManager.fishbonesL1 == 200 && GameManager.gameManager.meetTonks && GameManager.gameManager.henri_book && GameManager.gameManager.finalBoss1Defeated)
			levelCleared.enabled = true;
		    break;
		  case 2:
			fishboneText.text = GameManager.gameManager.fishbonesL2 + " / 200";
			
			if (GameManager.gameManager.meetDaisy)
			cageText.text = "1 / 1";

			if (GameManager.gameManager.oskar_ties)
			specialItemText.text = "1 / 1";
		    
			if (GameManager.gameManager.fishbonesL2 == 200 && GameManager.gameManager.meetDaisy && GameManager.gameManager.oskar_ties && GameManager.gameManager.finalBoss2Defeated)
		    levelCleared.enabled = true;
		    break;
		  case 3:
		    fishboneText.text = GameManager.gameManager.fishbonesL3 + " / 200";
			
			if (GameManager.gameManager.meetSheldon)
			cageText.text = "1 / 1";

			if (GameManager.gameManager.cooper_book)
		    specialItemText.text = "1 / 1";

			if (GameManager.gameManager.fishbonesL3 == 200 && GameManager.gameManager.meetSheldon && GameManager.gameManager.cooper_book && GameManager.gameManager.finalBoss3Defeated)
		    levelCleared.enabled = true;
		    break;
		  case 4:
		    fishboneText.text = GameManager.gameManager.fishbonesL4 + " / 200";

		    if (GameManager.gameManager.meetAbb)
			cageText.text = "1 / 1";

			if (GameManager.gameManager.nora_score)
			specialItemText.text = "1 / 1";

			if (GameManager.gameManager.fishbonesL4 == 200 && GameManager.gameManager.meetAbb && GameManager.gameManager.nora_score && GameManager.gameManager.finalBoss4Defeated)
			levelCleared.enabled = true;
		    break;
		  case 5:
		  	 fishboneText.text = GameManager.gameManager.fishbonesL5 + " / 200";

		  	 if (GameManager.gameManager.meetSnicker)
			cageText.text = "1 / 1";

		  	 if (GameManager.gameManager.nala_cup)
			specialItemText.text = "1 / 1";

			if (GameManager.gameManager.fishbonesL5 == 200 && GameManager.gameManager.meetSnicker && GameManager.gameManager.nala_cup && GameManager.gameManager.finalBoss5Defeated)
			levelCleared.enabled = true;
		  	break;
		}
	}
}
