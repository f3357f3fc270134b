/*
 * Drives the title screen. Awake calls GameManager.gameManager.Load, logs the five per-level
 * fishbone counts, focuses New Game, and then reveals images and sprites for each collectible
 * found, animal met and final boss defeated, plus a reward for a 1000-fishbone total. The button
 * handlers branch on whether gameInfo.dat exists in persistentDataPath. NewGame either opens a
 * confirmation dialog or loads build index 3; Yes resets and saves before loading; No closes the
 * dialog. The interactable flags of the three menu buttons double as the dialog's open state, and
 * the focus handlers check that state before moving the selection.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using System.Linq;

using System.IO;

using UnityEngine.SceneManagement;

using UnityEngine.EventSystems;

public class UIManagerScript : MonoBehaviour {
	
	/// <summary>
	/// buttonFx plays on focus moves and in PlayButtonFx2, quitButtonFx in Wait before quitting,
	/// and proceedButtonFx whenever a load of build index 3 starts or the reset is confirmed.
	/// </summary>
	public AudioClip buttonFx;
	public AudioClip quitButtonFx;
	public AudioClip proceedButtonFx;

	/// <summary>
	/// NewGame clears the interactable flags of these three buttons together and No restores them
	/// together, so continueButton.interactable also records whether the confirmation dialog is
	/// open.
	/// </summary>
	public Button newGameButton;
	public Button continueButton;
	public Button exitButton;


	public Button yesButton;
	public Button noButton;

	/// <summary>
	/// yesGo receives EventSystem focus when the dialog opens and newGameGo when No closes it; both
	/// are set through EventSystem.current rather than Button.Select.
	/// </summary>
	public GameObject yesGo;
	public GameObject newGameGo;
	public GameObject continueGo;
	/// <summary>
	/// The dialog is shown and hidden only through this canvas's enabled flag: NewGame turns it on,
	/// and Yes and No turn it off.
	/// </summary>
	public Canvas confirmationCanvas;

	void Start () 
	{
		
	}
	
	/// <summary>
	/// Reads GameManager.gameManager directly, so that instance must already be assigned when this
	/// Awake runs. Every name passed to GameObject.Find below must match an active object in the
	/// scene; Find returns null otherwise, and the GetComponent call that follows then throws,
	/// which stops the rest of this method.
	/// </summary>
	void Awake () {
		// Load runs first, so every flag and count read below reflects whatever Load puts into
		// GameManager.
		GameManager.gameManager.Load();
		
		Debug.Log("Fishbones Level One: " + GameManager.gameManager.fishbonesL1);
		Debug.Log("Fishbones Level Two: " + GameManager.gameManager.fishbonesL2);
		Debug.Log("Fishbones Level Three: " + GameManager.gameManager.fishbonesL3);
		Debug.Log("Fishbones Level Four: " + GameManager.gameManager.fishbonesL4);
		Debug.Log("Fishbones Level Five: " + GameManager.gameManager.fishbonesL5);

		// New Game starts as the selected button, so navigation input has a starting point without
		// any click.
		newGameButton.Select();

		// Each collectible flag follows one pattern: the item's image is enabled and its matching
		// "_highlight" image disabled. When the flag is false, both images keep the state they
		// have in the scene.
		if (GameManager.gameManager.nora_score == true)
		{
			// Activate Collectibles Nora
			GameObject scoreNoraGameObject = GameObject.Find("score_Nora");
	
			Image scoreNoraImage = scoreNoraGameObject.GetComponent<Image>();
			scoreNoraImage.enabled = true;

			GameObject scoreNoraHighlightGameObject = GameObject.Find("score_Nora_highlight");
	
			Image scoreNoraHighlightImage = scoreNoraHighlightGameObject.GetComponent<Image>();
			scoreNoraHighlightImage.enabled = false;
		}

		if (GameManager.gameManager.oskar_ties == true)
		{
			// Activate Collectibles Oskar
			GameObject tiesOskarGameObject = GameObject.Find("ties_Oskar");
	
			Image tiesOskarImage = tiesOskarGameObject.GetComponent<Image>();
			tiesOskarImage.enabled = true;

			GameObject tiesOskarHighlightGameObject = GameObject.Find("ties_Oskar_highlight");
	
			Image tiesOskarHighlightImage = tiesOskarHighlightGameObject.GetComponent<Image>();
			tiesOskarHighlightImage.enabled = false;
		}

		if (GameManager.gameManager.nala_cup == true)
		{
			// Activate Collectibles Nala
			GameObject cupsNalaGameObject = GameObject.Find("cups_Nala");
	
			Image cupsNalaImage = cupsNalaGameObject.GetComponent<Image>();
			cupsNalaImage.enabled = true;

			GameObject cupsNalaHighlightGameObject = GameObject.Find("cups_Nala_highlight");
	
			Image cupsNalaHighlightImage = cupsNalaHighlightGameObject.GetComponent<Image>();
			cupsNalaHighlightImage.enabled = false;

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
			// Met animals are shown by enabling SpriteRenderers rather than UI Images, each with
			// zero to two shadow sprites named after it.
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
			GameObject posterKlausGameObject = GameObject.Find("poster_Klaus");
	
			// Meeting Oskar also reveals the Klaus poster, showing it and hiding its highlight in
			// the same way as the collectibles above.
			Image posterKlausImage = posterKlausGameObject.GetComponent<Image>();
			posterKlausImage.enabled = true;

			GameObject posterKlausHighlightGameObject = GameObject.Find("poster_Klaus_highlight");
	
			Image posterKlausHighlightImage = posterKlausHighlightGameObject.GetComponent<Image>();
			posterKlausHighlightImage.enabled = false;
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

		// Nora's world-map sprite and her poster both depend on meetNora alone.
		if (GameManager.gameManager.meetNora == true)
		{
			GameObject UIImageGameObject = GameObject.Find("NoraWorldMap");
		
			SpriteRenderer UISprite = UIImageGameObject.GetComponent<SpriteRenderer>();
			UISprite.enabled = true;
			
			// Animal Start Screen Posters
			GameObject posterNoraGameObject = GameObject.Find("poster_Nora");
	
			Image posterNoraImage = posterNoraGameObject.GetComponent<Image>();
			posterNoraImage.enabled = true;

			GameObject posterNoraHighlightGameObject = GameObject.Find("poster_Nora_highlight");
	
			Image posterNoraHighlightImage = posterNoraHighlightGameObject.GetComponent<Image>();
			posterNoraHighlightImage.enabled = false;
		}

		if (GameManager.gameManager.meetNala == true)
		{
			GameObject UIImageGameObject = GameObject.Find("NalaWorldMap");
		
			SpriteRenderer UISprite = UIImageGameObject.GetComponent<SpriteRenderer>();
			UISprite.enabled = true;
		}

		// Meeting Cooper reveals his sprite and shadow plus five photos. For each photo, the image
		// is enabled and its highlight disabled, one pair per photo.
		if (GameManager.gameManager.meetCooper == true)
		{
			GameObject UIImageGameObject = GameObject.Find("CooperIdleSit");
		
			SpriteRenderer UISprite = UIImageGameObject.GetComponent<SpriteRenderer>();
			UISprite.enabled = true;

			GameObject UIImageGameObject2 = GameObject.Find("CooperShadow");
		
			SpriteRenderer UISprite2 = UIImageGameObject2.GetComponent<SpriteRenderer>();
			UISprite2.enabled = true;

			GameObject photo1CooperGameObject = GameObject.Find("photo1_Cooper");
	
			Image photo1CooperImage = photo1CooperGameObject.GetComponent<Image>();
			photo1CooperImage.enabled = true;

			GameObject photo1CooperHighlightGameObject = GameObject.Find("photo1_Cooper_highlight");
	
			Image photo1CooperHighlightImage = photo1CooperHighlightGameObject.GetComponent<Image>();
			photo1CooperHighlightImage.enabled = false;

			GameObject photo2CooperGameObject = GameObject.Find("photo2_Cooper");
	
			Image photo2CooperImage = photo2CooperGameObject.GetComponent<Image>();
			photo2CooperImage.enabled = true;

			GameObject photo2CooperHighlightGameObject = GameObject.Find("photo2_Cooper_highlight");
	
			Image photo2CooperHighlightImage = photo2CooperHighlightGameObject.GetComponent<Image>();
			photo2CooperHighlightImage.enabled = false;

			GameObject photo3CooperGameObject = GameObject.Find("photo3_Cooper");
	
			Image photo3CooperImage = photo3CooperGameObject.GetComponent<Image>();
			photo3CooperImage.enabled = true;

			GameObject photo3CooperHighlightGameObject = GameObject.Find("photo3_Cooper_highlight");
	
			Image photo3CooperHighlightImage = photo3CooperHighlightGameObject.GetComponent<Image>();
			photo3CooperHighlightImage.enabled = false;

			GameObject photo4CooperGameObject = GameObject.Find("photo4_Cooper");
	
			Image photo4CooperImage = photo4CooperGameObject.GetComponent<Image>();
			photo4CooperImage.enabled = true;

			GameObject photo4CooperHighlightGameObject = GameObject.Find("photo4_Cooper_highlight");
	
			Image photo4CooperHighlightImage = photo4CooperHighlightGameObject.GetComponent<Image>();
			photo4CooperHighlightImage.enabled = false;

			GameObject photo5CooperGameObject = GameObject.Find("photo5_Cooper");
	
			Image photo5CooperImage = photo5CooperGameObject.GetComponent<Image>();
			photo5CooperImage.enabled = true;

			GameObject photo5CooperHighlightGameObject = GameObject.Find("photo5_Cooper_highlight");
	
			Image photo5CooperHighlightImage = photo5CooperHighlightGameObject.GetComponent<Image>();
			photo5CooperHighlightImage.enabled = false;
		}

		// meetTika is recomputed here and written back into GameManager, replacing whatever Load
		// left in it. It is true only when all five of Tonks, Daisy, Sheldon, Abb and Snicker are
		// met; with four of the five met it is false. This line must stay above the meetTika check
		// that follows.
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

		// Each of the five animals behind meetTika has its own sprite and shadows, shown as soon
		// as that one animal is met and independent of Tika.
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

		// Snicker has only the main sprite here and no shadow object.
		if (GameManager.gameManager.meetSnicker == true)

		{
			GameObject UIImageGameObject = GameObject.Find("Snicker");
		
			SpriteRenderer UISprite = UIImageGameObject.GetComponent<SpriteRenderer>();
			UISprite.enabled = true;
		}

		// Each defeated final boss enables its own scratch, break or grass images. This method
		// only ever enables them, so an image left visible in the scene stays visible even when
		// the boss flag is false.
		if (GameManager.gameManager.finalBoss1Defeated)
		{
			GameObject shelvesScratchesGameObject = GameObject.Find("shelves_scratches");
	
			Image shelvesScratchesImage = shelvesScratchesGameObject.GetComponent<Image>();
			shelvesScratchesImage.enabled = true;

			GameObject pianoPotScratchesGameObject = GameObject.Find("piano_pot_scratches");
	
			Image pianoPotScratchesImage = pianoPotScratchesGameObject.GetComponent<Image>();
			pianoPotScratchesImage.enabled = true;
		}

		if (GameManager.gameManager.finalBoss2Defeated)
		{
			GameObject desktopScratchesGameObject = GameObject.Find("desktop_scratches");
	
			Image desktopScratchesImage = desktopScratchesGameObject.GetComponent<Image>();
			desktopScratchesImage.enabled = true;
	
			GameObject grassShortGameObject = GameObject.Find("grass_short");
	
			Image grassShortImage = grassShortGameObject.GetComponent<Image>();
			grassShortImage.enabled = true;
	
			GameObject catTreeScratchesGameObject = GameObject.Find("cat_tree_scratches");
	
			Image catTreeScratchesImage = catTreeScratchesGameObject.GetComponent<Image>();
			catTreeScratchesImage.enabled = true;
		}

		if (GameManager.gameManager.finalBoss3Defeated)
		{
			GameObject carpetScratchesGameObject = GameObject.Find("carpet_scratches");
	
			Image carpetScratchesImage = carpetScratchesGameObject.GetComponent<Image>();
			carpetScratchesImage.enabled = true;
	
			GameObject carpetBreakGameObject = GameObject.Find("carpet_break");
	
			Image carpetBreakImage = carpetBreakGameObject.GetComponent<Image>();
			carpetBreakImage.enabled = true;
		}

		if (GameManager.gameManager.finalBoss4Defeated)
		{
			GameObject sofaScratchesGameObject = GameObject.Find("sofa_scratches");
	
			Image sofaScratchesImage = sofaScratchesGameObject.GetComponent<Image>();
			sofaScratchesImage.enabled = true;
	
			GameObject sofaBreakGameObject = GameObject.Find("sofa_break");
	
			Image sofaBreakImage = sofaBreakGameObject.GetComponent<Image>();
			sofaBreakImage.enabled = true;

			GameObject grassLongGameObject = GameObject.Find("grass_long");
	
			Image grassLongImage = grassLongGameObject.GetComponent<Image>();
			grassLongImage.enabled = true;
		}

		// The fifth boss reveals the toys collectible instead, with its highlight hidden.
		if (GameManager.gameManager.finalBoss5Defeated)
		{
			GameObject toysGameObject = GameObject.Find("toys");
	
			Image toysImage = toysGameObject.GetComponent<Image>();
			toysImage.enabled = true;

			GameObject toysHighlightGameObject = GameObject.Find("toys_highlight");
	
			Image toysHighlightImage = toysHighlightGameObject.GetComponent<Image>();
			toysHighlightImage.enabled = false;
		}

		// 1000 Fishbones
		int totalFishbones = GameManager.gameManager.fishbonesL1 + GameManager.gameManager.fishbonesL2 + GameManager.gameManager.fishbonesL3 + GameManager.gameManager.fishbonesL4 + GameManager.gameManager.fishbonesL5;

		// The five counts must sum to exactly 1000, which is 200 in each of five levels, the
		// per-level total the world map shows. For example, 200+200+200+200+199 = 999 leaves the
		// pinata hidden, and any sum above 1000 also fails this equality.
		if (totalFishbones == 1000)
		{
			GameObject pinataGameObject = GameObject.Find("pinata");
	
			Image pinataImage = pinataGameObject.GetComponent<Image>();
			pinataImage.enabled = true;

			GameObject pinataHighlightGameObject = GameObject.Find("pinata_highlight");
	
			Image pinataHighlightImage = pinataHighlightGameObject.GetComponent<Image>();
			pinataHighlightImage.enabled = false;
		}
	}

	/// <summary>
	/// If gameInfo.dat exists, the dialog opens and all three menu buttons are locked until Yes or
	/// No is chosen. Without the file, build index 3 loads at once and ResetGameManager is not
	/// called.
	/// </summary>
	public void NewGame()
	{
		if (File.Exists(Application.persistentDataPath + "/gameInfo.dat")) {
			confirmationCanvas.enabled = true;
			newGameButton.interactable = false;
			continueButton.interactable = false;
			exitButton.interactable = false;

			// Focus is moved through the EventSystem because the buttons that could hold it have
			// just been made non-interactable.
			EventSystem.current.SetSelectedGameObject(yesGo);

		}
		else {
		// LoadLevel is a GameManager coroutine, but it is started on this component, so it keeps
		// running only while this object stays active.
		GetComponent<AudioSource>().PlayOneShot(proceedButtonFx);
		StartCoroutine(GameManager.gameManager.LoadLevel(3));
		}
	}

	/// <summary>
	/// Calls Load again and then enters build index 3, the same scene that New Game loads.
	/// </summary>
	public void Continue()
	{
			GameManager.gameManager.Load();
			GetComponent<AudioSource> ().PlayOneShot (proceedButtonFx);
			StartCoroutine(GameManager.gameManager.LoadLevel(3));
	}

	/// <summary>
	/// The three focus handlers play buttonFx and select their own button only while continueButton
	/// is interactable. That flag stays false from NewGame's dialog until No, so focus cannot move
	/// back to the locked menu while the dialog is open.
	/// </summary>
	public void NewGameSelect()
	{
		if (continueButton.interactable == true)
		{
			GetComponent<AudioSource>().PlayOneShot(buttonFx);
			newGameButton.Select();
		}
	}

	/// <summary>
	/// Same guard as NewGameSelect; moves focus to Continue.
	/// </summary>
	public void ContinueSelect()
	{
		if (continueButton.interactable == true)
		{
			GetComponent<AudioSource>().PlayOneShot(buttonFx);
			continueButton.Select();
		}
	}

	/// <summary>
	/// Same guard as NewGameSelect; moves focus to Exit.
	/// </summary>
	public void QuitSelect()
	{
		if (continueButton.interactable == true)
		{
			GetComponent<AudioSource>().PlayOneShot(buttonFx);
			exitButton.Select();
		}
	}

	/// <summary>
	/// Plays the click sound with no dialog check.
	/// </summary>
	public void PlayButtonFx2()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonFx);
	}

	/// <summary>
	/// The coroutine is started by its string name, so the string must keep matching the Wait
	/// method.
	/// </summary>
	public void Quit()
	{
		StartCoroutine("Wait");
	}

	/// <summary>
	/// Plays quitButtonFx, then waits one second of scaled time before Application.Quit so the clip
	/// can be heard. Application.Quit has no effect when running in the editor.
	/// </summary>
	public IEnumerator Wait()
	{
		GetComponent<AudioSource>().PlayOneShot(quitButtonFx);
		yield return new WaitForSeconds(1f);
		Application.Quit ();
	}

	/// <summary>
	/// ResetGameManager must come before Save, so that Save runs on the reset state, and both
	/// finish before build index 3 starts loading. The menu buttons are left locked because the
	/// scene is being replaced.
	/// </summary>
	public void Yes()
	{
		GetComponent<AudioSource>().PlayOneShot(proceedButtonFx);

		confirmationCanvas.enabled = false;
		GameManager.gameManager.ResetGameManager();
		GameManager.gameManager.Save();
		StartCoroutine(GameManager.gameManager.LoadLevel(3));
	}

	/// <summary>
	/// Reverses NewGame's lock: hides the dialog, returns focus to newGameGo and makes all three
	/// buttons interactable again.
	/// </summary>
	public void No()
	{
		confirmationCanvas.enabled = false;
		EventSystem.current.SetSelectedGameObject(newGameGo);
		newGameButton.interactable = true;
		continueButton.interactable = true;
		exitButton.interactable = true;
	}

	/// <summary>
	/// Clears the EventSystem's current selection, so no UI object stays focused.
	/// </summary>
	public void Deselect()
	{
		EventSystem.current.SetSelectedGameObject(null);
	}
}
