using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
	static void MoveCat(KimchiControl cat, float x)
	{
		cat.transform.position = new Vector3(x, 0.54f);
		cat.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		Host.Step(2);
	}

	static T Trigger<T>(string name, float x, float w = 1, string tag = "Untagged") where T : Component, new()
	{
		return Scene.Box(name, tag, 0, x, 0.5f, w, 1, true).gameObject.AddComponent<T>();
	}

	[Fact]
	public void ACementBagOnTheLidOpensTheSewer()
	{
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

	static Chase Focus(float x)
	{
		var focus = Scene.Add<CircleCollider2D>("Focus", x, 0.54f);
		focus.isTrigger = true;
		focus.gameObject.tag = "Focus";
		focus.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
		return focus.gameObject.AddComponent<Chase>();
	}

	[Fact]
	public void TheFocusFollowsTheCatAndReachingItIsSeen()
	{
		Chase focus = null;
		var cat = Scene.WithCat(c => focus = Focus(4));
		Host.Step();
		Assert.Equal(-focus.speed, focus.GetComponent<Rigidbody2D>().velocity.x, 3);
		Scene.StepUntil(() => GameManager.gameManager.lives == 6);
		Assert.False(cat.GetComponent<KimchiUserInput>().enabled);
	}

	[Fact]
	public void AStopZoneHaltsTheFocusAndGoesAway()
	{
		Chase focus = null;
		StopFocus stop = null;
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
		MoveCat(cat, 10);
		Assert.True(inside1.enabled && cage.enabled && canvas1.enabled);
		Assert.True(GameObject.Find("ZoomInSecretPassage").GetComponent<ZoomIn>().enabled);
		Host.Seconds(1);
		Assert.InRange(camera.orthographicSize, 3, 5);
		MoveCat(cat, 0);
		Assert.False(inside1.enabled || cage.enabled || canvas1.enabled);
		Assert.False(GameObject.Find("ZoomInSecretPassage").GetComponent<ZoomIn>().enabled);

		MoveCat(cat, 20);
		Assert.True(inside2.enabled);
		Host.Seconds(1);
		Assert.InRange(camera.orthographicSize, 3, 4);
		MoveCat(cat, 0);
		Assert.False(inside2.enabled);
		Assert.Equal(5.4f, camera.orthographicSize, 3);
	}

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
		collider.ShowDialog();
		Assert.False(cat.GetComponent<KimchiUserInput>().enabled);
		Assert.Equal(1, dialog.GetComponentInChildren<CanvasGroup>().alpha);
		Assert.False(dialog.popUpButton.activeSelf);
		Assert.Same(dialog.nextButton, EventSystem.current.currentSelectedGameObject);
		Assert.Equal("M", dialog.typer.textComp.text);
		Assert.False(dialog.typer.endLine);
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
		Host.Press("Jump");
		Host.Step();
		Assert.Equal(0, dialog.canvasGroup.alpha);

		MoveCat(dialog.player.GetComponent<KimchiControl>(), 10);
		Assert.True(dialog.bubbles.activeSelf);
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
}
