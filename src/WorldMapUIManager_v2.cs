/*
 * Runs the world-map screen. Start unlocks the button for world n+1 only when world n's final boss
 * is defeated. BeginMenu toggles one world's info panel. LoadAsync prepares GameManager for the
 * chosen level and starts an asynchronous scene load that drives a progress bar. menuOn is the
 * shared state that makes BeginMenu alternate between showing and hiding. LoadAsync disables the
 * event system, so UI input stops reaching these handlers once loading begins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class WorldMapUIManager_v2 : MonoBehaviour 
{
	public AudioClip buttonFx;
	public AudioClip returnButtonFx;
	/// <summary>
	/// Flips on every BeginMenu call, so successive calls alternate between the show branch and the
	/// hide branch whatever level is passed.
	/// </summary>
	bool menuOn = false;

	public GameObject footprints;

	public EventSystem eventSystem;

	public Slider loadingBar;
	AsyncOperation async;

	public CanvasGroup world1CanvasGroup;
	public CanvasGroup world2CanvasGroup;
	public CanvasGroup world3CanvasGroup;
	public CanvasGroup world4CanvasGroup;
	public CanvasGroup world5CanvasGroup;
	CanvasGroup canvasGroup;

	public Button world2Button;
	public Button world3Button;
	public Button world4Button;
	public Button world5Button;
	
	/// <summary>
	/// World 1 has no button reference here and is never locked. Worlds 2 to 5 each follow the
	/// previous world's boss flag; for example, finalBoss2Defeated alone decides world3Button.
	/// </summary>
	void Start () 
	{	
		if (GameManager.gameManager.finalBoss1Defeated)
			world2Button.interactable = true;
		else
			world2Button.interactable = false;

		if (GameManager.gameManager.finalBoss2Defeated)
			world3Button.interactable = true;
		else
			world3Button.interactable = false;

		if (GameManager.gameManager.finalBoss3Defeated)
			world4Button.interactable = true;
		else
			world4Button.interactable = false;

		if (GameManager.gameManager.finalBoss4Defeated)
			world5Button.interactable = true;
		else
			world5Button.interactable = false;

	}
	
	/// <summary>
	/// Only CanvasGroup.alpha changes, so a panel is made visible or invisible while its
	/// interactable and raycast settings stay as configured. In the show branch, worlds 2 to 5 play
	/// the sound and appear only if their button is interactable. The hide branch sets the alpha to
	/// 0 with no such check.
	/// </summary>
	public void BeginMenu (int level) 
	{
		if (menuOn == false)
		{
			switch(level)
		    {
		    	case 1:		    		
		  		GetComponent<AudioSource>().PlayOneShot(buttonFx);	
		  		world1CanvasGroup.alpha = 1;		  	
		    	break;
		    case 2:
		    	if (world2Button.interactable)
		    	{
		  		GetComponent<AudioSource>().PlayOneShot(buttonFx);
		  		world2CanvasGroup.alpha = 1;
			  	}
		    	break;
		    case 3:
		    	if (world3Button.interactable)
		    	{
				GetComponent<AudioSource>().PlayOneShot(buttonFx);
				world3CanvasGroup.alpha = 1;
				}
		    	break;
		    case 4:
		    	if (world4Button.interactable)
		    	{
				GetComponent<AudioSource>().PlayOneShot(buttonFx);
				world4CanvasGroup.alpha = 1;
				}
		    	break;
		    case 5:
		    	if (world5Button.interactable)
		    	{
				GetComponent<AudioSource>().PlayOneShot(buttonFx);
				world5CanvasGroup.alpha = 1;
				}
		    	break;
		    }

			menuOn = true;
		}
		else 
		{
			switch(level)
			{
		    	case 1:		    		
				world1CanvasGroup.alpha = 0;
			  	break;
		    	case 2:
				world2CanvasGroup.alpha = 0;
			  	break;
		    	case 3:
				world3CanvasGroup.alpha = 0;
			  	break;
		    	case 4:
				world4CanvasGroup.alpha = 0;
			  	break;
		    	case 5:
				world5CanvasGroup.alpha = 0;
			  	break;
			}

			menuOn = false;
		}
	}

	/// <summary>
	/// level is a build index: 4 to 8 match worlds 1 to 5, the same mapping ScoreManager uses. For
	/// a world whose final boss is already defeated, the checkpoint position is reset to (14, 3.5)
	/// and the first checkpointsLn entries of checkpointStateLn are set to false, so each array
	/// must hold at least that many items. Other indices go straight to loading. lives is set to 7
	/// on every call.
	/// </summary>
	public void LoadAsync (int level)
	{
		// Footprints are shown, the event system disabled and the cursor hidden before the load
		// begins, so later clicks are not handled during loading.
		footprints.SetActive(true);

		eventSystem.enabled = false;

		GameManager.gameManager.lives = 7;

		Cursor.visible = false;

		switch(level)
		{
			case 4:
			if (GameManager.gameManager.finalBoss1Defeated)
			{
			GameManager.gameManager.currentCheckpointPosXL1 = 14f;
			GameManager.gameManager.currentCheckpointPosYL1 = 3.5f;

			for(int i = 0; i < GameManager.gameManager.checkpointsL1; i++)
			{
				GameManager.gameManager.checkpointStateL1[i] = false;
			}
			}
			break;

			case 5:
			if (GameManager.gameManager.finalBoss2Defeated)
			{
			GameManager.gameManager.currentCheckpointPosXL2 = 14f;
			GameManager.gameManager.currentCheckpointPosYL2 = 3.5f;

			for(int i = 0; i < GameManager.gameManager.checkpointsL2; i++)
			{
				GameManager.gameManager.checkpointStateL2[i] = false;
			}
			}
			break;

			case 6:
			if (GameManager.gameManager.finalBoss3Defeated)
			{
			GameManager.gameManager.currentCheckpointPosXL3 = 14f;
			GameManager.gameManager.currentCheckpointPosYL3 = 3.5f;

			for(int i = 0; i < GameManager.gameManager.checkpointsL3; i++)
			{
				GameManager.gameManager.checkpointStateL3[i] = false;
			}
			}
			break;

			case 7:
			if (GameManager.gameManager.finalBoss4Defeated)
			{
			GameManager.gameManager.currentCheckpointPosXL4 = 14f;
			GameManager.gameManager.currentCheckpointPosYL4 = 3.5f;

			for(int i = 0; i < GameManager.gameManager.checkpointsL4; i++)
			{
				GameManager.gameManager.checkpointStateL4[i] = false;
			}
			}
			break;

			case 8:
			if (GameManager.gameManager.finalBoss5Defeated)
			{
			GameManager.gameManager.currentCheckpointPosXL5 = 14f;
			GameManager.gameManager.currentCheckpointPosYL5 = 3.5f;

			for(int i = 0; i < GameManager.gameManager.checkpointsL5; i++)
			{
				GameManager.gameManager.checkpointStateL5[i] = false;
			}
			}
			break;

			default:
			break;
		}

		StartCoroutine(LoadLevelWithBar(level));

	}

	/// <summary>
	/// Copies the operation's progress, which runs from 0 to 1, into the slider every frame until
	/// isDone, so the slider's range must span 0 to 1 for the bar to fill. async is kept in a field
	/// but is read only inside this loop.
	/// </summary>
	public IEnumerator LoadLevelWithBar (int level)
	{
		async = Application.LoadLevelAsync (level);
		while (!async.isDone) 
        {
			loadingBar.value = async.progress;
			yield return null;
		}
	}

	public void PlayButtonFx()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonFx);
	}
}
