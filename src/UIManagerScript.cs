using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using System.Linq;

using System.IO;

using UnityEngine.SceneManagement;

using UnityEngine.EventSystems;

public class UIManagerScript : MonoBehaviour {
	
	public AudioClip buttonFx;
	public AudioClip quitButtonFx;
	public AudioClip proceedButtonFx;

	public Button newGameButton;
	public Button continueButton;
	public Button exitButton;


	public Button yesButton;
	public Button noButton;

	public GameObject yesGo;
	public GameObject newGameGo;
	public GameObject continueGo;
	public Canvas confirmationCanvas;

	void Start () 
	{
		
	}
	
	void Awake () {
		// Load has to run first. Every flag and fishbone count read below comes from it.
		GameManager.gameManager.Load();
		
		Debug.Log("Fishbones Level One: " + GameManager.gameManager.fishbonesL1);
		Debug.Log("Fishbones Level Two: " + GameManager.gameManager.fishbonesL2);
		Debug.Log("Fishbones Level Three: " + GameManager.gameManager.fishbonesL3);
		Debug.Log("Fishbones Level Four: " + GameManager.gameManager.fishbonesL4);
		Debug.Log("Fishbones Level Five: " + GameManager.gameManager.fishbonesL5);

		// This sets the starting selection so keyboard or gamepad navigation has a focus on the
		// menu.
		newGameButton.Select();

		// For each collectible the pattern is the same: show the item image and hide its highlight
		// image. GameObject.Find returns null for a missing or inactive object, so renaming or
		// deactivating any of these objects throws here.
		if (GameManager.gameManager.nora_score == true)
		{
			// Activate Collectibles Nora
			GameObject booksNora1GameObject = GameObject.Find("score_Nora");
	
			Image booksNora1Image = booksNora1GameObject.GetComponent<Image>();
			booksNora1Image.enabled = true;

			GameObject booksNora1HighlightGameObject = GameObject.Find("score_Nora_highlight");
	
			Image booksNora1HighlightImage = booksNora1HighlightGameObject.GetComponent<Image>();
			booksNora1HighlightImage.enabled = false;
		}

		if (GameManager.gameManager.oskar_ties == true)
		{
			// Activate Collectibles Oskar
			GameObject booksOskar2GameObject = GameObject.Find("ties_Oskar");
	
			Image booksOskar2Image = booksOskar2GameObject.GetComponent<Image>();
			booksOskar2Image.enabled = true;

			GameObject booksOskar2HighlightGameObject = GameObject.Find("ties_Oskar_highlight");
	
			Image booksOskar2HighlightImage = booksOskar2HighlightGameObject.GetComponent<Image>();
			booksOskar2HighlightImage.enabled = false;
		}

		if (GameManager.gameManager.nala_cup == true)
		{
			// Activate Collectibles Nala
			GameObject booksNala3GameObject = GameObject.Find("cups_Nala");
	
			Image booksNala3Image = booksNala3GameObject.GetComponent<Image>();
			booksNala3Image.enabled = true;

			GameObject booksNala3HighlightGameObject = GameObject.Find("cups_Nala_highlight");
	
			Image booksNala3HighlightImage = booksNala3HighlightGameObject.GetComponent<Image>();
			booksNala3HighlightImage.enabled = false;

		}

		if (GameManager.gameManager.henri_book == true)
		{
			// Activate Collectibles Henri
			GameObject booksHenri4GameObject = GameObject.Find("book_Henri");
	
			Image booksHenri4Image = booksHenri4GameObject.GetComponent<Image>();
			booksHenri4Image.enabled = true;

			GameObject booksHenri4HighlightGameObject = GameObject.Find("book_Henri_highlight");
	
			Image booksHenri4HighlightImage = booksHenri4HighlightGameObject.GetComponent<Image>();
			booksHenri4HighlightImage.enabled = false;
		}
		
		if (GameManager.gameManager.cooper_book == true)
		{
			// Activate Collectibles Cooper
			GameObject booksCooper5GameObject = GameObject.Find("book_Cooper");
	
			Image booksCooper5Image = booksCooper5GameObject.GetComponent<Image>();
			booksCooper5Image.enabled = true;

			GameObject booksCooper5HighlightGameObject = GameObject.Find("book_Cooper_highlight");
	
			Image booksCooper5HighlightImage = booksCooper5HighlightGameObject.GetComponent<Image>();
			booksCooper5HighlightImage.enabled = false;

		}

		// Animal Start Screen Eyes
		if (GameManager.gameManager.meetOskar == true)
		{
			GameObject UIImageGameObject = GameObject.Find("OskarStartScreen");
		
			SpriteRenderer UISprite = UIImageGameObject.GetComponent<SpriteRenderer>();
			UISprite.enabled = true;

			GameObject UIImageGameObject2 = GameObject.Find("OskarShadow1");
		
			SpriteRenderer UISprite2 = UIImageGameObject2.GetComponent<SpriteRenderer>();
			UISprite2.enabled = true;

			GameObject UIImageGameObject3 = GameObject.Find("OskarShadow2");
		
			SpriteRenderer UISprite3 = UIImageGameObject3.GetComponent<SpriteRenderer>();
			UISprite3.enabled = true;

			// Animal Start Screen Posters
			GameObject booksOskar6GameObject = GameObject.Find("poster_Klaus");
	
			Image booksOskar6Image = booksOskar6GameObject.GetComponent<Image>();
			booksOskar6Image.enabled = true;

			GameObject booksOskar6HighlightGameObject = GameObject.Find("poster_Klaus_highlight");
	
			Image booksOskar6HighlightImage = booksOskar6HighlightGameObject.GetComponent<Image>();
			booksOskar6HighlightImage.enabled = false;
		}


		if (GameManager.gameManager.meetHenri == true)
		{
			GameObject UIImageGameObject = GameObject.Find("HenriIdleLay");
		
			SpriteRenderer UISprite = UIImageGameObject.GetComponent<SpriteRenderer>();
			UISprite.enabled = true;

			GameObject UIImageGameObject2 = GameObject.Find("HenriShadow");
		
			SpriteRenderer UISprite2 = UIImageGameObject2.GetComponent<SpriteRenderer>();
			UISprite2.enabled = true;
		}

		if (GameManager.gameManager.meetNora == true)
		{
			GameObject UIImageGameObject = GameObject.Find("NoraWorldMap");
		
			SpriteRenderer UISprite = UIImageGameObject.GetComponent<SpriteRenderer>();
			UISprite.enabled = true;
			
			// Animal Start Screen Posters
			GameObject booksOskar6GameObject = GameObject.Find("poster_Nora");
	
			Image booksOskar6Image = booksOskar6GameObject.GetComponent<Image>();
			booksOskar6Image.enabled = true;

			GameObject booksOskar6HighlightGameObject = GameObject.Find("poster_Nora_highlight");
	
			Image booksOskar6HighlightImage = booksOskar6HighlightGameObject.GetComponent<Image>();
			booksOskar6HighlightImage.enabled = false;
		}

		if (GameManager.gameManager.meetNala == true)
		{
			GameObject UIImageGameObject = GameObject.Find("NalaWorldMap");
		
			SpriteRenderer UISprite = UIImageGameObject.GetComponent<SpriteRenderer>();
			UISprite.enabled = true;
		}

		if (GameManager.gameManager.meetCooper == true)
		{
			GameObject UIImageGameObject = GameObject.Find("CooperIdleSit");
		
			SpriteRenderer UISprite = UIImageGameObject.GetComponent<SpriteRenderer>();
			UISprite.enabled = true;

			GameObject UIImageGameObject2 = GameObject.Find("CooperShadow");
		
			SpriteRenderer UISprite2 = UIImageGameObject2.GetComponent<SpriteRenderer>();
			UISprite2.enabled = true;

			GameObject booksOskar6GameObject = GameObject.Find("photo1_Cooper");
	
			Image booksOskar6Image = booksOskar6GameObject.GetComponent<Image>();
			booksOskar6Image.enabled = true;

			GameObject booksOskar6HighlightGameObject = GameObject.Find("photo1_Cooper_highlight");
	
			Image booksOskar6HighlightImage = booksOskar6HighlightGameObject.GetComponent<Image>();
			booksOskar6HighlightImage.enabled = false;

			GameObject booksOskar0GameObject = GameObject.Find("photo2_Cooper");
	
			Image booksOskar0Image = booksOskar0GameObject.GetComponent<Image>();
			booksOskar0Image.enabled = true;

			GameObject booksOskar0HighlightGameObject = GameObject.Find("photo2_Cooper_highlight");
	
			Image booksOskar0HighlightImage = booksOskar0HighlightGameObject.GetComponent<Image>();
			booksOskar0HighlightImage.enabled = false;

			GameObject booksOskar7GameObject = GameObject.Find("photo3_Cooper");
	
			Image booksOskar7Image = booksOskar7GameObject.GetComponent<Image>();
			booksOskar7Image.enabled = true;

			GameObject booksOskar7HighlightGameObject = GameObject.Find("photo3_Cooper_highlight");
	
			Image booksOskar7HighlightImage = booksOskar7HighlightGameObject.GetComponent<Image>();
			booksOskar7HighlightImage.enabled = false;

			GameObject booksOskar8GameObject = GameObject.Find("photo4_Cooper");
	
			Image booksOskar8Image = booksOskar8GameObject.GetComponent<Image>();
			booksOskar8Image.enabled = true;

			GameObject booksOskar8HighlightGameObject = GameObject.Find("photo4_Cooper_highlight");
	
			Image booksOskar8HighlightImage = booksOskar8HighlightGameObject.GetComponent<Image>();
			booksOskar8HighlightImage.enabled = false;

			GameObject booksOskar9GameObject = GameObject.Find("photo5_Cooper");
	
			Image booksOskar9Image = booksOskar9GameObject.GetComponent<Image>();
			booksOskar9Image.enabled = true;

			GameObject booksOskar9HighlightGameObject = GameObject.Find("photo5_Cooper_highlight");
	
			Image booksOskar9HighlightImage = booksOskar9HighlightGameObject.GetComponent<Image>();
			booksOskar9HighlightImage.enabled = false;
		}

		// meetTika is recomputed from the five flags on every start and overwrites any stored
		// value. For example, meeting four of the five gives false. It must be set before the Tika
		// check below.
		GameManager.gameManager.meetTika = GameManager.gameManager.meetTonks && GameManager.gameManager.meetDaisy && GameManager.gameManager.meetSheldon && GameManager.gameManager.meetAbb && GameManager.gameManager.meetSnicker;

		if (GameManager.gameManager.meetTika == true)
		{
			GameObject UIImageGameObject = GameObject.Find("Tika");
		
			SpriteRenderer UISprite = UIImageGameObject.GetComponent<SpriteRenderer>();
			UISprite.enabled = true;

			GameObject UIImageGameObject2 = GameObject.Find("TikaShadow");
		
			SpriteRenderer UISprite2 = UIImageGameObject2.GetComponent<SpriteRenderer>();
			UISprite2.enabled = true;
		}

		if (GameManager.gameManager.meetTonks == true)
		{
			GameObject UIImageGameObject = GameObject.Find("Tonks");
		
			SpriteRenderer UISprite = UIImageGameObject.GetComponent<SpriteRenderer>();
			UISprite.enabled = true;

			GameObject UIImageGameObject2 = GameObject.Find("TonksShadow");
		
			SpriteRenderer UISprite2 = UIImageGameObject2.GetComponent<SpriteRenderer>();
			UISprite2.enabled = true;
		}

		if (GameManager.gameManager.meetDaisy == true)
		{
			GameObject UIImageGameObject = GameObject.Find("Daisy");
		
			SpriteRenderer UISprite = UIImageGameObject.GetComponent<SpriteRenderer>();
			UISprite.enabled = true;

			GameObject UIImageGameObject2 = GameObject.Find("DaisyShadow");
		
			SpriteRenderer UISprite2 = UIImageGameObject2.GetComponent<SpriteRenderer>();
			UISprite2.enabled = true;
		}

		if (GameManager.gameManager.meetSheldon == true)
		{
			GameObject UIImageGameObject = GameObject.Find("Sheldon");
		
			SpriteRenderer UISprite = UIImageGameObject.GetComponent<SpriteRenderer>();
			UISprite.enabled = true;

			GameObject UIImageGameObject2 = GameObject.Find("SheldonShadow");
		
			SpriteRenderer UISprite2 = UIImageGameObject2.GetComponent<SpriteRenderer>();
			UISprite2.enabled = true;
		}

		if (GameManager.gameManager.meetAbb == true)
		{
			GameObject UIImageGameObject = GameObject.Find("Abb");
		
			SpriteRenderer UISprite = UIImageGameObject.GetComponent<SpriteRenderer>();
			UISprite.enabled = true;

			GameObject UIImageGameObject2 = GameObject.Find("AbbShadow1");
		
			SpriteRenderer UISprite2 = UIImageGameObject2.GetComponent<SpriteRenderer>();
			UISprite2.enabled = true;

			GameObject UIImageGameObject3 = GameObject.Find("AbbShadow2");
		
			SpriteRenderer UISprite3 = UIImageGameObject3.GetComponent<SpriteRenderer>();
			UISprite3.enabled = true;
		}

		if (GameManager.gameManager.meetSnicker == true)

		{
			GameObject UIImageGameObject = GameObject.Find("Snicker");
		
			SpriteRenderer UISprite = UIImageGameObject.GetComponent<SpriteRenderer>();
			UISprite.enabled = true;
		}

		// Each defeated final boss adds scenery images. Only the fifth also hides a highlight
		// image.
		if (GameManager.gameManager.finalBoss1Defeated)
		{
			GameObject book17GameObject = GameObject.Find("shelves_scratches");
	
			Image book17Image = book17GameObject.GetComponent<Image>();
			book17Image.enabled = true;

			GameObject book18GameObject = GameObject.Find("piano_pot_scratches");
	
			Image book18Image = book18GameObject.GetComponent<Image>();
			book18Image.enabled = true;
		}

		if (GameManager.gameManager.finalBoss2Defeated)
		{
			GameObject book19GameObject = GameObject.Find("desktop_scratches");
	
			Image book19Image = book19GameObject.GetComponent<Image>();
			book19Image.enabled = true;
	
			GameObject book20GameObject = GameObject.Find("grass_short");
	
			Image book20Image = book20GameObject.GetComponent<Image>();
			book20Image.enabled = true;
	
			GameObject book21GameObject = GameObject.Find("cat_tree_scratches");
	
			Image book21Image = book21GameObject.GetComponent<Image>();
			book21Image.enabled = true;
		}

		if (GameManager.gameManager.finalBoss3Defeated)
		{
			GameObject book22GameObject = GameObject.Find("carpet_scratches");
	
			Image book22Image = book22GameObject.GetComponent<Image>();
			book22Image.enabled = true;
	
			GameObject book23GameObject = GameObject.Find("carpet_break");
	
			Image book23Image = book23GameObject.GetComponent<Image>();
			book23Image.enabled = true;
		}

		if (GameManager.gameManager.finalBoss4Defeated)
		{
			GameObject book24GameObject = GameObject.Find("sofa_scratches");
	
			Image book24Image = book24GameObject.GetComponent<Image>();
			book24Image.enabled = true;
	
			GameObject book25GameObject = GameObject.Find("sofa_break");
	
			Image book25Image = book25GameObject.GetComponent<Image>();
			book25Image.enabled = true;

			GameObject book28GameObject = GameObject.Find("grass_long");
	
			Image book28Image = book28GameObject.GetComponent<Image>();
			book28Image.enabled = true;
		}

		if (GameManager.gameManager.finalBoss5Defeated)
		{
			GameObject book26GameObject = GameObject.Find("toys");
	
			Image book26Image = book26GameObject.GetComponent<Image>();
			book26Image.enabled = true;

			GameObject book26HighlightGameObject = GameObject.Find("toys_highlight");
	
			Image book26HighlightImage = book26HighlightGameObject.GetComponent<Image>();
			book26HighlightImage.enabled = false;
		}

		// 1000 Fishbones
		int totalFishbones = GameManager.gameManager.fishbonesL1 + GameManager.gameManager.fishbonesL2 + GameManager.gameManager.fishbonesL3 + GameManager.gameManager.fishbonesL4 + GameManager.gameManager.fishbonesL5;

		// The test needs exactly 1000, which is five levels of 200 each, the per-level maximum
		// shown on the world map. A total of 999 does not unlock the pinata.
		if (totalFishbones == 1000)
		{
			GameObject book27GameObject = GameObject.Find("pinata");
	
			Image book27Image = book27GameObject.GetComponent<Image>();
			book27Image.enabled = true;

			GameObject book27HighlightGameObject = GameObject.Find("pinata_highlight");
	
			Image book27HighlightImage = book27HighlightGameObject.GetComponent<Image>();
			book27HighlightImage.enabled = false;
		}
	}

	/// <summary>
	/// An existing save file decides whether to ask before overwriting. The main buttons are
	/// disabled while the dialog is open, so navigation cannot leave it, and Yes receives the
	/// focus.
	/// </summary>
	public void NewGame()
	{
		if (File.Exists(Application.persistentDataPath + "/gameInfo.dat")) {
			confirmationCanvas.enabled = true;
			newGameButton.interactable = false;
			continueButton.interactable = false;
			exitButton.interactable = false;

			EventSystem.current.SetSelectedGameObject(yesGo);

		}
		else {
		GetComponent<AudioSource>().PlayOneShot(proceedButtonFx);
		// With no save file, scene 3 loads straight away with the state already in memory.
		StartCoroutine(GameManager.gameManager.LoadLevel(3));
		}
	}

	public void Continue()
	{
			// The save is reloaded here so the state matches the file even if it changed after
			// Awake.
			GameManager.gameManager.Load();
			GetComponent<AudioSource> ().PlayOneShot (proceedButtonFx);
			StartCoroutine(GameManager.gameManager.LoadLevel(3));
	}

	public void NewGameSelect()
	{
		// continueButton.interactable serves as the "dialog closed" test. While confirmation is
		// open, hovering the main buttons neither plays a sound nor moves the selection.
		if (continueButton.interactable == true)
		{
			GetComponent<AudioSource>().PlayOneShot(buttonFx);
			newGameButton.Select();
		}
	}

	public void ContinueSelect()
	{
		if (continueButton.interactable == true)
		{
			GetComponent<AudioSource>().PlayOneShot(buttonFx);
			continueButton.Select();
		}
	}

	public void QuitSelect()
	{
		if (continueButton.interactable == true)
		{
			GetComponent<AudioSource>().PlayOneShot(buttonFx);
			exitButton.Select();
		}
	}

	public void PlayButtonFx2()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonFx);
	}

	public void Quit()
	{
		// The coroutine is started by its name string, so renaming Wait breaks this call without a
		// compile error.
		StartCoroutine("Wait");
	}

	public IEnumerator Wait()
	{
		GetComponent<AudioSource>().PlayOneShot(quitButtonFx);
		// The one-second delay lets the quit sound play before the application exits.
		yield return new WaitForSeconds(1f);
		Application.Quit ();
	}

	public void Yes()
	{
		GetComponent<AudioSource>().PlayOneShot(proceedButtonFx);

		confirmationCanvas.enabled = false;
		// The reset state is saved before the scene loads, so the file on disk already holds the
		// new game.
		GameManager.gameManager.ResetGameManager();
		GameManager.gameManager.Save();
		StartCoroutine(GameManager.gameManager.LoadLevel(3));
	}

	public void No()
	{
		// This undoes what NewGame did when a save existed: it closes the dialog, returns focus to
		// New Game and re-enables the main buttons.
		confirmationCanvas.enabled = false;
		EventSystem.current.SetSelectedGameObject(newGameGo);
		newGameButton.interactable = true;
		continueButton.interactable = true;
		exitButton.interactable = true;
	}

	public void Deselect()
	{
		// Clearing the selection leaves no button highlighted.
		EventSystem.current.SetSelectedGameObject(null);
	}
}
