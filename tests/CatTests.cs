using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CatTests
{
	/// <summary>
	/// These are shortcuts for the components the assertions read most, looked up with GetComponent
	/// on whatever component is passed.
	/// </summary>
	static Rigidbody2D Body(Component c) { return c.GetComponent<Rigidbody2D>(); }
	static KimchiHealth Health(Component c) { return c.GetComponent<KimchiHealth>(); }

	[Fact]
	public void RunsUpToMaxSpeedTurnsTowardTheInputAndStops()
	{
		// The callback gives the cat its landing and lick clips, so the forced Lick state at the
		// end has fxLick to play.
		var cat = Scene.WithCat(c => { c.landSound = new AudioClip("land"); c.fxLick = new AudioClip("lick"); }, 0, 1);
		Scene.Anim(cat).Play("Base Layer.Locomotion");
		Host.Axis("Horizontal", 1);
		// Forty frames make 0.8 seconds at time scale 1, and by then the run speed must have
		// settled between 10 and 10.5.
		Host.Step(40);
		Assert.InRange(Body(cat).velocity.x, 10, 10.5f);
		Assert.True(cat.facingRight);
		Host.Axis("Horizontal", -1);
		// A single frame of opposite input is enough to turn the cat and mirror its local scale to
		// -1.
		Host.Step();
		Assert.False(cat.facingRight);
		Assert.Equal(-1, cat.transform.localScale.x);
		Host.Axis("Horizontal", 0);
		// With the axis at 0 for 30 frames (0.6 s), the horizontal speed must reach exactly zero,
		// not just get close to it.
		Host.Step(30);
		Assert.Equal(0, Body(cat).velocity.x);
		Scene.Anim(cat).Play("Idle.Lick");
		Host.Step();
		Assert.Same(cat.fxLick, cat.GetComponent<AudioSource>().clip);
		Assert.True(cat.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void JumpLeavesTheGroundWithItsSoundAndLandsWithMirroredDust()
	{
		var cat = Scene.WithCat();
		// Flipping first makes the cat face left, so the landing dust must come out mirrored
		// (scale -1) and on the cat's left.
		cat.Flip();
		Host.Press("Jump");
		// After three frames the jump has been read and launched. LowJump and an upward speed
		// above 10 mark the plain jump, and the cat is no longer grounded.
		Host.Step(3);
		Assert.True(Scene.Anim(cat).GetBool("LowJump"));
		Assert.True(Body(cat).velocity.y > 10);
		Assert.Same(cat.jumpSound, cat.GetComponent<AudioSource>().clip);
		Assert.False(cat.prevGrounded);
		// Four seconds (200 frames) leave time to land. PrevYVelocity below -5 shows the fall
		// speed was kept for the landing, and the drag is back to linearDragGrounded.
		Host.Seconds(4);
		Assert.True(cat.grounded);
		Assert.Same(cat.landSound, cat.GetComponent<AudioSource>().clip);
		Assert.True(Scene.Anim(cat).GetFloat("PrevYVelocity") < -5);
		Assert.Equal(cat.linearDragGrounded, Body(cat).drag);
		// The dust is found by its clone name, so it must be an Instantiate copy of an object
		// named DustJump.
		var dust = GameObject.Find("DustJump(Clone)");
		Assert.Equal(-1, dust.transform.localScale.x);
		Assert.True(dust.transform.position.x < cat.transform.position.x);
	}

	[Fact]
	public void DownWithJumpIsTheHighJumpAndDownAloneTheImpulse()
	{
		var cat = Scene.WithCat();
		// Down alone over two frames sets Impulse. Pressing Jump while Down is still held picks
		// HighJump over LowJump and a launch above 15.
		Host.Press("Down");
		Host.Step(2);
		Assert.True(Scene.Anim(cat).GetBool("Impulse"));
		Host.Press("Jump");
		Host.Step(2);
		Assert.True(Scene.Anim(cat).GetBool("HighJump"));
		Assert.False(Scene.Anim(cat).GetBool("LowJump"));
		Assert.True(Body(cat).velocity.y > 15);
	}

	[Fact]
	public void FallingIsCappedAtTerminalVelocity()
	{
		// The cat starts high, at y 200, with air drag at 0. After three seconds of falling, its
		// speed must sit at the cap, between -18.5 and -17.9, instead of growing with gravity.
		var cat = Scene.WithCat(y: 200);
		cat.linearDragOnAir = 0;
		Host.Seconds(3);
		Assert.InRange(Body(cat).velocity.y, -18.5f, -17.9f);
	}

	/// <summary>
	/// Builds a cat beside a Bush box that has its own Animator and two hide points. leftPointX
	/// sets the left point's x: near enough at 0.3 to hide at once, and far enough at 2 that the
	/// cat must walk there first. The Shadow object with a SpriteRenderer is what hiding switches
	/// off.
	/// </summary>
	static KimchiControl BushCat(float leftPointX)
	{
		return Scene.WithCat(c =>
		{
			var bush = Scene.Box("Bush", "Hideable", 0, 0, 0.5f, 6, 1, true);
			bush.gameObject.AddComponent<Animator>();
			Scene.Child<Transform>(bush, "leftHidePoint", leftPointX, 0);
			Scene.Child<Transform>(bush, "rightHidePoint", 2.5f, 0);
			c.shadow = new GameObject("Shadow");
			c.shadow.AddComponent<SpriteRenderer>();
		});
	}

	[Fact]
	public void UpNearAHidePointHidesAndDownComesOut()
	{
		// The left point at x 0.3 puts the cat in the hide zone from the start, and Up snaps it
		// onto that point.
		var cat = BushCat(0.3f);
		Assert.True(cat.hideZone);
		Host.Press("Up");
		Host.Step(2);
		Assert.Equal(0.3f, cat.transform.position.x, 3);
		// Hiding moves the cat to layer 14, the same layer the boxed test expects, and disables
		// the shadow's renderer.
		Assert.Equal(14, cat.gameObject.layer);
		Assert.True(Scene.Anim(cat).GetBool("HideEnter"));
		Assert.False(cat.shadow.GetComponent<SpriteRenderer>().enabled);
		// These methods are called directly instead of through frames, so each hide step is
		// checked on its own: sorting order -2, the bush's HideLeft parameter, then the shadow
		// object deactivated.
		cat.ChangeSortingOrderOnHideEnter();
		Assert.Equal(-2, cat.GetComponent<SpriteRenderer>().sortingOrder);
		cat.bushAnimation();
		Assert.True(GameObject.Find("Bush").GetComponent<Animator>().GetBool("HideLeft"));
		cat.DisableShadow();
		Assert.False(cat.shadow.activeSelf);

		// Up is released and the Hide.Hide state forced, so the following Down is read as leaving
		// the hide, and the shadow renderer comes back.
		Host.Release("Up");
		Scene.Anim(cat).Play("Hide.Hide");
		Host.Press("Down");
		Host.Step(2);
		Assert.True(Scene.Anim(cat).GetBool("HideExit"));
		Assert.True(cat.shadow.GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void AFarHidePointIsApproachedAndAChasedCatCannotHide()
	{
		// With the left point at x 2 and persecuted set, two frames of Up must start neither the
		// approach nor the hide.
		var cat = BushCat(2);
		cat.persecuted = true;
		Host.Press("Up");
		Host.Step(2);
		Assert.False(Scene.Anim(cat).GetBool("AproximationEnter") || Scene.Anim(cat).GetBool("HideEnter"));

		// Up stays held, because Host.Release was not called, so clearing persecuted lets the
		// approach begin on the very next frame.
		cat.persecuted = false;
		Host.Step();
		Assert.True(Scene.Anim(cat).GetBool("AproximationEnter"));
		Scene.Anim(cat).Play("Base Layer.Aproximation");
		// After 5 frames the cat is part of the way (x 0.2 to 1.7). After 40 more it must stand
		// exactly at x 2 and have entered the hide.
		Host.Step(5);
		Assert.InRange(cat.transform.position.x, 0.2f, 1.7f);
		Host.Step(40);
		Assert.Equal(2, cat.transform.position.x, 3);
		Assert.True(Scene.Anim(cat).GetBool("HideEnter"));
	}

	[Fact]
	public void ClimbSnapsJumpsHangsAndMovesWithTheInput()
	{
		// The creeperPos child at x 0.4 is the point the climb snaps the cat to.
		var cat = Scene.WithCat(c => Scene.Child<Transform>(Scene.Box("Creeper", "ClimbJump", 0, 0, 1.5f, 2, 3, true), "creeperPos", 0.4f, 0));
		var climbCollider = cat.climbCollider;
		// climbCollider starts inactive and must be switched on only when the climb begins.
		Assert.False(climbCollider.activeSelf);
		Host.Press("Up");
		Host.Step(2);
		Host.Release("Up");
		Assert.Equal(0.4f, cat.transform.position.x, 3);
		Assert.True(climbCollider.activeSelf);
		Assert.True(Scene.Anim(cat).GetBool("Climb"));
		Assert.True(Body(cat).velocity.y > 15);

		Scene.Anim(cat).Play("Climb.ClimbJump");
		// Two seconds (100 frames) in ClimbJump reach the hang. The hang turns gravity off and
		// resizes the box collider to 0.51 by 1.97.
		Host.Step(100);
		Assert.True(cat.climbHang);
		Assert.Equal(0, Body(cat).gravityScale);
		Assert.Equal(new Vector2(0.51f, 1.97f), cat.KimchiBoxCollider.size);

		Scene.Anim(cat).Play("Climb.ClimbHorizontalLoop");
		Host.Axis("Horizontal", -1);
		Host.Step();
		// Moving left in the horizontal climb plays the animation backward at speed -1 and moves
		// at -1.5 to -1.6.
		Assert.Equal(-1, Scene.Anim(cat).speed);
		Assert.InRange(Body(cat).velocity.x, -1.6f, -1.5f);
	}

	/// <summary>
	/// Gives the scene a Carton box with its own Rigidbody2D, so there is a body for the pushing
	/// and grabbing tests to act on.
	/// </summary>
	static KimchiControl CatBeforeABox()
	{
		return Scene.WithCat(c =>
		{
			var box = Scene.Box("Carton", "Untagged", 11, 1.2f, 0.5f, 1, 1);
			box.gameObject.AddComponent<Rigidbody2D>();
		});
	}

	[Fact]
	public void MovingIntoADraggableObjectPushesItUntilTheInputStops()
	{
		var cat = CatBeforeABox();
		Scene.Anim(cat).Play("Base Layer.Locomotion");
		Host.Axis("Horizontal", 1);
		// One frame of input toward the box sets PushEnter. In the forced Push state the collider
		// widens to 1.53, and PushExit waits for the axis to return to 0.
		Host.Step();
		Assert.True(Scene.Anim(cat).GetBool("PushEnter"));
		Scene.Anim(cat).Play("Push.Push");
		Host.Step();
		Assert.Equal(1.53f, cat.KimchiBoxCollider.size.x, 3);
		Assert.False(Scene.Anim(cat).GetBool("PushExit"));
		Host.Axis("Horizontal", 0);
		Host.Step();
		Assert.True(Scene.Anim(cat).GetBool("PushExit"));
	}

	[Fact]
	public void GrabTiesTheSpringToTheObjectAndLettingGoUntiesIt()
	{
		var cat = CatBeforeABox();
		var joint = cat.GetComponent<SpringJoint2D>();
		// Two frames of Grab must enable the spring toward the Carton body, with distance 1.5,
		// damping ratio 0.5 and frequency 4.
		Host.Press("Grab");
		Host.Step(2);
		Assert.True(joint.enabled);
		Assert.Same(GameObject.Find("Carton").GetComponent<Rigidbody2D>(), joint.connectedBody);
		Assert.Equal(1.5f, joint.distance);
		Assert.Equal(0.5f, joint.dampingRatio);
		Assert.Equal(4f, joint.frequency);
		Assert.True(Scene.Anim(cat).GetBool("DragEnter"));

		Scene.Anim(cat).Play("Drag.Drag");
		// Releasing Grab in the Drag state must disable the joint, clear connectedBody and set
		// DragExit.
		Host.Release("Grab");
		Host.Step(2);
		Assert.False(joint.enabled);
		Assert.Null(joint.connectedBody);
		Assert.True(Scene.Anim(cat).GetBool("DragExit"));
	}

	[Fact]
	public void AttackSlashesOnGroundAndNearTheTopOfAHighJump()
	{
		var cat = Scene.WithCat();
		// The same Attack button gives Slash in Locomotion and AerialSlash once the HighJump state
		// is forced.
		Scene.Anim(cat).Play("Base Layer.Locomotion");
		Host.Press("Attack");
		Host.Step(2);
		Assert.True(Scene.Anim(cat).GetBool("Slash"));
		Scene.Anim(cat).Play("Jump.HighJump");
		Host.Press("Attack");
		Host.Step(2);
		Assert.True(Scene.Anim(cat).GetBool("AerialSlash"));
	}

	/// <summary>
	/// Sets the two GameManager flags and lets one frame pass before pressing Box for two frames.
	/// The default y of 0.54 stands the cat on the ground, and a larger y leaves it in the air.
	/// </summary>
	static KimchiControl Boxable(bool picked, bool inLevel, float y = 0.54f)
	{
		var cat = Scene.WithCat(y: y);
		GameManager.gameManager.boxPicked = picked;
		GameManager.gameManager.boxedInLevel = inLevel;
		Host.Step();
		Host.Press("Box");
		Host.Step(2);
		return cat;
	}

	[Fact]
	public void BoxDisguisesTheCatAndBoxAgainTakesItOff()
	{
		var cat = Boxable(true, true);
		Assert.True(Scene.Anim(cat).GetBool("BoxIn"));
		// The boxed state is checked after forcing Boxed: tag Box, layer 14 and collider width
		// 1.69.
		Scene.Anim(cat).Play("Base Layer.Boxed");
		Host.Step();
		Assert.Equal("Box", cat.gameObject.tag);
		Assert.Equal(14, cat.gameObject.layer);
		Assert.Equal(1.69f, cat.KimchiBoxCollider.size.x, 3);
		// Pressing Box again undoes the disguise: tag Player, layer 13 and collider width 0.73
		// come back, and BoxOut is set.
		Host.Press("Box");
		Host.Step(2);
		Assert.Equal("Player", cat.gameObject.tag);
		Assert.Equal(13, cat.gameObject.layer);
		Assert.Equal(0.73f, cat.KimchiBoxCollider.size.x, 3);
		Assert.True(Scene.Anim(cat).GetBool("BoxOut"));
	}

	[Fact]
	public void TheBoxNeedsItPickedAllowedInTheLevelAndGroundUnderfoot()
	{
		// Each condition is removed in turn: no box picked, boxing not allowed in the level, and
		// the cat at y 30, where boxedAllowed stays false.
		Assert.False(Scene.Anim(Boxable(false, true)).GetBool("BoxIn"));
		Assert.False(Scene.Anim(Boxable(true, false)).GetBool("BoxIn"));
		var flying = Boxable(true, true, 30);
		Assert.False(flying.boxedAllowed);
		Assert.False(Scene.Anim(flying).GetBool("BoxIn"));
	}

	[Fact]
	public void OnACableTheCatSlowsAndSwapsToItsCircleCollider()
	{
		// Running onto the Cable box must swap to the CircleCollider2D, disable the box collider
		// and hold the run speed at 0.5 to 0.75.
		var cat = Scene.WithCat(c => Scene.Box("Cable", "Untagged", 9, 0, 0, 2, 0.2f, true));
		Scene.Anim(cat).Play("Base Layer.Locomotion");
		Host.Axis("Horizontal", 1);
		Host.Step();
		Assert.True(cat.GetComponent<CircleCollider2D>().enabled);
		Assert.False(cat.KimchiBoxCollider.enabled);
		Assert.InRange(Body(cat).velocity.x, 0.5f, 0.75f);
	}

	[Fact]
	public void DescendingASlopeSlidesAlongItsNormal()
	{
		var cat = Scene.WithCat(c =>
		{
			// The slope is a trigger triangle on layer 10 whose top edge falls from (-3, 2.3) to
			// (3, 1.3). Descending it while facing left must turn the cat right, with a speed of
			// about 5 to the right and 5 down.
			var slope = Scene.Add<PolygonCollider2D>("Slope");
			slope.points = new[] { new Vector2(-3, 2.3f), new Vector2(3, 1.3f), new Vector2(-3, 1.3f) };
			slope.isTrigger = true;
			slope.gameObject.layer = 10;
		}, y: 3);
		cat.Flip();
		Scene.Anim(cat).Play("Base Layer.DescendSlope");
		Host.Step();
		Assert.True(cat.facingRight);
		Assert.InRange(Body(cat).velocity.x, 4.8f, 5);
		Assert.InRange(Body(cat).velocity.y, -5.3f, -5);
	}

	[Fact]
	public void FreeFallSlowsTimeLowersTheMusicAndCostsOneLife()
	{
		// FreeFall sets timeScale to 0.1 and fixedDeltaTime to 0.002. Each frame then lasts 0.02 ×
		// 0.1 = 0.002 scaled seconds and runs one fixed step.
		var cat = Scene.WithCat(y: 50);
		var music = GameObject.Find("BackgroundMusic");
		Scene.Anim(cat).Play("Base Layer.FreeFall");
		Host.Step();
		Assert.Equal(0.1f, Time.timeScale);
		Assert.Equal(0.002f, Time.fixedDeltaTime);
		Assert.Equal(19, cat.gameObject.layer);
		Assert.Equal(0.7f, music.GetComponent<BackgroundMusic>().factor);
		Assert.Equal(0.7f, music.GetComponent<AudioSource>().pitch);
		// At 90 frames (0.18 scaled s) the life is still there. After 20 more frames (0.22 s in
		// all) it is gone and time is back to 1, and the next 20 frames must not take a second
		// life.
		Host.Step(90);
		Assert.Equal(7, GameManager.gameManager.lives);
		Host.Step(20);
		Assert.Equal(6, GameManager.gameManager.lives);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(-6, cat.terminalVelocity);
		Host.Step(20);
		Assert.Equal(6, GameManager.gameManager.lives);
	}

	[Fact]
	public void InALevelTheCatStartsAtItsCheckpointAndTheHudFadesIn()
	{
		// The callback puts currentCheckpointPosXL2 and YL2 at 40 and 2, and scene 5 must start
		// the cat there and set the HUD's FadeIn.
		var cat = Scene.WithCat(c => { var m = GameObject.Find("GameManager").GetComponent<GameManager>(); m.currentCheckpointPosXL2 = 40; m.currentCheckpointPosYL2 = 2; }, scene: 5);
		Assert.Equal(40, cat.transform.position.x);
		Assert.InRange(cat.transform.position.y, 1.9f, 2);
		Assert.True(GameObject.Find("HUDCanvas").GetComponent<Animator>().GetBool("FadeIn"));
	}

	[Fact]
	public void TouchingAnEnemyCostsALifeKnocksBackAndFlashes()
	{
		var cat = Scene.WithCat();
		var health = Health(cat);
		// The cat is left for two seconds before the Rat box is added, so the hit checked next
		// comes from that box.
		Host.Seconds(2);
		Scene.Box("Rat", "Rat", 12, 0.9f, 0.5f, 1, 1);
		// Within two frames of contact a life is gone, Damage is set and the damage image takes
		// flashColor. The frame after brings a leftward knockback and the sprite blinking off, and
		// 2.5 s later the sprite shows and the flash alpha is back to 0.
		Host.Step(2);
		Assert.Equal(6, GameManager.gameManager.lives);
		Assert.True(Scene.Anim(cat).GetBool("Damage"));
		Assert.Equal(health.flashColor, health.damageImage.color);
		Host.Step();
		Assert.True(Body(cat).velocity.x < 0);
		Assert.False(cat.GetComponent<SpriteRenderer>().enabled);
		Host.Seconds(2.5f);
		Assert.True(cat.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(0, health.damageImage.color.a, 2);
	}

	[Fact]
	public void DamageWaitsForItsPeriodElectrifiesAndTheLastLifeDies()
	{
		var cat = Scene.WithCat();
		var health = Health(cat);
		// With hurtForce at 0 the hit pushes the cat nowhere, so it stays on the Wire for the
		// later hits.
		health.hurtForce = 0;
		Host.Seconds(2);
		Scene.Box("Wire", "Electricity", 0, 0.9f, 0.5f, 1, 1);
		Host.Step(2);
		Assert.Equal(6, GameManager.gameManager.lives);
		Assert.True(Scene.Anim(cat).GetBool("Electrify"));
		// The next hit waits for the damage period: lives are still 6 after 1.9 s and become 5
		// within 0.2 s more.
		Host.Seconds(1.9f);
		Assert.Equal(6, GameManager.gameManager.lives);
		Host.Seconds(0.2f);
		Assert.Equal(5, GameManager.gameManager.lives);

		// With one life left the next hit kills: IsDead is set, the cat moves to layer 19, its
		// input is disabled and the music stops. The game-over canvas appears only within the
		// following 3 seconds.
		GameManager.gameManager.lives = 1;
		Host.Seconds(2.1f);
		Assert.True(health.isDead);
		Assert.True(Scene.Anim(cat).GetBool("IsDead"));
		Assert.Equal(19, cat.gameObject.layer);
		Assert.False(cat.GetComponent<KimchiUserInput>().enabled);
		Assert.False(GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().isPlaying);
		Assert.False(health.gameOverCanvas.enabled);
		Host.Seconds(3);
		Assert.True(health.gameOverCanvas.enabled);
		Assert.Equal(0, GameManager.gameManager.lives);
	}

	[Fact]
	public void AHoleCostsALifeAndRestartsTheLevelWithTheMusicVolume()
	{
		var cat = Scene.WithCat();
		// The volume set here must be saved in volumeBeforeDeath at the fall and given to the
		// music again after the restart.
		GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().volume = 0.5f;
		Scene.Box("Hole", "Hole", 0, 0, 0, 1, 0.2f);
		Host.Step();
		Assert.Equal(6, GameManager.gameManager.lives);
		Assert.False(cat.GetComponent<KimchiUserInput>().enabled);
		Assert.Equal(0.5f, GameManager.gameManager.volumeBeforeDeath);
		// After 3.1 s the restart has destroyed the cat, which the next assertion checks by
		// comparing it to null.
		Host.Seconds(3.1f);
		Assert.True(cat == null);
		Host.Step();
		Assert.Equal(0.5f, GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void AHoleAtTheLastLifeIsDeath()
	{
		// With lives at 1 and the Hole made in the setup callback, the cat is already dead before
		// the test steps any frame.
		var cat = Scene.WithCat(c => { GameObject.Find("GameManager").GetComponent<GameManager>().lives = 1; Scene.Box("Hole", "Hole", 0, 0, 0, 1, 0.2f); });
		Assert.True(Health(cat).isDead);
		Host.Seconds(3.1f);
		Assert.True(Health(cat).gameOverCanvas.enabled);
	}

	[Fact]
	public void PoopAndPotBreakOnTheCatAndCostALife()
	{
		// Each case starts a new cat, which brings lives back to 7. Poop and Pot each cost a life,
		// destroy themselves and leave their splash clone.
		foreach (var (tag, splash) in new[] { ("Poop", "poopSplash"), ("Pot", "potCrash") })
		{
			Scene.WithCat();
			Host.Seconds(2);
			Scene.Box(tag, tag, 0, 0, 1.2f, 0.3f, 0.3f);
			Host.Step();
			Assert.Equal(6, GameManager.gameManager.lives);
			Assert.Null(GameObject.Find(tag));
			Assert.NotNull(GameObject.Find(splash + "(Clone)"));
		}

		Scene.WithCat();
		Host.Seconds(2);
		// A DoveFly object costs a life as well, checked after two frames.
		Scene.Box("Dove", "DoveFly", 0, 0, 1.2f, 0.3f, 0.3f, true);
		Host.Step(2);
		Assert.Equal(6, GameManager.gameManager.lives);
	}

	[Fact]
	public void BoxedTheCatIgnoresPoopPotDoveWaterAndLasers()
	{
		// In the Boxed state forced during setup, the poop, pot, water and laser around the cat
		// take no life, and the poop and pot stay whole.
		Scene.WithCat(c => Scene.Anim(c).Play("Base Layer.Boxed"));
		Host.Seconds(2);
		Scene.Box("Poop", "Poop", 0, -0.3f, 1.2f, 0.3f, 0.3f);
		Scene.Box("Pot", "Pot", 0, 0.3f, 1.2f, 0.3f, 0.3f);
		Scene.Box("Water", "WaterStream", 0, 0, 0.5f, 0.3f, 0.3f, true);
		Laser(0);
		Host.Step(3);
		Assert.Equal(7, GameManager.gameManager.lives);
		Assert.NotNull(GameObject.Find("Poop"));
		Assert.NotNull(GameObject.Find("Pot"));
	}

	[Fact]
	public void WaterInFreeFallCostsNothing()
	{
		// The cat falls from y 100 for 2.1 s. Then FreeFall is forced and a tall water trigger is
		// placed at the cat's height, which must cost nothing.
		var cat = Scene.WithCat(y: 100);
		Host.Seconds(2.1f);
		Scene.Anim(cat).Play("Base Layer.FreeFall");
		Scene.Box("Water", "WaterStream", 0, 0, cat.transform.position.y, 2, 10, true);
		Host.Step(3);
		Assert.Equal(7, GameManager.gameManager.lives);
	}

	/// <summary>
	/// Builds a SurveillanceCamera with an Animator at x and 2, and a triangular trigger child Beam
	/// tagged Laser, 2 units deep below its tip and 1 unit wide at the base.
	/// </summary>
	static PolygonCollider2D Laser(float x)
	{
		var camera = Scene.Add<Animator>("SurveillanceCamera", x, 2);
		var beam = Scene.Child<PolygonCollider2D>(camera, "Beam");
		beam.points = new[] { new Vector2(0, 0), new Vector2(0.5f, -2), new Vector2(-0.5f, -2) };
		beam.isTrigger = true;
		beam.gameObject.tag = "Laser";
		return beam;
	}

	[Fact]
	public void ALaserSeesTheCatTakesALifeAndRestartsAfterTwoSeconds()
	{
		PolygonCollider2D beam = null;
		// The beam is made in the setup callback, so the laser has already seen the cat by the
		// time WithCat returns. Beam, camera and input are off, a life is gone and an exclamation
		// clone exists.
		var cat = Scene.WithCat(c => beam = Laser(0));
		Assert.False(beam.enabled);
		Assert.False(GameObject.Find("SurveillanceCamera").GetComponent<Animator>().enabled);
		Assert.False(cat.GetComponent<KimchiUserInput>().enabled);
		Assert.Equal(6, GameManager.gameManager.lives);
		Assert.NotNull(GameObject.Find("exclamation(Clone)"));
		// The HUD fade-out waits about two seconds: it is not set at 1.9 s and is set by 2.1 s.
		// 3.1 s later the cat has been destroyed.
		Host.Seconds(1.9f);
		Assert.False(GameObject.Find("HUDCanvas").GetComponent<Animator>().GetBool("FadeOut"));
		Host.Seconds(0.2f);
		Assert.True(GameObject.Find("HUDCanvas").GetComponent<Animator>().GetBool("FadeOut"));
		Host.Seconds(3.1f);
		Assert.True(cat == null);
	}

	[Fact]
	public void SeenAtTheLastLifeIsGameOverAtOnce()
	{
		// A Focus trigger at the last life must end the game within 2.1 s, without a restart.
		var cat = Scene.WithCat(c => { GameObject.Find("GameManager").GetComponent<GameManager>().lives = 1; Scene.Box("Focus", "Focus", 0, 0, 0.5f, 0.3f, 0.3f, true); });
		Host.Seconds(2.1f);
		Assert.True(Health(cat).isDead);
		Assert.True(Health(cat).gameOverCanvas.enabled);
	}

	[Fact]
	public void OtherDeathsRespawnGhostAndKinematicControl()
	{
		var cat = Scene.WithCat();
		var health = Health(cat);
		// InstantiateGosht spawns nothing while lives remain. The ghost clone appears only after
		// FreeFall has taken the last life.
		health.gosht = Host.Prefab("ghost");
		health.InstantiateGosht();
		Assert.Null(GameObject.Find("ghost(Clone)"));
		health.SetKinematicControl();
		Assert.True(Body(cat).isKinematic);

		GameManager.gameManager.lives = 1;
		health.FreeFall();
		Assert.Equal(19, cat.gameObject.layer);
		Assert.True(health.gameOverCanvas.enabled);
		Assert.True(GameObject.Find("HUDCanvas").GetComponent<Animator>().GetBool("FadeOut"));
		health.InstantiateGosht();
		Assert.NotNull(GameObject.Find("ghost(Clone)"));

		// While the cat hangs from a climb, a dove hit at the last life must force ClimbExit and a
		// gravity scale of 4, then show the game-over canvas within 2.1 s.
		cat = Scene.WithCat();
		Scene.Anim(cat).Play("Climb.ClimbHang");
		Host.Step();
		GameManager.gameManager.lives = 1;
		Health(cat).TakeDamageDove();
		Assert.True(Scene.Anim(cat).GetBool("ClimbExit"));
		Assert.Equal(4, Body(cat).gravityScale);
		Host.Seconds(2.1f);
		Assert.True(Health(cat).gameOverCanvas.enabled);

		cat = Scene.WithCat();
		// With three lives, Respawn must destroy the cat within two frames.
		GameManager.gameManager.lives = 3;
		Health(cat).Respawn();
		Host.Step(2);
		Assert.True(cat == null);
	}
}
