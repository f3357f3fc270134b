/*
 * Keeps one game state object that survives scene loads. It holds lives, collected fishbones,
 * per-level checkpoint flags and respawn positions, and a set of story and boss progress flags.
 * Awake keeps the first instance in the static field, destroys later copies, and fills the
 * fishbone and checkpoint dictionaries with false entries. Save copies the progress fields into a
 * PlayerData object and writes it with BinaryFormatter to gameInfo.dat under the persistent data
 * path, and Load reads it back when that file exists. RestartLevel and LoadLevel save first, fade
 * the HUD, wait three seconds and start an asynchronous scene load, after which OnLevelWasLoaded
 * resets the time scale, the cursor and the box flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine.UI;

[System.Serializable]
public class GameManager : MonoBehaviour
{
	// GameManager global, persistent instance.
	[System.NonSerialized]
	public static GameManager gameManager;

	// Level and Info Elements.
	public float lives = 7;
	/// <summary>
	/// Total fishbone count; Save and Load persist it and ResetGameManager sets it to 0.
	/// </summary>
	public int fishbones;

	// Keep the game information state.
	public Dictionary<int, bool> fishboneState = new Dictionary<int, bool>();

	/// <summary>
	/// Fishbone counts kept separately for each level from L1 to L5; saved, loaded and zeroed like
	/// the total.
	/// </summary>
	public int fishbonesL1, fishbonesL2, fishbonesL3, fishbonesL4, fishbonesL5;
	/// <summary>
	/// Holds the operation returned by the most recent asynchronous scene load started by
	/// RestartLevel or LoadLevel.
	/// </summary>
	private AsyncOperation async;
	/// <summary>
	/// Number of fishbone keys, 0 to 999, that Awake adds and ResetGameManager clears; an ID
	/// outside that range has no entry in fishboneState after Awake.
	/// </summary>
	private int maxFishbones = 1000;

	// Keep the game checkpoint state.
	public Dictionary<int, bool> checkpointStateL1 = new Dictionary<int, bool>();
	public Dictionary<int, bool> checkpointStateL2 = new Dictionary<int, bool>();
	public Dictionary<int, bool> checkpointStateL3 = new Dictionary<int, bool>();
	public Dictionary<int, bool> checkpointStateL4 = new Dictionary<int, bool>();
	public Dictionary<int, bool> checkpointStateL5 = new Dictionary<int, bool>();
	/// <summary>
	/// Each count is the number of keys, starting at 0, that Awake adds to the matching
	/// checkpointState dictionary and ResetGameManager clears; level 4 has 5, the others 4.
	/// </summary>
	public int checkpointsL1 = 4, checkpointsL2 = 4, checkpointsL3 = 4, checkpointsL4 = 5, checkpointsL5 = 4;
	/// <summary>
	/// Respawn position for each level; every level starts at (14, 3.5), the same pair
	/// ResetGameManager restores.
	/// </summary>
	public float currentCheckpointPosXL1 = 14, currentCheckpointPosYL1 = 3.5f;
	public float currentCheckpointPosXL2 = 14, currentCheckpointPosYL2 = 3.5f;
	public float currentCheckpointPosXL3 = 14, currentCheckpointPosYL3 = 3.5f;
	public float currentCheckpointPosXL4 = 14, currentCheckpointPosYL4 = 3.5f;
	public float currentCheckpointPosXL5 = 14, currentCheckpointPosYL5 = 3.5f;

	// Keep the game unique fishbone created.
	public int fishboneID = -1;
	public int currentFishbone;

	// Final boss level info
	public bool meetHenri, meetOskar, meetCooper, meetNora, meetNala, meetTika, meetTonks, meetDaisy, meetSheldon, meetAbb, meetSnicker; 
	public int lastLevel = 4;
	public bool finalBoss1Defeated, finalBoss2Defeated, finalBoss3Defeated, doveFlock1, doveFlock2, doveFlock3, finalBoss4Defeated, finalBoss5Defeated;

	// Do cartons tutorial boolean
	public bool dobermanTutorial;
	public bool nora_score,  oskar_ties, nala_cup, henri_book, cooper_book;
	
	/// <summary>
	/// boxedInLevel is set from the scene index in OnLevelWasLoaded; both box flags are saved,
	/// loaded and reset.
	/// </summary>
	public bool boxPicked, boxedInLevel;
	/// <summary>
	/// Picks the dialog text file in NPCDialogManager_v2, where 0, 1 and 2 select the ES, EN and FR
	/// files; Save does not write it.
	/// </summary>
	public int language;
	public float volumeBeforeDeath = 1;

    /// <summary>
    /// Dictionary.Add throws on a key that already exists, so the fill loops below work only
    /// because each instance constructs its dictionaries empty; they also run on a duplicate that
    /// Destroy removes at the end of the frame.
    /// </summary>
    public virtual void Awake () {
		// Check if instance already exists.
		if (gameManager == null)
		{
			// Otherwise keep the instance alive when loading different levels.
			DontDestroyOnLoad(gameObject);
			// Only the first instance becomes the shared one; because the field is static, it
			// keeps pointing at that object across scene loads.
			gameManager = this;
		}
		else if (gameManager != this)
		{
			// Destroy the new instance to avoid GameObject duplication. 
			Destroy(gameObject);
		}

		// Vacuum the state
		for(int i = 0; i < maxFishbones; i++) {
			// Keys 0 to 999, each false, giving 1000 entries.
			this.fishboneState.Add(i, false);
		}
		for(int i=0; i < checkpointsL1; i++) {
			this.checkpointStateL1.Add(i, false);
		}
		for(int i=0; i < checkpointsL2; i++) {
			this.checkpointStateL2.Add(i, false);
		}

		for(int i=0; i < checkpointsL3; i++) {
			this.checkpointStateL3.Add(i, false);
		}
		for(int i=0; i < checkpointsL4; i++) {
			this.checkpointStateL4.Add(i, false);
		}
		for(int i=0; i < checkpointsL5; i++) {
			this.checkpointStateL5.Add(i, false);
		}

	}

	public virtual void Update () {

	}

	/// <summary>
	/// File.Create truncates an existing file, so each call replaces the whole save. The
	/// dictionaries are handed to PlayerData as references and serialized as they stand at this
	/// moment.
	/// </summary>
	public virtual void Save() {
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(Application.persistentDataPath + "/gameInfo.dat");
		PlayerData data = new PlayerData();
		data.lives = lives;
		data.fishbones = fishbones;
		data.fishboneState = fishboneState;
		data.fishbonesL1 = fishbonesL1;
		data.fishbonesL2 = fishbonesL2;
		data.fishbonesL3 = fishbonesL3;
		data.fishbonesL4 = fishbonesL4;
		data.fishbonesL5 = fishbonesL5;
		data.checkpointStateL1 = checkpointStateL1;
		data.checkpointStateL2 = checkpointStateL2;
		data.checkpointStateL3 = checkpointStateL3;
		data.checkpointStateL4 = checkpointStateL4;
		data.checkpointStateL5 = checkpointStateL5;
		data.currentCheckpointPosXL1 = currentCheckpointPosXL1;
		data.currentCheckpointPosYL1 = currentCheckpointPosYL1;
		data.currentCheckpointPosXL2 = currentCheckpointPosXL2;
		data.currentCheckpointPosYL2 = currentCheckpointPosYL2;
		data.currentCheckpointPosXL3 = currentCheckpointPosXL3;
		data.currentCheckpointPosYL3 = currentCheckpointPosYL3;
		data.currentCheckpointPosXL4 = currentCheckpointPosXL4;
		data.currentCheckpointPosYL4 = currentCheckpointPosYL4;
		data.currentCheckpointPosXL5 = currentCheckpointPosXL5;
		data.currentCheckpointPosYL5 = currentCheckpointPosYL5;
		data.meetHenri = meetHenri;
		data.meetOskar = meetOskar;
		data.meetCooper = meetCooper;
		data.meetNora = meetNora;
		data.meetNala = meetNala;
		data.meetTonks = meetTonks;
		data.meetDaisy = meetDaisy;
		data.meetSheldon = meetSheldon;
		data.meetAbb = meetAbb;
		data.meetSnicker = meetSnicker;

    	data.nora_score = nora_score;
    	data.oskar_ties = oskar_ties;
    	data.nala_cup = nala_cup;
    	data.henri_book = henri_book;
    	data.cooper_book = cooper_book;
 		data.finalBoss1Defeated = finalBoss1Defeated;
		data.finalBoss2Defeated = finalBoss2Defeated;
		data.finalBoss3Defeated = finalBoss3Defeated;
		data.finalBoss4Defeated = finalBoss4Defeated;
		data.finalBoss5Defeated = finalBoss5Defeated;

    	data.dobermanTutorial = dobermanTutorial;

		data.doveFlock1 = doveFlock1;
		data.doveFlock2 = doveFlock2;
		data.doveFlock3 = doveFlock3;
		data.boxPicked = boxPicked;
		data.boxedInLevel = boxedInLevel;


		bf.Serialize(file, data);
		file.Close();
	}

	/// <summary>
	/// Does nothing when no save file exists, leaving Awake's defaults in place. Otherwise the
	/// deserialized dictionaries replace the ones Awake built, so their keys come from the file.
	/// </summary>
	public virtual void Load() {
		if(File.Exists(Application.persistentDataPath + "/gameInfo.dat")) {
			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Open(Application.persistentDataPath + "/gameInfo.dat", FileMode.Open);
			PlayerData data = (PlayerData)bf.Deserialize(file);
			file.Close();
			
			lives = data.lives;
			fishbones = data.fishbones;
			fishboneState = data.fishboneState;
			fishbonesL1 = data.fishbonesL1;
			fishbonesL2 = data.fishbonesL2;
			fishbonesL3 = data.fishbonesL3;
			fishbonesL4 = data.fishbonesL4;
			fishbonesL5 = data.fishbonesL5;
			checkpointStateL1 = data.checkpointStateL1;
			checkpointStateL2 = data.checkpointStateL2;
			checkpointStateL3 = data.checkpointStateL3;
			checkpointStateL4 = data.checkpointStateL4;
			checkpointStateL5 = data.checkpointStateL5;
			currentCheckpointPosXL1 = data.currentCheckpointPosXL1;
			currentCheckpointPosYL1 = data.currentCheckpointPosYL1;
			currentCheckpointPosXL2 = data.currentCheckpointPosXL2;
			currentCheckpointPosYL2 = data.currentCheckpointPosYL2;
			currentCheckpointPosXL3 = data.currentCheckpointPosXL3;
			currentCheckpointPosYL3 = data.currentCheckpointPosYL3;
			currentCheckpointPosXL4 = data.currentCheckpointPosXL4;
			currentCheckpointPosYL4 = data.currentCheckpointPosYL4;
			currentCheckpointPosXL5 = data.currentCheckpointPosXL5;
			currentCheckpointPosYL5 = data.currentCheckpointPosYL5;
			meetHenri = data.meetHenri;
			meetOskar = data.meetOskar;
			meetCooper = data.meetCooper;
			meetNora = data.meetNora;
			meetNala = data.meetNala;
			meetTonks = data.meetTonks;
			meetDaisy = data.meetDaisy;
			meetSheldon = data.meetSheldon;
			meetAbb = data.meetAbb;
			meetSnicker = data.meetSnicker;
			nora_score = data.nora_score;
			oskar_ties = data.oskar_ties;
			nala_cup = data.nala_cup;
			henri_book = data.henri_book;
			cooper_book = data.cooper_book;
	        finalBoss1Defeated = data.finalBoss1Defeated;
			finalBoss2Defeated = data.finalBoss2Defeated;
			finalBoss3Defeated = data.finalBoss3Defeated;
			finalBoss4Defeated = data.finalBoss4Defeated;
			finalBoss5Defeated = data.finalBoss5Defeated;
			dobermanTutorial = data.dobermanTutorial;
			doveFlock1 = data.doveFlock1;
			doveFlock2 = data.doveFlock2;
			doveFlock3 = data.doveFlock3;
			boxPicked = data.boxPicked;
			boxedInLevel = data.boxedInLevel;
		}
	}

	/// <summary>
	/// Restores starting values without replacing the dictionaries. The indexer sets each existing
	/// key back to false and would add a key that is missing. The language and volumeBeforeDeath
	/// fields are left as they are.
	/// </summary>
	public virtual void ResetGameManager() {
		lives = 7;
		fishbones = 0;

		for(int i = 0; i < maxFishbones; i++) {
			this.fishboneState[i] = false;
		}

		fishbonesL1 = 0;
		fishbonesL2 = 0;
		fishbonesL3 = 0;
		fishbonesL4 = 0;
		fishbonesL5 = 0;

		for(int i=0; i < checkpointsL1; i++) {
			this.checkpointStateL1[i] = false;
		}

		for(int i=0; i < checkpointsL2; i++) {
			this.checkpointStateL2[i] = false;
		}

		for(int i=0; i < checkpointsL3; i++) {
			this.checkpointStateL3[i] = false;
		}
		
		for(int i=0; i < checkpointsL4; i++) {
			this.checkpointStateL4[i] = false;
		}

		for(int i=0; i < checkpointsL5; i++) {
			this.checkpointStateL5[i] = false;
		}

		// Same (14, 3.5) start position as the field initializers.
		currentCheckpointPosXL1 = 14;
		currentCheckpointPosYL1 = 3.5f;

		currentCheckpointPosXL2 = 14; 
		currentCheckpointPosYL2 = 3.5f;

		currentCheckpointPosXL3 = 14; 
		currentCheckpointPosYL3 = 3.5f;

		currentCheckpointPosXL4 = 14; 
		currentCheckpointPosYL4 = 3.5f;

		currentCheckpointPosXL5 = 14; 
		currentCheckpointPosYL5 = 3.5f;

		meetHenri = false;
		meetOskar = false;
		meetCooper = false;
		meetNora = false;
		meetNala= false;
		meetTonks= false;
		meetDaisy= false;
		meetSheldon= false;
		meetAbb= false;
		meetSnicker= false;
    	nora_score = false;
    	oskar_ties = false;
    	nala_cup = false;
    	henri_book = false;
    	cooper_book = false;
 		finalBoss1Defeated = false;
		finalBoss2Defeated = false;
		finalBoss3Defeated = false;
		finalBoss4Defeated = false;
		finalBoss5Defeated = false;
    	dobermanTutorial = false;
		doveFlock1 = false;
		doveFlock2 = false;
		doveFlock3 = false;
		boxPicked = false;
		boxedInLevel = false;
	}

	/// <summary>
	/// Runs as a coroutine; RetryPianoGameManager starts it on the persistent GameManager, so the
	/// coroutine belongs to an object that survives the reload.
	/// </summary>
	public virtual IEnumerator RestartLevel () {

		// First save data.
		Save();

		// Add fade out.
		GameObject hudCanvas = GameObject.Find ("HUDCanvas");
		// Requires an active object named HUDCanvas with an Animator in the current scene;
		// GameObject.Find returns null otherwise and this call throws.
		hudCanvas.GetComponent<Animator>().SetTrigger ("FadeOut");
		// The scene load starts only after three seconds of scaled game time.
		yield return new WaitForSeconds (3);

		// Transform.Find searches only the HUD canvas's children by name, and the footprints
		// object is activated only when it is found.
		Transform footprints = hudCanvas.transform.Find ("footprints");
		if (footprints)
			footprints.gameObject.SetActive(true);

		// Restart current level with asyncronous level loading.
		async = Application.LoadLevelAsync(Application.loadedLevel);
	}

	/// <summary>
	/// Same save, fade and wait sequence as RestartLevel, but it loads the scene with the given
	/// build index, for example 2, 3 or 7 from the menus, instead of reloading the current one.
	/// </summary>
	public virtual IEnumerator LoadLevel (int level) {
		// First save data.
		Save ();
		
		GameObject hudCanvas = GameObject.Find ("HUDCanvas");
		hudCanvas.GetComponent<Animator> ().SetTrigger ("FadeOut");
		// WaitForSeconds uses scaled time and would not finish at Time.timeScale 0; PauseManager
		// sets the scale back to 1 before it starts this coroutine.
		yield return new WaitForSeconds (3);

		Transform footprints = hudCanvas.transform.Find ("footprints");

		if (footprints)
			footprints.gameObject.SetActive (true);
	
		// Load level with asyncronous level loading.
		async = Application.LoadLevelAsync(level);
	}

	/// <summary>
	/// Unity calls this after each scene load with that scene's build index. The time scale goes
	/// back to 1 so a scene entered from the pause menu runs normally.
	/// </summary>
	public virtual void OnLevelWasLoaded (int level) {
		Time.timeScale = 1;

		// Scenes 2 and 3 show the cursor and every other scene hides it; for example LoadLevel(7)
		// from the retry prompt ends with a hidden cursor.
		switch(level) {
		case 2:
			Cursor.visible = true;
			break;
		case 3:
			Cursor.visible = true;
			break;
		default:
			Cursor.visible = false;
			break;
		}
		
		// Loading any scene other than 2 or 3 destroys an object named MusicPersistance if one
		// exists.
		if (level != 2 && level != 3) {
			if (GameObject.Find ("MusicPersistance")) {
				Destroy (GameObject.Find ("MusicPersistance"));
			}
		} 	

		// Scenes 4 and 5 clear boxedInLevel and scenes 6 and 7 set it; other scenes leave it
		// unchanged.
		if (level == 4)
			boxedInLevel = false;
		if (level == 5)
			boxedInLevel = false;
		if (level == 6)
			boxedInLevel = true;
		if (level == 7)
			boxedInLevel = true;
	}

}
