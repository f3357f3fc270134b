/*
 * Each test builds a scene in code through Scene.Load, which resets the Host and points the data
 * path at a new temporary folder, so no test sees another test's saves. GameManager.gameManager is
 * the state shared across scenes: tests set its fields, save or load it, and then check what the
 * menus did with it. The StartScreen, WorldMap and Pause helpers build a scene's objects, wire the
 * component under test and return it. Host.Step and Host.Seconds advance frames and time, so
 * fades, coroutines and delayed scene loads run before the asserts.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void LanguageScreenSelectsEnglishThenStoresTheChoiceAndLoadsTheStartScreen()
	{
		// Scene.Load runs the build callback while it loads scene 0, so this is set before the
		// first assert.
		CultureSelect culture = null;
		Scene.Load(0, () =>
		{
			// The cursor is hidden first so that the assert below shows the culture screen turning
			// it on.
			Cursor.visible = false;
			Scene.Manager();
			Scene.Add<EventSystem>("EventSystem");
			culture = Scene.Add<CultureSelect>("CultureSelect");
			culture.gameObject.AddComponent<AudioSource>();
			culture.buttonFx = new AudioClip("click");
			culture.spanishButton = Scene.Button("Spanish");
			culture.englishButton = Scene.Button("English");
			culture.frenchButton = Scene.Button("French");
			culture.englishGo = culture.englishButton.gameObject;
		});
		Assert.True(Cursor.visible);
		Assert.Same(culture.englishGo, EventSystem.current.currentSelectedGameObject);

		// French() should move the selection to the French button and play the click through the
		// AudioSource added above.
		culture.French();
		Assert.Same(culture.frenchButton.gameObject, EventSystem.current.currentSelectedGameObject);
		Assert.True(culture.GetComponent<AudioSource>().isPlaying);

		culture.SetLanguage(2);
		// The asserts expect the stored language and the StartScreen load only after one more
		// frame.
		Host.Step();
		Assert.Equal(2, GameManager.gameManager.language);
		Assert.Equal("StartScreen", Application.loadedLevelName);
	}

	/// <summary>
	/// The save callback edits the fresh manager, and the result is written to disk before the rest
	/// of the scene exists, so the start screen reads that state when it starts. With no callback
	/// nothing is saved, which is the no-save path of NewGame.
	/// </summary>
	static UIManagerScript StartScreen(System.Action<GameManager> save = null, params string[] images)
	{
		UIManagerScript ui = null;
		Scene.Load(2, () =>
		{
			var manager = Scene.Manager();
			if (save != null) { save(manager); manager.Save(); }
			Scene.Add<EventSystem>("EventSystem");
			Scene.Hud();
			// Names ending in "highlight" start as visible Images, names with a capital first
			// letter become hidden SpriteRenderers, and the rest become hidden Images. For
			// example, "Tika" is a hidden sprite, "pinata" is a hidden image and
			// "pinata_highlight" is a visible image, so the asserts show what the screen switched.
			foreach (var name in images)
				if (name.EndsWith("highlight")) Scene.Add<Image>(name);
				else if (char.IsUpper(name[0])) Scene.Add<SpriteRenderer>(name).enabled = false;
				else Scene.Add<Image>(name).enabled = false;
			ui = Scene.Add<UIManagerScript>("UIManager");
			ui.gameObject.AddComponent<AudioSource>();
			ui.newGameButton = Scene.Button("NewGame");
			ui.continueButton = Scene.Button("Continue");
			ui.exitButton = Scene.Button("Exit");
			ui.yesGo = Scene.Button("Yes").gameObject;
			ui.newGameGo = ui.newGameButton.gameObject;
			ui.confirmationCanvas = Scene.Add<Canvas>("Confirmation");
			ui.confirmationCanvas.enabled = false;
		});
		return ui;
	}

	/// <summary>
	/// Checks the Image first and falls back to the SpriteRenderer, so the named object must exist
	/// and have one of the two.
	/// </summary>
	static bool Shown(string name)
	{
		var go = GameObject.Find(name);
		return go.GetComponent<Image>() != null ? go.GetComponent<Image>().enabled : go.GetComponent<SpriteRenderer>().enabled;
	}

	[Fact]
	public void StartScreenShowsWhatTheSaveHolds()
	{
		StartScreen(m =>
		{
			m.nora_score = m.finalBoss1Defeated = true;
			m.meetTonks = m.meetDaisy = m.meetSheldon = m.meetAbb = m.meetSnicker = true;
			// Five levels of 200 each make 1000 fishbones; together with all five caged animals,
			// the test expects this to mark Tika as met.
			m.fishbonesL1 = m.fishbonesL2 = m.fishbonesL3 = m.fishbonesL4 = m.fishbonesL5 = 200;
		}, "score_Nora", "score_Nora_highlight", "Tika", "TikaShadow", "Tonks", "TonksShadow", "Daisy", "DaisyShadow", "Sheldon", "SheldonShadow",
			"Abb", "AbbShadow1", "AbbShadow2", "Snicker", "shelves_scratches", "piano_pot_scratches", "pinata", "pinata_highlight");
		Assert.Equal("NewGame", EventSystem.current.currentSelectedGameObject.name);
		Assert.True(GameManager.gameManager.meetTika);
		foreach (var shown in new[] { "score_Nora", "Tika", "TikaShadow", "Snicker", "AbbShadow2", "piano_pot_scratches", "pinata" }) Assert.True(Shown(shown), shown);
		// Both highlights were created visible, so these asserts show that the screen hid them.
		Assert.False(Shown("score_Nora_highlight"));
		Assert.False(Shown("pinata_highlight"));
	}

	[Fact]
	public void TikaNeedsAllFiveCagedAnimalsAndThePinataExactlyAThousandFishbones()
	{
		// Snicker is missing and there are 999 fishbones, one short of 1000, so Tika stays unmet;
		// Tonks is still shown because meetTonks is set.
		StartScreen(m => { m.meetTonks = m.meetDaisy = m.meetSheldon = m.meetAbb = true; m.fishbonesL1 = 999; },
			"Tika", "Tonks", "TonksShadow", "Daisy", "DaisyShadow", "Sheldon", "SheldonShadow", "Abb", "AbbShadow1", "AbbShadow2", "pinata");
		Assert.False(GameManager.gameManager.meetTika);
		Assert.False(Shown("Tika"));
		Assert.False(Shown("pinata"));
		Assert.True(Shown("Tonks"));
	}

	[Fact]
	public void NewGameWithoutSaveLoadsTheMapAfterTheFade()
	{
		var ui = StartScreen();
		ui.NewGame();
		Assert.True(GameObject.Find("HUDCanvas").GetComponent<Animator>().GetBool("FadeOut"));
		// The file lands in the temporary folder that Scene.Load set up.
		Assert.True(File.Exists(Application.persistentDataPath + "/gameInfo.dat"));
		// The map loads between 2.9 and 3.1 seconds after NewGame, after the HUD fade.
		Host.Seconds(2.9f);
		Assert.Equal(2, Application.loadedLevel);
		Host.Seconds(0.2f);
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void NewGameOverASaveAsksThenNoClosesAndYesResetsAndLoadsTheMap()
	{
		// Saving any state creates a save file, so NewGame must ask for confirmation instead of
		// starting.
		var ui = StartScreen(m => m.lives = 2);
		ui.NewGame();
		Assert.True(ui.confirmationCanvas.enabled);
		Assert.False(ui.newGameButton.interactable || ui.continueButton.interactable || ui.exitButton.interactable);
		Assert.Same(ui.yesGo, EventSystem.current.currentSelectedGameObject);
		// While the dialog is open, QuitSelect leaves the selection on Yes; after No it moves the
		// selection to Exit.
		ui.QuitSelect();
		Assert.Same(ui.yesGo, EventSystem.current.currentSelectedGameObject);

		ui.No();
		Assert.False(ui.confirmationCanvas.enabled);
		Assert.True(ui.newGameButton.interactable && ui.continueButton.interactable && ui.exitButton.interactable);
		Assert.Same(ui.newGameGo, EventSystem.current.currentSelectedGameObject);
		ui.QuitSelect();
		Assert.Same(ui.exitButton.gameObject, EventSystem.current.currentSelectedGameObject);
		ui.Deselect();
		Assert.Null(EventSystem.current.currentSelectedGameObject);

		ui.NewGame();
		ui.Yes();
		// Yes resets lives to the starting 7 before the map loads.
		Assert.Equal(7, GameManager.gameManager.lives);
		Host.Seconds(3.1f);
		Assert.Equal(3, Application.loadedLevel);
		// Setting lives to 1 and then loading shows that the reset was written to disk and not
		// only kept in memory.
		GameManager.gameManager.lives = 1;
		GameManager.gameManager.Load();
		Assert.Equal(7, GameManager.gameManager.lives);
	}

	[Fact]
	public void ContinueLoadsTheSaveAndTheMapAndQuitQuitsAfterASecond()
	{
		var ui = StartScreen(m => m.lives = 3);
		// The in-memory 7 differs from the saved 3, so the assert shows that Continue reads the
		// file.
		GameManager.gameManager.lives = 7;
		ui.Continue();
		Assert.Equal(3, GameManager.gameManager.lives);
		ui.Quit();
		// The quit flag must appear between 0.9 and 1.1 seconds.
		Host.Seconds(0.9f);
		Assert.False(Host.quit);
		Host.Seconds(0.2f);
		Assert.True(Host.quit);
		Host.Seconds(2);
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void SaveWritesEveryFieldThatLoadReadsBackAndResetRestoresTheStart()
	{
		Scene.Load(0, () => Scene.Manager());
		var m = GameManager.gameManager;
		// The temporary folder holds no save, so Load leaves the starting 7 lives.
		m.Load();
		Assert.Equal(7, m.lives);
		m.lives = 3; m.fishbonesL4 = 42; m.fishboneState[17] = true; m.checkpointStateL3[2] = true;
		m.currentCheckpointPosXL5 = 80; m.meetSnicker = m.nala_cup = m.finalBoss5Defeated = m.dobermanTutorial = m.doveFlock2 = m.boxPicked = m.boxedInLevel = true;
		m.Save();
		// Reset restores the start values (7 lives, checkpoint x 14, flags off) without touching
		// the file, which the Load below proves.
		m.ResetGameManager();
		Assert.Equal(7, m.lives);
		Assert.False(m.fishboneState[17] || m.checkpointStateL3[2] || m.meetSnicker || m.boxPicked);
		Assert.Equal(14, m.currentCheckpointPosXL5);

		m.Load();
		Assert.Equal(3, m.lives);
		Assert.Equal(42, m.fishbonesL4);
		Assert.True(m.fishboneState[17] && m.checkpointStateL3[2]);
		Assert.Equal(80, m.currentCheckpointPosXL5);
		Assert.True(m.meetSnicker && m.nala_cup && m.finalBoss5Defeated && m.dobermanTutorial && m.doveFlock2 && m.boxPicked && m.boxedInLevel);
	}

	[Fact]
	public void OneGameManagerLivesAcrossScenesAndASecondIsDestroyed()
	{
		Scene.Load(0, () => Scene.Manager());
		var first = GameManager.gameManager;
		// The manager should start with 1000 fishbone flags and 5 checkpoints per level.
		Assert.Equal(1000, first.fishboneState.Count);
		Assert.Equal(5, first.checkpointStateL4.Count);
		var second = Scene.Manager();
		Application.LoadLevel(2);
		Host.Step();
		// Unity's overloaded == reports a destroyed object as null, so this shows that the
		// duplicate manager was destroyed on the scene change.
		Assert.True(second == null);
		Assert.True(first != null);
		Assert.Same(first, GameManager.gameManager);
	}

	[Fact]
	public void RestartLevelSavesFadesShowsTheFootprintsAndReloads()
	{
		// Scene 5 is Level2, so fishbonesL2 is this level's count.
		Scene.Load(5, () => { Scene.Manager(); Scene.Hud(); });
		GameManager.gameManager.fishbonesL2 = 5;
		GameManager.gameManager.StartCoroutine(GameManager.gameManager.RestartLevel());
		Host.Seconds(3);
		// GameObject.Find skips inactive objects, and Hud creates the footprints inactive, so
		// finding them shows that RestartLevel turned them on.
		Assert.True(GameObject.Find("footprints") != null);
		Host.Step(2);
		Assert.Equal(5, Application.loadedLevel);
		Assert.Null(GameObject.Find("footprints"));
		GameManager.gameManager.fishbonesL2 = 0;
		// Clearing the count and then loading it back shows that RestartLevel saved before
		// reloading.
		GameManager.gameManager.Load();
		Assert.Equal(5, GameManager.gameManager.fishbonesL2);
	}

	[Fact]
	public void LoadedScenesSetTimeCursorMusicAndTheBoxRule()
	{
		// DontDestroyOnLoad keeps the music object through the map load; the test expects Level3
		// (scene 6) to remove it.
		Scene.Load(2, () => { Scene.Manager(); Object.DontDestroyOnLoad(new GameObject("MusicPersistance")); });
		// Set to 0.5 to show that loading the map resets time to normal speed.
		Time.timeScale = 0.5f;
		Application.LoadLevel(3);
		Host.Step();
		Assert.Equal(1, Time.timeScale);
		Assert.True(Cursor.visible);
		Assert.NotNull(GameObject.Find("MusicPersistance"));
		Application.LoadLevel(6);
		Host.Step(2);
		Assert.False(Cursor.visible);
		Assert.Null(GameObject.Find("MusicPersistance"));
		// Level3 should set boxedInLevel and Level2 should clear it.
		Assert.True(GameManager.gameManager.boxedInLevel);
		Application.LoadLevel(5);
		Host.Step();
		Assert.False(GameManager.gameManager.boxedInLevel);
	}

	/// <summary>
	/// boss1Beaten is set on the manager before the map starts, and both world panels begin hidden
	/// at alpha 0.
	/// </summary>
	static WorldMapUIManager_v2 WorldMap(bool boss1Beaten)
	{
		WorldMapUIManager_v2 map = null;
		Scene.Load(3, () =>
		{
			Scene.Manager().finalBoss1Defeated = boss1Beaten;
			map = Scene.Add<WorldMapUIManager_v2>("WorldMap");
			map.gameObject.AddComponent<AudioSource>();
			map.eventSystem = Scene.Add<EventSystem>("EventSystem");
			map.footprints = new GameObject("footprints");
			map.footprints.SetActive(false);
			map.loadingBar = Scene.Add<Slider>("LoadingBar");
			map.world1CanvasGroup = Scene.Add<CanvasGroup>("World1");
			map.world2CanvasGroup = Scene.Add<CanvasGroup>("World2");
			map.world1CanvasGroup.alpha = map.world2CanvasGroup.alpha = 0;
			map.world2Button = Scene.Button("World2Button");
			map.world3Button = Scene.Button("World3Button");
			map.world4Button = Scene.Button("World4Button");
			map.world5Button = Scene.Button("World5Button");
		});
		return map;
	}

	[Fact]
	public void WorldMapOpensTheNextWorldOnlyAfterItsBossAndTogglesPanels()
	{
		var map = WorldMap(false);
		Assert.False(map.world2Button.interactable);
		// With world 1's boss unbeaten, world 2's panel must not open, while world 1's panel
		// toggles: first call shows it, second hides it.
		map.BeginMenu(2);
		Assert.Equal(0, map.world2CanvasGroup.alpha);
		map.BeginMenu(2);
		map.BeginMenu(1);
		Assert.Equal(1, map.world1CanvasGroup.alpha);
		map.BeginMenu(1);
		Assert.Equal(0, map.world1CanvasGroup.alpha);

		map = WorldMap(true);
		Assert.True(map.world2Button.interactable);
		// Only boss 1 is beaten, so world 3 stays locked.
		Assert.False(map.world3Button.interactable);
		map.BeginMenu(2);
		Assert.Equal(1, map.world2CanvasGroup.alpha);
	}

	[Fact]
	public void LoadAsyncFillsTheBarAndResetsTheCheckpointsOfABeatenWorldOnly()
	{
		var map = WorldMap(true);
		var m = GameManager.gameManager;
		m.lives = 2;
		m.currentCheckpointPosXL1 = m.currentCheckpointPosXL2 = 60;
		m.checkpointStateL1[1] = m.checkpointStateL2[1] = true;
		// Scene 5 is Level2 and its boss is unbeaten, so its checkpoints survive while lives are
		// reset to 7 and input is blocked.
		map.LoadAsync(5);
		Assert.Equal(60, m.currentCheckpointPosXL2);
		Assert.True(m.checkpointStateL2[1]);
		Assert.True(map.footprints.activeSelf);
		Assert.False(map.eventSystem.enabled);
		Assert.Equal(7, m.lives);
		Host.Step(2);
		Assert.Equal(0.9f, map.loadingBar.value);
		Assert.Equal(5, Application.loadedLevel);

		map = WorldMap(true);
		m = GameManager.gameManager;
		m.currentCheckpointPosXL1 = 60;
		m.checkpointStateL1[1] = true;
		// Scene 4 is Level1 and boss 1 is beaten, so its checkpoint x returns to 14 and its flags
		// clear.
		map.LoadAsync(4);
		Assert.Equal(14, m.currentCheckpointPosXL1);
		Assert.False(m.checkpointStateL1[1]);
	}

	[Fact]
	public void WorldMapFiguresShowFishbonesItemsAndTheClearedMark()
	{
		WorldMapScoreManager one = null, two = null;
		Scene.Load(3, () =>
		{
			var m = Scene.Manager();
			// Level 1 has all fishbones, its animal, its item and its boss, so it counts as
			// cleared. Level 2 lacks its item, so it does not.
			m.fishbonesL1 = 200; m.meetTonks = m.henri_book = m.finalBoss1Defeated = true;
			m.fishbonesL2 = 200; m.meetDaisy = true; m.finalBoss2Defeated = true;
			foreach (var level in new[] { 1, 2 })
			{
				var score = Scene.Add<WorldMapScoreManager>("Score" + level);
				score.level = level;
				score.fishboneText = Scene.Add<Text>("fish");
				score.cageText = Scene.Add<Text>("cage");
				score.specialItemText = Scene.Add<Text>("item");
				// The preset text should stay unchanged when a level's item is missing.
				score.specialItemText.text = "0 / 1";
				score.levelCleared = Scene.Add<Text>("cleared");
				score.levelCleared.enabled = false;
				if (level == 1) one = score; else two = score;
			}
		});
		Assert.Equal("200 / 200", one.fishboneText.text);
		Assert.Equal("1 / 1", one.cageText.text);
		Assert.Equal("1 / 1", one.specialItemText.text);
		Assert.True(one.levelCleared.enabled);
		Assert.Equal("1 / 1", two.cageText.text);
		Assert.Equal("0 / 1", two.specialItemText.text);
		Assert.False(two.levelCleared.enabled);
	}

	[Fact]
	public void HudShowsTheLevelsFishbonesAndTheLives()
	{
		Text fish = null, lives = null;
		Scene.Load(6, () =>
		{
			// Scene 6 is Level3, so the HUD reads fishbonesL3 and shows "x 12", and the default 7
			// lives give "x 7".
			Scene.Manager().fishbonesL3 = 12;
			fish = Scene.Add<Text>("Fishbones");
			fish.gameObject.AddComponent<ScoreManager>();
			lives = Scene.Add<Text>("Lives");
			lives.gameObject.AddComponent<LivesManager>();
		});
		Assert.Equal("x 12", fish.text);
		Assert.Equal("x 7", lives.text);
	}

	static PauseManager Pause()
	{
		PauseManager pause = null;
		Scene.Load(4, () =>
		{
			// Scene.Cat supplies the manager, HUD and player that the pause screen needs.
			Scene.Cat();
			Scene.Add<EventSystem>("EventSystem");
			pause = Scene.Add<PauseManager>("PauseCanvas");
			pause.gameObject.AddComponent<Canvas>().enabled = false;
			pause.resumeButton = Scene.Button("Resume");
			pause.quitButton = Scene.Button("Quit");
			pause.resumeGO = pause.resumeButton.gameObject;
		});
		return pause;
	}

	[Fact]
	public void EscapePausesAndResumes()
	{
		var pause = Pause();
		var input = GameObject.FindWithTag("Player").GetComponent<KimchiUserInput>();
		Host.Press(KeyCode.Escape);
		Host.Step();
		Assert.True(pause.GetComponent<Canvas>().enabled);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Cursor.visible);
		Assert.False(input.enabled);
		Assert.Equal(Navigation.Mode.Explicit, pause.resumeButton.navigation.mode);
		Assert.Same(pause.resumeGO, EventSystem.current.currentSelectedGameObject);

		// The joystick start button should toggle the pause off, just as Escape toggled it on.
		Host.Press(KeyCode.JoystickButton7);
		Host.Step();
		Assert.False(pause.GetComponent<Canvas>().enabled);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Cursor.visible);
		Assert.True(input.enabled);
		Assert.Equal(Navigation.Mode.None, pause.quitButton.navigation.mode);
		Assert.Null(EventSystem.current.currentSelectedGameObject);
	}

	[Fact]
	public void PauseKeepsInputThatWasAlreadyOffAndItsButtonsLoadScenes()
	{
		var pause = Pause();
		var input = GameObject.FindWithTag("Player").GetComponent<KimchiUserInput>();
		// Input that was already off stays off through pause and resume, so pausing restores only
		// what it disabled.
		input.enabled = false;
		pause.Pause();
		pause.Pause();
		Assert.False(input.enabled);

		pause.Pause();
		// Leaving from pause should restore normal time and lock the buttons while the start menu
		// loads.
		pause.LoadStartMenu();
		Assert.Equal(1, Time.timeScale);
		Assert.False(pause.resumeButton.interactable || pause.quitButton.interactable);
		Host.Seconds(3.1f);
		Assert.Equal(2, Application.loadedLevel);

		pause = Pause();
		pause.Quit();
		Host.Seconds(3.1f);
		Assert.Equal(3, Application.loadedLevel);
	}
}
