using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds scenes in code, as Unity's scene files would: the game manager, the cat and the objects around them.</summary>
static class Scene
{
	public static readonly string[] names = { "CultureSelect", "Splash", "StartScreen", "WorldMap", "Level1", "Level2", "Level3", "Level4", "Level5", "FishboneTest" };

	/// <summary>A fresh world whose scene list holds empty scenes, but for index, built by build; index is loaded and its first frame played.</summary>
	public static void Load(int index, Action build)
	{
		Host.Reset();
		Host.dataPath = System.IO.Directory.CreateTempSubdirectory().FullName;
		new[] { "Ground", "Cable", "Slope", "Draggable", "Enemy", "Player", "Hidden" }.CopyTo(Host.layers, 8);
		Host.layers[19] = "InvalidLayer";
		for (int i = 0; i < names.Length; i++) BuildSettings.Add(names[i], i == index ? build : () => { });
		Host.Load(index);
		Host.Step();
	}

	public static T Add<T>(string name, float x = 0, float y = 0) where T : Component, new()
	{
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, y);
		return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
	}

	public static T Child<T>(Component parent, string name, float x = 0, float y = 0) where T : Component, new()
	{
		var c = Add<T>(name);
		c.transform.parent = parent.transform;
		c.transform.localPosition = new Vector3(x, y);
		return c;
	}

	public static GameManager Manager() { return Add<GameManager>("GameManager"); }

	/// <summary>The HUD canvas that GameManager fades, with its hidden footprints.</summary>
	public static Canvas Hud()
	{
		var hud = Add<Canvas>("HUDCanvas");
		hud.gameObject.AddComponent<Animator>();
		Child<Transform>(hud, "footprints").gameObject.SetActive(false);
		return hud;
	}

	public static Button Button(string name) { return Add<Button>(name); }

	/// <summary>A static box collider on a layer with a tag, such as the ground under the cat.</summary>
	public static BoxCollider2D Box(string name, string tag, int layer, float x, float y, float w, float h, bool trigger = false)
	{
		var box = Add<BoxCollider2D>(name, x, y);
		box.size = new Vector2(w, h);
		box.isTrigger = trigger;
		box.gameObject.tag = tag;
		box.gameObject.layer = layer;
		return box;
	}

	public static BoxCollider2D Ground(float width = 200) { return Box("Ground", "Ground", 8, 0, -0.5f, width, 1); }

	/// <summary>The cat as the levels make it, standing on ground at x, with the scene objects it looks up.</summary>
	public static KimchiControl Cat(float x = 0, float y = 0.54f)
	{
		Manager();
		Ground();
		Add<AudioSource>("BackgroundMusic").gameObject.AddComponent<BackgroundMusic>();
		foreach (var name in new[] { "boxBlockedCollider", "ClimbCollider", "hideZoneCollider" }) Add<Transform>(name);
		var hud = Hud();
		var gameOver = Add<Canvas>("GameOverCanvas");
		gameOver.enabled = false;
		gameOver.gameObject.AddComponent<Animator>();
		var cat = Add<KimchiControl>("Kimchi", x, y);
		var go = cat.gameObject;
		go.tag = "Player";
		go.layer = 13;
		go.AddComponent<KimchiUserInput>();
		var health = go.AddComponent<KimchiHealth>();
		var body = go.AddComponent<Rigidbody2D>();
		body.mass = 3;
		var box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(0.73f, 1.06f);
		box.offset = new Vector2(0.0455f, -0.01f);
		go.AddComponent<CircleCollider2D>().enabled = false;
		go.AddComponent<SpringJoint2D>().enabled = false;
		go.AddComponent<Animator>().Play("Base Layer.StandIdle");
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<AudioSource>();
		cat.groundCheck = Child<Transform>(cat, "groundCheck", 0, -0.54f);
		cat.leftGroundCheck = Child<Transform>(cat, "leftGroundCheck", -0.3f, -0.54f);
		cat.rightGroundCheck = Child<Transform>(cat, "rightGroundCheck", 0.3f, -0.54f);
		cat.slopeCheck = Child<Transform>(cat, "slopeCheck", 0, -1.5f);
		cat.dragCheck = Child<Transform>(cat, "dragCheck", 0.9f, 0);
		cat.slashCheck = Child<Transform>(cat, "slashCheck", 0.6f, 0);
		cat.whatIsGround = 1 << 8;
		cat.whatIsCable = 1 << 9;
		cat.whatIsSlope = 1 << 10;
		cat.whatIsEnemy = 1 << 12;
		foreach (var dust in new[] { "DustJump", "DustRun" })
		{
			var prefab = Host.Prefab(dust);
			prefab.AddComponent<FlipGO>();
			if (dust == "DustJump") cat.DustJump = prefab; else cat.DustRun = prefab;
		}
		health.hudCanvas = hud;
		health.gameOverCanvas = gameOver;
		health.damageImage = Add<Image>("DamageImage");
		health.flashDelay = 0.1f;
		health.hurtForce = 100;
		health.miauDamageClips = new[] { new AudioClip("miau") };
		health.exclamation = Host.Prefab("exclamation");
		health.gosht = Host.Prefab("gosht");
		health.poopSplashKimchi = Host.Prefab("poopSplash");
		health.plantPotCrashHang = Host.Prefab("potCrash");
		return cat;
	}

	/// <summary>Loads a scene with the cat on ground at x and whatever more adds (scene 1 keeps the cat where it is put; 4 to 8 are levels).</summary>
	public static KimchiControl WithCat(Action<KimchiControl> more = null, float x = 0, float y = 0.54f, int scene = 1)
	{
		KimchiControl cat = null;
		Load(scene, () => { cat = Cat(x, y); more?.Invoke(cat); });
		return cat;
	}

	public static void StepUntil(Func<bool> done)
	{
		for (int i = 0; i < 500 && !done(); i++) Host.Step();
		Assert.True(done());
	}

	public static Animator Anim(Component c) { return c.GetComponent<Animator>(); }
}
