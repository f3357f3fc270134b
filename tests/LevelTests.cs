/*
 * Checks level scripts (trigger zones, dialogs, the piano minigame, controller prompts, fishbones,
 * shadows and the camera) by building small scenes and stepping the host. MoveCat teleports the
 * cat with zero velocity and steps twice, and Trigger creates a trigger box carrying a chosen
 * component. Most zone tests pair the two to move the cat in and out of a zone. Many checks read
 * shared state such as GameManager.gameManager, PianoErrors.errors and EventSystem.current, so
 * values set before Load and the order of calls matter.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Places the cat at height 0.54 and zeroes its velocity so it stays where it was put, then
	/// steps twice so zone scripts can react before the caller checks them.
	/// </summary>
	static void MoveCat(KimchiControl cat, float x)
	{
		cat.transform.position = new Vector3(x, 0.54f);
		cat.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		Host.Step(2);
	}

	/// <summary>
	/// Creates a box of width w and height 1 at (x, 0.5), passing the same true flag as the other
	/// trigger boxes here, and adds T to that box's object.
	/// </summary>
	static T Trigger<T>(string name, float x, float w = 1, string tag = "Untagged") where T : Component, new()
	{
		return Scene.Box(name, tag, 0, x, 0.5f, w, 1, true).gameObject.AddComponent<T>();
	}

	[Fact]
	public void ACementBagOnTheLidOpensTheSewer()
	{
		// A cement bag falling onto the solid lid destroys both the lid and itself. It enables the
		// open-lid sprite and plays a one-shot clip named sewer.
		SewerTop lid = null;
		GameObject bag = null;
		SpriteRenderer open = null;
		Scene.Load(1, () =>
		{
			open = Scene.Add<SpriteRenderer>("tapadera_abierta");
			open.enabled = false;
			lid = Scene.Box("Lid", "Untagged", 8, 0, 0, 2, 0.5f).gameObject.AddComponent<SewerTop>();
			lid.sewerFx = new AudioClip("sewer");
			bag = Scene.Box("Bag", "CementBag", 0, 0, 2, 0.5f, 0.5f).gameObject;
			bag.AddComponent<Rigidbody2D>();
		});
		Scene.StepUntil(() => lid == null);
		Assert.True(bag == null);
		Assert.True(open.enabled);
		Assert.Equal("sewer", GameObject.Find("One shot audio").GetComponent<AudioSource>().clip.name);
	}

	[Fact]
	public void FiveSecondsWithTikaPlayHerClipAndLeavingStartsTheTimeAgain()
	{
		// After staying 3 s, leaving and returning, the trigger still exists 4 s later. The 3 + 4
		// = 7 s would have passed five seconds had the count not restarted. The trigger is
		// destroyed later, playing the tika clip.
		StayTime tika = null;
		var cat = Scene.WithCat(c => { tika = Trigger<StayTime>("Tika", 0); tika.tikaClip = new AudioClip("tika"); });
		Host.Seconds(3);
		MoveCat(cat, 10);
		MoveCat(cat, 0);
		Host.Seconds(4);
		Assert.True(tika != null);
		Scene.StepUntil(() => tika == null);
		Assert.Equal("tika", GameObject.Find("One shot audio").GetComponent<AudioSource>().clip.name);
	}

	[Fact]
	public void TheRampSoundsWhileTheCatIsOnIt()
	{
		// The ramp sound plays right after load because the cat starts inside the ramp, and it
		// stops once the cat moves to 10.
		SonidoRampa ramp = null;
		var cat = Scene.WithCat(c => { ramp = Trigger<SonidoRampa>("Ramp", 0); ramp.gameObject.AddComponent<AudioSource>(); ramp.fxRampa = new AudioClip("ramp"); });
		Assert.True(ramp.GetComponent<AudioSource>().isPlaying);
		Assert.Same(ramp.fxRampa, ramp.GetComponent<AudioSource>().clip);
		MoveCat(cat, 10);
		Assert.False(ramp.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void TheElevatorScrollsItsTextureAndMarksTheCatInLift()
	{
		ElevatorParallax wall = null;
		Rigidbody2D lift = null;
		// With the lift rising at 2, the wall's texture y offset is -0.5 after 0.98 s. Reversing
		// to -2 for 1 s brings the offset back to 0, and the InLift flag set on load clears when
		// the cat leaves.
		var cat = Scene.WithCat(c =>
		{
			Trigger<SetInLiftParam>("Lift", 0);
			lift = Scene.Add<Rigidbody2D>("Elevator", 0, -5);
			lift.isKinematic = true;
			lift.velocity = new Vector2(0, 2);
			wall = Scene.Add<Renderer>("Wall").gameObject.AddComponent<ElevatorParallax>();
			wall.elevator = lift.gameObject;
		});
		Assert.True(Scene.Anim(cat).GetBool("InLift"));
		Host.Seconds(0.98f);
		Assert.Equal(-0.5f, wall.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").y, 3);
		lift.velocity = new Vector2(0, -2);
		Host.Seconds(1);
		Assert.Equal(0, wall.offset, 3);
		MoveCat(cat, 10);
		Assert.False(Scene.Anim(cat).GetBool("InLift"));
	}

	/// <summary>
	/// Creates a trigger circle tagged Focus at the cat's height with gravity off, carrying Chase.
	/// </summary>
	static Chase Focus(float x)
	{
		var focus = Scene.Add<CircleCollider2D>("Focus", x, 0.54f);
		focus.isTrigger = true;
		focus.gameObject.tag = "Focus";
		focus.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
		return focus.gameObject.AddComponent<Chase>();
	}

	[Fact]
	public void TheFocusFollowsTheCatAndReachingItIsSeen()
	{
		Chase focus = null;
		var cat = Scene.WithCat(c => focus = Focus(4));
		Host.Step();
		// After one step the focus moves toward the cat at its own speed. Touching the cat leaves
		// lives at 6 and turns off the cat's input.
		Assert.Equal(-focus.speed, focus.GetComponent<Rigidbody2D>().velocity.x, 3);
		Scene.StepUntil(() => GameManager.gameManager.lives == 6);
		Assert.False(cat.GetComponent<KimchiUserInput>().enabled);
	}

	[Fact]
	public void AStopZoneHaltsTheFocusAndGoesAway()
	{
		Chase focus = null;
		StopFocus stop = null;
		// The stop zone at 2.5 lies between the focus at 4 and the cat. It is destroyed once the
		// focus reaches it, the focus is then disabled and still, and lives read 7 a second later.
		Scene.WithCat(c => { focus = Focus(4); stop = Trigger<StopFocus>("Stop", 2.5f, 0.5f); });
		Scene.StepUntil(() => stop == null);
		Assert.False(focus.enabled);
		Assert.Equal(Vector2.zero, focus.GetComponent<Rigidbody2D>().velocity);
		Host.Seconds(1);
		Assert.Equal(7, GameManager.gameManager.lives);
	}

	[Fact]
	public void PanelsShowWhileTheCatIsInside()
	{
		ShowPanel panel = null;
		ShowTalkPanel talk = null;
		ShowButtonTrigger button = null;
		PopUpManager popUp = null;
		// All four zones overlap the cat at load. The panel and button show, and the pop-up button
		// becomes active and selected in the EventSystem, while the talk canvas stays hidden
		// because meetTonks is not yet set.
		var cat = Scene.WithCat(c =>
		{
			Scene.Add<EventSystem>("EventSystem");
			panel = Trigger<ShowPanel>("Panel", 0);
			panel.canvas = Scene.Add<Canvas>("PanelCanvas");
			talk = Trigger<ShowTalkPanel>("Talk", 0);
			talk.canvas = Scene.Add<Canvas>("TalkCanvas");
			button = Trigger<ShowButtonTrigger>("Henri", 0);
			button.button = Scene.Button("Play");
			popUp = Trigger<PopUpManager>("PopUp", 0);
			popUp.popUpButton = new GameObject("PopUpButton");
			foreach (var b in new Behaviour[] { panel.canvas, talk.canvas, button.button }) b.enabled = false;
			popUp.popUpButton.SetActive(false);
		});
		Assert.True(panel.canvas.enabled);
		Assert.False(talk.canvas.enabled);
		Assert.True(button.button.enabled);
		Assert.True(popUp.popUpButton.activeSelf);
		Assert.Same(popUp.popUpButton, EventSystem.current.currentSelectedGameObject);

		// Leaving hides the panel, button and pop-up and clears the selection. Returning with
		// meetTonks true shows the talk canvas.
		MoveCat(cat, 10);
		Assert.False(panel.canvas.enabled || button.button.enabled || popUp.popUpButton.activeSelf);
		Assert.Null(EventSystem.current.currentSelectedGameObject);
		GameManager.gameManager.meetTonks = true;
		MoveCat(cat, 0);
		Assert.True(talk.canvas.enabled);
	}

	[Fact]
	public void SecretPassagesShowTheirSpritesAndZoomTheCamera()
	{
		SpriteRenderer inside1 = null, inside2 = null, cage = null;
		Canvas canvas1 = null;
		Camera camera = null;
		// The zoom objects are created disabled under the names that the later GameObject.Find
		// calls expect, and the camera is tagged MainCamera.
		var cat = Scene.WithCat(c =>
		{
			camera = Scene.Add<Camera>("Camera");
			camera.tag = "MainCamera";
			camera.gameObject.AddComponent<SmoothCameraTest>();
			Scene.Add<ZoomIn>("ZoomInSecretPassage").enabled = false;
			Scene.Add<ZoomInOut>("ZoomInOutSecretPassage").enabled = false;
			cage = Scene.Add<SpriteRenderer>("Cage");
			var one = Trigger<SecretPassage1Exit>("Passage1", 10);
			inside1 = Scene.Child<SpriteRenderer>(one, "Inside");
			one.catNameCanvas = canvas1 = Scene.Add<Canvas>("Name1");
			var two = Trigger<SecretPassage2Exits>("Passage2", 20);
			inside2 = Scene.Child<SpriteRenderer>(two, "Inside");
			two.catNameCanvas = Scene.Add<Canvas>("Name2");
		});
		// Passage 1 at 10 shows its inside sprite, the cage and the name canvas, and enables
		// ZoomIn. A second later the camera size is between 3 and 5, and leaving reverses all of
		// it.
		MoveCat(cat, 10);
		Assert.True(inside1.enabled && cage.enabled && canvas1.enabled);
		Assert.True(GameObject.Find("ZoomInSecretPassage").GetComponent<ZoomIn>().enabled);
		Host.Seconds(1);
		Assert.InRange(camera.orthographicSize, 3, 5);
		MoveCat(cat, 0);
		Assert.False(inside1.enabled || cage.enabled || canvas1.enabled);
		Assert.False(GameObject.Find("ZoomInSecretPassage").GetComponent<ZoomIn>().enabled);

		// Passage 2 at 20 zooms to between 3 and 4, and leaving restores size 5.4.
		MoveCat(cat, 20);
		Assert.True(inside2.enabled);
		Host.Seconds(1);
		Assert.InRange(camera.orthographicSize, 3, 4);
		MoveCat(cat, 0);
		Assert.False(inside2.enabled);
		Assert.Equal(5.4f, camera.orthographicSize, 3);
	}

	/// <summary>
	/// Builds a Text with a Typer bound to it; both dialog tests use it.
	/// </summary>
	static Typer Typer()
	{
		var typer = Scene.Add<Text>("DialogText").gameObject.AddComponent<Typer>();
		typer.textComp = typer.GetComponent<Text>();
		return typer;
	}

	[Fact]
	public void ADialogOpensTypesItsMessageAndTheNextCallClosesIt()
	{
		NPCDialogManager dialog = null;
		ShowDialogCollider collider = null;
		var cat = Scene.WithCat(c =>
		{
			dialog = Scene.Add<NPCDialogManager>("Henri");
			Scene.Child<CanvasGroup>(dialog, "Panel").alpha = 0;
			dialog.typer = Typer();
			dialog.msg = new[] { "Meow" };
			dialog.popUpButton = new GameObject("PopUp");
			dialog.nextButton = new GameObject("Next");
			dialog.eventSystem = Scene.Add<EventSystem>("EventSystem").gameObject;
			collider = Scene.Add<ShowDialogCollider>("HenriCollider");
			collider.npcDialogManager = dialog;
		});
		// The first call opens the dialog: input off, panel alpha 1, pop-up hidden, Next selected,
		// and only "M" typed.
		collider.ShowDialog();
		Assert.False(cat.GetComponent<KimchiUserInput>().enabled);
		Assert.Equal(1, dialog.GetComponentInChildren<CanvasGroup>().alpha);
		Assert.False(dialog.popUpButton.activeSelf);
		Assert.Same(dialog.nextButton, EventSystem.current.currentSelectedGameObject);
		Assert.Equal("M", dialog.typer.textComp.text);
		Assert.False(dialog.typer.endLine);
		// Two more calls during typing do not close the dialog. After 0.3 s the whole line is
		// shown and endLine is set, so the next call closes it, restores input, clears the text
		// and shows the pop-up again.
		collider.ShowDialog();
		collider.ShowDialog();
		Host.Seconds(0.3f);
		Assert.Equal("Meow", dialog.typer.textComp.text);
		Assert.True(dialog.typer.endLine);

		collider.ShowDialog();
		Assert.True(cat.GetComponent<KimchiUserInput>().enabled);
		Assert.Equal(0, dialog.GetComponentInChildren<CanvasGroup>().alpha);
		Assert.Equal("", dialog.typer.textComp.text);
		Assert.True(dialog.popUpButton.activeSelf);
	}

	[Fact]
	public void TheSecondDialogReadsItsLanguageAndOpensOnJumpInTheBubbleZone()
	{
		// With language 1 the English file is used, and each line of the asset becomes one entry
		// of msg.
		NPCDialogManager_v2 dialog = null;
		Scene.WithCat(c =>
		{
			GameObject.Find("GameManager").GetComponent<GameManager>().language = 1;
			c.lowJumpForce = 0;
			dialog = Trigger<NPCDialogManager_v2>("Tonks", 10);
			dialog.textFile_ES = new TextAsset("hola\nadios");
			dialog.textFile_EN = new TextAsset("hello\nbye");
			dialog.bubbles = new GameObject("Bubbles");
			dialog.bubbles.SetActive(false);
			dialog.canvasGroup = Scene.Add<CanvasGroup>("Panel");
			dialog.canvasGroup.alpha = 0;
			dialog.typer = Typer();
		});
		Assert.Equal(new[] { "hello", "bye" }, dialog.msg);
		// Jump outside the zone at 10 leaves the panel hidden.
		Host.Press("Jump");
		Host.Step();
		Assert.Equal(0, dialog.canvasGroup.alpha);

		MoveCat(dialog.player.GetComponent<KimchiControl>(), 10);
		Assert.True(dialog.bubbles.activeSelf);
		// Inside the zone the bubbles show. Jump opens the panel, a Jump while typing keeps it
		// open, a Jump after the line is typed closes it, and the next Jump types the second line.
		Host.Press("Jump");
		Host.Step();
		Assert.Equal(1, dialog.canvasGroup.alpha);
		Host.Press("Jump");
		Host.Step();
		Assert.Equal(1, dialog.canvasGroup.alpha);
		Host.Seconds(0.5f);
		Assert.Equal("hello", dialog.typer.textComp.text);
		Host.Press("Jump");
		Host.Step();
		Assert.Equal(0, dialog.canvasGroup.alpha);
		Host.Press("Jump");
		Host.Step();
		Host.Seconds(0.5f);
		Assert.Equal("bye", dialog.typer.textComp.text);
	}

	static KeyManager Piano(int scene, out PianoErrorManager errors, out RetryPianoGameManager retry)
	{
		KeyManager key = null;
		PianoErrorManager manager = null;
		RetryPianoGameManager answer = null;
		// The static counter starts at 5, so a later reading of 0 shows it was reset.
		PianoErrors.errors = 5;
		Scene.Load(scene, () =>
		{
			Scene.Manager();
			Scene.Hud();
			Scene.Add<EventSystem>("EventSystem");
			answer = Scene.Add<RetryPianoGameManager>("RetryCanvas");
			answer.gameObject.AddComponent<Canvas>().enabled = false;
			answer.yesButton = Scene.Button("Yes");
			answer.noButton = Scene.Button("No");
			answer.yesGO = answer.yesButton.gameObject;
			manager = Scene.Add<Text>("Errors").gameObject.AddComponent<PianoErrorManager>();
			manager.retryCanvas = answer.GetComponent<Canvas>();
			key = Trigger<KeyManager>("KeyA", 0);
			key.buttonNum = 1;
			key.rightEffect = Host.Prefab("Right");
			key.errorEffect = Host.Prefab("Error");
			key.pianoErrorManager = manager;
			// A gravity-free Note overlapping KeyA makes key.overlap true from the start.
			Scene.Box("Note", "Note", 0, 0, 0.5f, 0.5f, 0.5f, true).gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
		});
		errors = manager;
		retry = answer;
		return key;
	}

	/// <summary>
	/// Press, one step, release, so each call is a single key press.
	/// </summary>
	static void PressKey(string key)
	{
		Host.Press(key);
		Host.Step();
		Host.Release(key);
	}

	[Fact]
	public void PianoKeysScoreNotesCountMissesAndOfferARetryAtEight()
	{
		var key = Piano(7, out var errors, out var retry);
		Assert.Equal("0", errors.GetComponent<Text>().text);
		Assert.True(key.overlap);
		// Pressing s leaves the note. Pressing a, this key's button, removes it, spawns Right and
		// leaves the counter at 0.
		PressKey("s");
		Assert.NotNull(GameObject.Find("Note"));
		PressKey("a");
		Assert.Null(GameObject.Find("Note"));
		Assert.NotNull(GameObject.Find("Right(Clone)"));
		Assert.Equal(0, PianoErrors.errors);

		// With no note, each a press is a miss. One miss reads 1, and after eight more presses the
		// counter and text read 8 and the retry canvas is shown.
		PressKey("a");
		Assert.NotNull(GameObject.Find("Error(Clone)"));
		Assert.Equal("1", errors.GetComponent<Text>().text);
		for (int i = 0; i < 8; i++) PressKey("a");
		Assert.Equal(8, PianoErrors.errors);
		Assert.Equal("8", errors.GetComponent<Text>().text);
		Assert.True(retry.GetComponent<Canvas>().enabled);

		// Yes makes both buttons non-interactable. After 3.1 s scene 7 is loaded again and the
		// counter is back to 0.
		retry.SetSelectedYesButton();
		Assert.Same(retry.yesGO, EventSystem.current.currentSelectedGameObject);
		retry.Yes();
		Assert.False(retry.yesButton.interactable || retry.noButton.interactable);
		Host.Seconds(3.1f);
		Assert.True(key == null);
		Assert.Equal(7, Application.loadedLevel);
		Assert.Equal(0, PianoErrors.errors);
	}

	[Fact]
	public void NoLeavesThePianoForSceneSeven()
	{
		// Choosing No in scene 6 also ends in scene 7 after 3.1 s.
		Piano(6, out _, out var retry);
		retry.No();
		Host.Seconds(3.1f);
		Assert.Equal(7, Application.loadedLevel);
	}

	/// <summary>
	/// With no pads the keyboard prompts show. The exact controller name in the first slot switches
	/// to pad prompts, and the same name only in the second slot does not.
	/// </summary>
	[Fact]
	public void PadPromptsShowOnlyForTheExactPadInTheFirstSlot()
	{
		ShowControllerButton prompt = null;
		ShowControllerPiano piano = null;
		Scene.Load(1, () =>
		{
			prompt = Scene.Add<ShowControllerButton>("Prompt");
			prompt.key = new GameObject("Key");
			prompt.pad = new GameObject("Pad");
			piano = Scene.Add<ShowControllerPiano>("PianoPrompt");
			piano.keyA = new GameObject("KeyA"); piano.keyS = new GameObject("KeyS"); piano.keyD = new GameObject("KeyD"); piano.keyF = new GameObject("KeyF");
			piano.padA = new GameObject("PadA"); piano.padB = new GameObject("PadB"); piano.padX = new GameObject("PadX"); piano.padY = new GameObject("PadY");
		});
		Assert.True(prompt.key.activeSelf && piano.keyF.activeSelf);
		Assert.False(prompt.pad.activeSelf || piano.padY.activeSelf);

		Host.Joysticks("XBOX 360 For Windows (Controller)");
		Host.Step();
		Assert.True(prompt.pad.activeSelf && piano.padA.activeSelf && piano.padX.activeSelf);
		Assert.False(prompt.key.activeSelf || piano.keyA.activeSelf);

		Host.Joysticks("Other pad", "XBOX 360 For Windows (Controller)");
		Host.Step();
		Assert.True(prompt.key.activeSelf && piano.keyD.activeSelf);
		Assert.False(prompt.pad.activeSelf || piano.padB.activeSelf);
	}

	/// <summary>
	/// Fishbone 2000 starts uncollected. Pressing Jump marks fishbone 5 as collected, and after
	/// ReloadLevel neither fishbone object exists in the reloaded level.
	/// </summary>
	[Fact]
	public void FishbonesRememberWhatJumpCollectedAcrossReloads()
	{
		Scene.Load(9, () =>
		{
			Scene.Manager();
			Scene.Add<FishboneTest>("Fishbone5").id = 5;
			Scene.Add<FishboneTest>("Fishbone2000").id = 2000;
		});
		Assert.False(GameManager.gameManager.fishboneState[2000]);
		Assert.NotNull(GameObject.Find("Fishbone5"));
		Host.Press("Jump");
		Host.Step();
		Assert.True(GameManager.gameManager.fishboneState[5]);
		GameObject.Find("Fishbone5").GetComponent<FishboneTest>().ReloadLevel();
		Host.Step(2);
		Assert.Equal("FishboneTest", Application.loadedLevelName);
		Assert.Null(GameObject.Find("Fishbone5"));
		Assert.Null(GameObject.Find("Fishbone2000"));
	}

	/// <summary>
	/// Console output is captured and restored in finally, so a failing step still gives the
	/// console back.
	/// </summary>
	[Fact]
	public void EraseLogsAriseOncePerPeriodWhileLivesIsSix()
	{
		var log = new StringWriter();
		var console = Console.Out;
		Console.SetOut(log);
		try
		{
			Erase erase = null;
			Scene.Load(1, () => erase = Scene.Add<Erase>("Erase"));
			Host.Seconds(10.1f);
			erase.lives = 5;
			Host.Seconds(10);
		}
		finally { Console.SetOut(console); }
		// Counting splits gives the number of occurrences: "xAriseyArise" splits into 3 parts,
		// giving 2. "Arise" must appear 3 times across 10.1 s at 6 lives and 10 s at 5 lives.
		Assert.Equal(3, log.ToString().Split("Arise").Length - 1);
	}

	[Fact]
	public void ShadowsFollowTheCatAndLandOnTheHighestGround()
	{
		SpriteRenderer height = null, level3 = null, start = null;
		ShadowRaycast rays = null;
		var cat = Scene.WithCat(c =>
		{
			// The cat gets a sprite so that the shadow copies can be compared to it by reference.
			c.GetComponent<SpriteRenderer>().sprite = new Sprite();
			height = Scene.Add<SpriteRenderer>("ShadowHeight");
			height.gameObject.AddComponent<ShadowHeight>().player = c.gameObject;
			level3 = Scene.Add<SpriteRenderer>("ShadowLevel3");
			var shadow3 = level3.gameObject.AddComponent<ShadowLevel3>();
			shadow3.player = c.gameObject;
			shadow3.final_y = 4;
			shadow3.initial_alpha = 200;
			start = Scene.Add<SpriteRenderer>("ShadowStart");
			start.gameObject.AddComponent<ShadowStartScreen>().player = c.gameObject;
			rays = Scene.Add<SpriteRenderer>("Caster", 10, 3).gameObject.AddComponent<ShadowRaycast>();
			rays.shadow = Scene.Add<SpriteRenderer>("CastShadow").gameObject;
			rays.shadow_ground = new GameObject("ShadowGround");
			rays.layerMask = 1 << 8;
			Scene.Box("Step", "Ground", 8, 10.3f, 0.5f, 0.2f, 1);
		});
		Assert.True(height.enabled);
		Assert.Same(cat.GetComponent<SpriteRenderer>().sprite, height.sprite);
		Assert.Same(height.sprite, start.sprite);
		// ShadowHeight sits 0.63 below the cat and ShadowLevel3 sits 0.1 to its right. The Level3
		// alpha falls with height, for example (1 - 0.54/4) * 200/255 ≈ 0.678 for a cat at y 0.54.
		Assert.Equal(cat.transform.position.y - 0.63f, height.transform.position.y, 3);
		Assert.Equal(cat.transform.position.x + 0.1f, level3.transform.position.x, 3);
		Assert.Equal((1 - cat.transform.position.y / 4) * 200 / 255, level3.color.a, 3);
		// The caster at (10,3) finds the Step box, puts its shadow at height 0.9 and activates the
		// ground marker.
		Assert.Equal(0.9f, rays.shadow.transform.position.y, 3);
		Assert.True(rays.shadow_ground.activeSelf);

		// With the cat at 5, above final_y 4 where the formula would go negative, the alpha reads
		// 0 and the height shadow is off. With the caster moved to x 150, both of its objects turn
		// off.
		cat.transform.position = new Vector3(0, 5);
		rays.transform.position = new Vector3(150, 1);
		Host.Step();
		Assert.False(height.enabled);
		Assert.Equal(0, level3.color.a);
		Assert.False(rays.shadow.activeSelf);
		Assert.False(rays.shadow_ground.activeSelf);
	}

	[Fact]
	public void TheCameraSizesToTheScreenAndFollowsItsTarget()
	{
		SmoothCameraTest camera = null;
		// On start the camera size is 5.4, the frame rate target is 60 and z is -10. The camera is
		// only partway toward x 5, and by 3 s it sits at x 5 and 2 above the cat.
		var cat = Scene.WithCat(c =>
		{
			camera = Scene.Add<Camera>("Camera").gameObject.AddComponent<SmoothCameraTest>();
			camera.followTarget = c.gameObject;
		}, 5);
		Assert.Equal(5.4f, camera.GetComponent<Camera>().orthographicSize, 3);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal(-10, camera.transform.position.z);
		Assert.InRange(camera.transform.position.x, 0.01f, 1);
		Host.Seconds(3);
		Assert.Equal(5, camera.transform.position.x, 1);
		Assert.Equal(cat.transform.position.y + 2, camera.transform.position.y, 1);
	}

	[Fact]
	public void ScaleStaysPositiveUnderAFlippedParentAndParticlesGetTheirSortingLayer()
	{
		ForcePositiveScale mark = null;
		Renderer particles = null;
		Scene.Load(1, () =>
		{
			var parent = Scene.Add<Transform>("Dog");
			mark = Scene.Child<ForcePositiveScale>(parent, "Mark");
			particles = Scene.Add<ParticleSystem>("Dust").gameObject.AddComponent<Renderer>();
			var sorting = particles.gameObject.AddComponent<SetSortingLayer>();
			sorting.sortingLayerName = "Foreground";
			sorting.sortingOrder = 3;
		});
		// One step after the parent flips to -1, the child's local x reads -0.01271368. The
		// sorting layer name and order set on SetSortingLayer show up on the particle renderer.
		Assert.Equal(1, mark.transform.localScale.x);
		mark.transform.parent.localScale = new Vector3(-1, 1, 1);
		Host.Step();
		Assert.Equal(-0.01271368f, mark.transform.localScale.x);
		Assert.Equal("Foreground", particles.sortingLayerName);
		Assert.Equal(3, particles.sortingOrder);
	}
}
