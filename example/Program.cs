// Does Unity's part for one short session: builds the scenes in code, gives the player's input,
// plays the animator controllers' transitions, and prints what the game's own objects report.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// Creates a named, registered object at world position (x, y), with z left at 0, and returns
	/// the one component it adds; both coordinates default to 0, the origin.
	/// </summary>
	static T Add<T>(string name, float x = 0, float y = 0) where T : Component, new()
	{
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, y);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Returns the new object itself, not a component. The parent is set first and the local
	/// position after, so (x, y) is an offset from the parent: Child(cat, "groundCheck", 0, -0.53f)
	/// on a cat at (0, 0) ends up at (0, -0.53) in the world.
	/// </summary>
	static GameObject Child(Component parent, string name, float x, float y)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	static T Box<T>(string name, float x, float y, float w, float h, int layer, string tag) where T : Component, new()
	{
		var go = new GameObject(name) { tag = tag, layer = layer };
		go.transform.position = new Vector3(x, y);
		go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		// When T is BoxCollider2D, the collider just added is returned rather than adding a second
		// one; for any other T the object carries both the collider and T, as Kimchi and Doberman
		// do.
		return typeof(T) == typeof(BoxCollider2D) ? go.GetComponent<T>() : go.AddComponent<T>();
	}

	/// <summary>The HUD canvas that GameManager fades, with the footprints it shows while loading.</summary>
	static void Hud()
	{
		var hud = Add<Canvas>("HUDCanvas");
		hud.gameObject.AddComponent<Animator>();
		Child(hud, "footprints", 0, 0).SetActive(false);
	}

	static void LanguageScreen()
	{
		Add<GameManager>("GameManager");
		Add<EventSystem>("EventSystem");
		var culture = Add<CultureSelect>("CultureSelect");
		culture.gameObject.AddComponent<AudioSource>();
		culture.spanishButton = Add<Button>("Spanish");
		culture.englishButton = Add<Button>("English");
		culture.frenchButton = Add<Button>("French");
		culture.englishGo = culture.englishButton.gameObject;
	}

	static void StartScreen()
	{
		Add<EventSystem>("EventSystem");
		Hud();
		var ui = Add<UIManagerScript>("UIManager");
		ui.gameObject.AddComponent<AudioSource>();
		ui.newGameButton = Add<Button>("NewGame");
		ui.continueButton = Add<Button>("Continue");
		ui.exitButton = Add<Button>("Exit");
		ui.confirmationCanvas = Add<Canvas>("ConfirmationCanvas");
		ui.confirmationCanvas.enabled = false;
	}

	static void WorldMap()
	{
		var map = Add<WorldMapUIManager_v2>("WorldMapUIManager");
		map.gameObject.AddComponent<AudioSource>();
		map.eventSystem = Add<EventSystem>("EventSystem");
		map.footprints = new GameObject("footprints");
		map.footprints.SetActive(false);
		map.loadingBar = Add<Slider>("LoadingBar");
		map.world1CanvasGroup = Add<CanvasGroup>("World1");
		map.world2Button = Add<Button>("World2");
		map.world3Button = Add<Button>("World3");
		map.world4Button = Add<Button>("World4");
		map.world5Button = Add<Button>("World5");
	}

	static void LevelOne()
	{
		Hud();
		Add<AudioSource>("BackgroundMusic").gameObject.AddComponent<BackgroundMusic>();
		// These three objects carry nothing but a name and a transform.
		foreach (var name in new[] { "boxBlockedCollider", "ClimbCollider", "hideZoneCollider" }) new GameObject(name);
		// Centre -0.5 and height 1 put the ground's top edge at y = 0; layer 8 is the Ground layer
		// named in Main.
		Box<BoxCollider2D>("Ground", 0, -0.5f, 200, 1, 8, "Ground");

		// Kimchi is 1.06 high and centred at y = 0, so its bottom edge is at -0.53, the same
		// height as the three ground checks below; layer 13 is Player.
		var cat = Box<KimchiControl>("Kimchi", 0, 0, 0.73f, 1.06f, 13, "Player");
		cat.gameObject.AddComponent<KimchiUserInput>();
		cat.gameObject.AddComponent<Rigidbody2D>().mass = 3;
		cat.gameObject.AddComponent<CircleCollider2D>().enabled = false;
		cat.gameObject.AddComponent<SpringJoint2D>().enabled = false;
		cat.gameObject.AddComponent<Animator>().Play("Base Layer.StandIdle");
		cat.gameObject.AddComponent<SpriteRenderer>();
		cat.gameObject.AddComponent<AudioSource>();
		var health = cat.gameObject.AddComponent<KimchiHealth>();
		health.hudCanvas = GameObject.Find("HUDCanvas").GetComponent<Canvas>();
		health.gameOverCanvas = Add<Canvas>("GameOverCanvas");
		health.gameOverCanvas.gameObject.AddComponent<Animator>();
		health.gameOverCanvas.enabled = false;
		health.damageImage = Add<Image>("DamageImage");
		health.flashDelay = 0.1f;
		health.exclamation = Host.Prefab("exclamation");
		cat.groundCheck = Child(cat, "groundCheck", 0, -0.53f).transform;
		cat.leftGroundCheck = Child(cat, "leftGroundCheck", -0.3f, -0.53f).transform;
		cat.rightGroundCheck = Child(cat, "rightGroundCheck", 0.3f, -0.53f).transform;
		cat.slopeCheck = Child(cat, "slopeCheck", 0, -1.5f).transform;
		cat.dragCheck = Child(cat, "dragCheck", 0.9f, 0).transform;
		cat.slashCheck = Child(cat, "slashCheck", 0.6f, 0).transform;
		// A mask of the Ground layer alone: 1 << 8 = 256.
		cat.whatIsGround = 1 << 8;
		cat.DustJump = Host.Prefab("DustJump");
		cat.DustJump.AddComponent<FlipGO>();

		// The dog starts at x = 26, midway between its waypoints at 22 and 30, on layer 12
		// (Enemy); centre 0.6 and height 1.2 put its feet on the ground's top at y = 0.
		var dog = Box<Doberman>("Doberman", 26, 0.6f, 1.2f, 1.2f, 12, "Enemy");
		dog.gameObject.AddComponent<Rigidbody2D>();
		dog.gameObject.AddComponent<Animator>().Play("Base Layer.DobermanWalk");
		dog.lineOfSight = Child(dog, "lineOfSight", 6, 0).transform;
		dog.wayPoints = new[] { new GameObject("wayPoint0").transform, new GameObject("wayPoint1").transform };
		dog.wayPoints[0].position = new Vector3(22, 0);
		dog.wayPoints[1].position = new Vector3(30, 0);
		// A mask of the Player layer alone: 1 << 13 = 8192.
		dog.whatIsPlayer = 1 << 13;
	}

	/// <summary>The dog's animator controller: each bool the script sets leads to its state.</summary>
	static void DogController()
	{
		var dog = GameObject.Find("Doberman");
		// Find sees only active objects, so in every scene without an active Doberman this does
		// nothing.
		if (dog == null) return;
		var anim = dog.GetComponent<Animator>();
		// The bools are checked in this fixed order, and every one that is set plays its state and
		// prints a line, so two set bools give two Play calls in one step.
		foreach (var state in new[] { "Bark", "Run", "Walk", "Stunt" })
			if (anim.GetBool(state))
			{
				anim.Play("Base Layer.Doberman" + state);
				Console.WriteLine($"  dog state: {state}");
			}
	}

	static void Play(float seconds)
	{
		// Runs whole steps until Time.time reaches the end, calling the dog controller before each
		// one; how many steps that takes depends on how far Host.Step moves the clock, and the
		// last step can run past end.
		float end = Time.time + seconds;
		while (Time.time < end) { DogController(); Host.Step(); }
	}

	static void Main()
	{
		Host.Reset();
		// Each run gets a new, empty temporary directory as its data path.
		Host.dataPath = System.IO.Directory.CreateTempSubdirectory().FullName;
		// The names fill layer slots 8 to 14: Ground 8, Cable 9, Slope 10, Draggable 11, Enemy 12,
		// Player 13, Hidden 14. These are the numbers Box and the masks in LevelOne rely on.
		new[] { "Ground", "Cable", "Slope", "Draggable", "Enemy", "Player", "Hidden" }.CopyTo(Host.layers, 8);
		// Counting from 0 in the order added, CultureSelect is 0, which Host.Load(0) opens, and
		// Level1 is 4, which LoadAsync(4) asks for; Splash builds an empty scene.
		BuildSettings.Add("CultureSelect", LanguageScreen);
		BuildSettings.Add("Splash", () => { });
		BuildSettings.Add("StartScreen", StartScreen);
		BuildSettings.Add("WorldMap", WorldMap);
		BuildSettings.Add("Level1", LevelOne);

		Host.Load(0);
		Play(0.1f);
		Console.WriteLine($"scene loaded: {Application.loadedLevelName}, selected: {EventSystem.current.currentSelectedGameObject.name}");
		GameObject.Find("CultureSelect").GetComponent<CultureSelect>().SetLanguage(1);
		Play(0.1f);
		Console.WriteLine($"language: {GameManager.gameManager.language}; scene loaded: {Application.loadedLevelName}");

		GameObject.Find("UIManager").GetComponent<UIManagerScript>().NewGame();
		Play(3.2f);
		Console.WriteLine($"New Game; scene loaded: {Application.loadedLevelName}");

		GameObject.Find("WorldMapUIManager").GetComponent<WorldMapUIManager_v2>().LoadAsync(4);
		Play(0.1f);
		Console.WriteLine($"world 1; scene loaded: {Application.loadedLevelName}, lives: {GameManager.gameManager.lives}");

		// The cat is found by the Player tag that Box gave Kimchi.
		var cat = GameObject.FindWithTag("Player");
		cat.GetComponent<Animator>().Play("Base Layer.Locomotion");
		// Horizontal stays at 1 for the next three seconds of play, taking the cat from x = 0
		// toward the dog's patrol between 22 and 30, and is released before the printout.
		Host.Axis("Horizontal", 1);
		Console.WriteLine($"the cat runs right from x = {cat.transform.position.x:F1}");
		Play(3);
		Host.Axis("Horizontal", 0);
		Console.WriteLine($"caught at x = {cat.transform.position.x:F1}; lives: {GameManager.gameManager.lives}");
		Play(5.5f);
		// The cat is looked up again instead of reusing cat, because a reload runs LevelOne anew
		// and builds another Kimchi.
		Console.WriteLine($"level restarted: {Application.loadedLevelName}, cat at x = {GameObject.FindWithTag("Player").transform.position.x:F1}, lives: {GameManager.gameManager.lives}");
	}
}
