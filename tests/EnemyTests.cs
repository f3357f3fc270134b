/*
 * Exercises the enemy behaviours (dogs, doves, frog, moles, crow, health, hole and lasers) inside
 * a built scene and checks velocities, animator parameters, facing, layers and game state as
 * simulated time advances. Most dog tests go through the generic Dog helper. It builds a cat and a
 * dog, sets the dog's public fields through dynamic access, and stores the cat in a static field
 * that later assertions read. Tests advance time with Host.Step, Host.Seconds or Scene.StepUntil.
 * They often force an animator state with Play before a step so that the code tied to that state
 * runs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	/// <summary>
	/// Shared between the setup helpers and the tests. Dog and Crow overwrite it on each load, so a
	/// test always reads the cat from its most recent Dog or Crow call.
	/// </summary>
	static KimchiControl cat;

	/// <summary>The cat on ground at catX and a dog at dogX in the given animator state, looking 4 units ahead.</summary>
	static T Dog<T>(float catX, float dogX, string state, bool faceLeft = false, params float[] waypoints) where T : MonoBehaviour, new()
	{
		T dog = null;
		// The dog is created inside the Load callback, so dog stays null if that callback has not
		// run by the time Load returns.
		Scene.Load(1, () =>
		{
			cat = Scene.Cat(catX);
			var go = Scene.Box("Dog", "Enemy", 12, dogX, 0.6f, 1.2f, 1.2f).gameObject;
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<Animator>().Play("Base Layer." + state);
			dog = go.AddComponent<T>();
			// Dynamic access lets one helper set same-named fields (player, lineOfSight,
			// wayPoints, whatIsPlayer) and call Flip on several dog classes without naming a
			// common type. A missing member fails only at run time.
			dynamic d = dog;
			d.player = cat.gameObject;
			d.lineOfSight = Scene.Child<Transform>(dog, "lineOfSight", 4, 0);
			// With no waypoints given, the patrol points sit 4 units to either side of the dog.
			// For example, dogX 6 gives points at 2 and 10. Each x becomes its own Transform at
			// height 0.
			d.wayPoints = (waypoints.Length > 0 ? waypoints : new[] { dogX - 4, dogX + 4 }).Select(w => Scene.Add<Transform>("wayPoint", w, 0)).ToArray();
			// Type.GetField without binding flags finds public fields only, so only types with a
			// public whatIsPlayer get the mask. The mask holds bit 13 alone.
			if (typeof(T).GetField("whatIsPlayer") != null) d.whatIsPlayer = (LayerMask)(1 << 13);
			// Flip runs after every field is set, so the dog starts turned the other way before
			// its first step.
			if (faceLeft) d.Flip();
		});
		return dog;
	}

	/// <summary>
	/// Both shorthands return null when the component is absent, as Unity's GetComponent does.
	/// </summary>
	static Animator Anim(Component c) { return c.GetComponent<Animator>(); }
	static Rigidbody2D Body(Component c) { return c.GetComponent<Rigidbody2D>(); }

	[Fact]
	public void DobermanPatrolsSeesChasesCatchesAndBarksAtTheCat()
	{
		// The dog at 6 patrols between 4 and 12. Before it has seen the cat it faces left and
		// walks at 1.3, and the cat is not yet persecuted.
		var dog = Dog<Doberman>(0, 6, "DobermanWalk", false, 4, 12);
		Assert.False(dog.facingRight);
		Assert.Equal(-1.3f, Body(dog).velocity.x, 3);
		Assert.False(cat.persecuted);
		// Steps until the dog's sight reaches the cat at 0 and it sets Run.
		Scene.StepUntil(() => Anim(dog).GetBool("Run"));

		// Run is only a parameter, so the run state is played by hand to let the chase code
		// execute. The dog then moves left at 5 and marks the cat as persecuted.
		Anim(dog).Play("Base Layer.DobermanRun");
		Host.Step();
		Assert.Equal(-5, Body(dog).velocity.x, 3);
		Assert.True(cat.persecuted);
		// Once the dog is close enough to set Bark, lives read 6.
		Scene.StepUntil(() => Anim(dog).GetBool("Bark"));
		Assert.Equal(6, GameManager.gameManager.lives);

		// In the bark state a manual Flip is undone within one step. The dog faces left again and
		// the cat's input component is off.
		Anim(dog).Play("Base Layer.DobermanBark");
		dog.Flip();
		Host.Step();
		Assert.False(cat.GetComponent<KimchiUserInput>().enabled);
		Assert.False(dog.facingRight);
	}

	[Fact]
	public void DobermanGivesUpFarAwayOrOnAClimbingCatAndIsStuntedWhenPassed()
	{
		// A running dog 13 units from the cat drops back to Walk and keeps facing left.
		var dog = Dog<Doberman>(0, 13, "DobermanRun", false, 12, 14);
		Assert.True(Anim(dog).GetBool("Walk"));
		Assert.False(dog.facingRight);

		// A cat in the Climb.ClimbJump state also makes a running dog 5 units away fall back to
		// Walk.
		dog = Dog<Doberman>(0, 5, "DobermanRun", true);
		Anim(cat).Play("Climb.ClimbJump");
		Host.Step();
		Assert.True(Anim(dog).GetBool("Walk"));

		// At 3 units the running dog sets Stunt instead, still facing left.
		dog = Dog<Doberman>(0, 3, "DobermanRun");
		Assert.True(Anim(dog).GetBool("Stunt"));
		Assert.False(dog.facingRight);
	}

	[Fact]
	public void DobermanCountsAHitOnlyWhileWalkingAndTurnsOncePerStun()
	{
		// A hit taken in the run state does not set AttackStunt.
		var dog = Dog<Doberman>(-30, 5, "DobermanRun");
		dog.EnemyHealth();
		Host.Step();
		Assert.False(Anim(dog).GetBool("AttackStunt"));

		// After the walk state has run for one step, the same hit does set AttackStunt.
		Anim(dog).Play("Base Layer.DobermanWalk");
		Host.Step();
		dog.EnemyHealth();
		Host.Step();
		Assert.True(Anim(dog).GetBool("AttackStunt"));
		// Three steps in the AttackStunt state leave the facing different from before. The cat, 35
		// units away at -30, ends up persecuted.
		bool facing = dog.facingRight;
		Anim(dog).Play("Base Layer.DobermanAttackStunt");
		Host.Step(3);
		Assert.NotEqual(facing, dog.facingRight);
		Assert.True(cat.persecuted);
	}

	[Fact]
	public void DogsSeeOnlyThroughTheirPlayerLayers()
	{
		// The wall stands between the dog at 3 and the cat at 0. With the default mask holding bit
		// 13 only, it does not block sight, and Run is set again after being cleared.
		var dog = Dog<Doberman>(0, 3, "DobermanWalk", true, 2, 10);
		Scene.Box("Wall", "Untagged", 8, 1.5f, 0.6f, 0.2f, 2, true);
		Anim(dog).SetBool("Run", false);
		Host.Step();
		Assert.True(Anim(dog).GetBool("Run"));

		// Adding bit 8, the value the wall was built with, makes the same wall block sight, so Run
		// stays false.
		dog.whatIsPlayer = (1 << 8) | (1 << 13);
		Anim(dog).SetBool("Run", false);
		Host.Step();
		Assert.False(Anim(dog).GetBool("Run"));
	}

	[Fact]
	public void ChihuahuaNoticesABoxedCatNearbyAndGivesUpOnAHiddenOne()
	{
		// A walking Chihuahua 3 units from the cat is already running and persecuting right after
		// load, with no extra step.
		var dog = Dog<Chihuahua>(0, 3, "ChihuahuaWalk", true, 2, 10);
		Assert.True(Anim(dog).GetBool("Run"));
		Assert.True(cat.persecuted);

		// At 1.8 units, a cat in BoxedInv makes the running Chihuahua bark, and lives read 6.
		dog = Dog<Chihuahua>(0, 1.8f, "ChihuahuaRun", true);
		Anim(cat).Play("Base Layer.BoxedInv");
		Host.Step();
		Assert.True(Anim(dog).GetBool("Bark"));
		Assert.Equal(6, GameManager.gameManager.lives);

		// A cat in Hide.Hide makes the dog give up: it walks and faces right, away from the cat.
		dog = Dog<Chihuahua>(0, 3, "ChihuahuaRun", true);
		Anim(cat).Play("Hide.Hide");
		Host.Step();
		Assert.True(Anim(dog).GetBool("Walk"));
		Assert.True(dog.facingRight);
	}

	[Fact]
	public void OlderDogsChaseAndTheirBarkCostsALifeAndReloadsAfterTwoSeconds()
	{
		// After one step ChihuahuaAI sets Run. Setting currentWayPoint to 1, the point at 10,
		// turns it right while it is still in the walk state.
		var chihuahua = Dog<ChihuahuaAI>(0, 3, "ChihuahuaWalk", false, 2, 10);
		Host.Step();
		Assert.True(Anim(chihuahua).GetBool("Run"));
		chihuahua.currentWayPoint = 1;
		Host.Step();
		Assert.True(chihuahua.facingRight);
		// Playing the run state sends it left at 5 toward the cat, regardless of the waypoint.
		Anim(chihuahua).Play("Base Layer.ChihuahuaRun");
		Host.Step();
		Assert.Equal(-5, Body(chihuahua).velocity.x, 3);
		// The 0.01 fixed step lets the 1.9, 2.1 and 0.2 second waits land on either side of a
		// two-second mark. It is set again after each Dog call.
		Time.fixedDeltaTime = 0.01f;
		Anim(chihuahua).Play("Base Layer.ChihuahuaBark");
		Host.Seconds(2.1f);
		Assert.Equal(6, GameManager.gameManager.lives);

		var dog = Dog<DobermanAI>(0, 5, "DobermanWalk");
		Time.fixedDeltaTime = 0.01f;
		Anim(dog).Play("Base Layer.DobermanBark");
		Host.Step();
		Assert.False(cat.GetComponent<KimchiUserInput>().enabled);
		// Lives read 7 at 1.9 s and 6 after a further 0.2 s. By then the dog has been destroyed,
		// which Unity's overloaded == reports as equal to null.
		Host.Seconds(1.9f);
		Assert.Equal(7, GameManager.gameManager.lives);
		Host.Seconds(0.2f);
		Assert.Equal(6, GameManager.gameManager.lives);
		Assert.True(dog == null);

		// Hurt on a walking DobermanAI far from the cat sets AttackStunt after one step.
		dog = Dog<DobermanAI>(-30, 5, "DobermanWalk");
		dog.Hurt();
		Host.Step();
		Assert.True(Anim(dog).GetBool("AttackStunt"));
	}

	[Fact]
	public void PitbullChasesAtItsSpeedGivesUpBeyondSevenAndBarksOnContact()
	{
		// The walking Pitbull (DogAI), 3 units from the cat, is running right after load and
		// chases left at 5.
		var dog = Dog<DogAI>(0, 3, "PitbullWalk", true, 1, 10);
		Assert.True(Anim(dog).GetBool("Run"));
		Anim(dog).Play("Base Layer.PitbullRun");
		Host.Step();
		Assert.Equal(-5, Body(dog).velocity.x, 3);

		// At 8 units the Pitbull drops the chase. It walks, currentWayPoint goes from 1 back to 0,
		// and it faces right.
		dog = Dog<DogAI>(0, 8, "PitbullRun", true, 1, 10);
		dog.currentWayPoint = 1;
		dog.Flip();
		Host.Step();
		Assert.True(Anim(dog).GetBool("Walk"));
		Assert.Equal(0, dog.currentWayPoint);
		Assert.True(dog.facingRight);

		// At 0.9 units, one step is enough to bark, facing left.
		dog = Dog<DogAI>(0, 0.9f, "PitbullWalk", false, -10, 10);
		Host.Step();
		Assert.True(Anim(dog).GetBool("Bark"));
		Assert.False(dog.facingRight);
	}

	[Fact]
	public void PitbullSightPassesEnemiesButNotOtherLayers()
	{
		var dog = Dog<DogAI>(0, 3, "PitbullWalk", true, 1, 10);
		// A second box tagged Enemy, built with the dog's own value 12, stands between dog and
		// cat, yet Run is still set.
		Scene.Box("OtherDog", "Enemy", 12, 1.5f, 0.6f, 0.2f, 2, true);
		Host.Step();
		Assert.True(Anim(dog).GetBool("Run"));

		dog = Dog<DogAI>(0, 3, "PitbullWalk", true, 1, 10);
		// A box built with 8 in the same place blocks sight, so Run stays cleared.
		Scene.Box("Wall", "Untagged", 8, 1.5f, 0.6f, 0.2f, 2, true);
		Anim(dog).SetBool("Run", false);
		Host.Step();
		Assert.False(Anim(dog).GetBool("Run"));
	}

	[Fact]
	public void DogBackupChasesBarksFreezesTheCatAndTurnsWhenHurtOnPatrol()
	{
		// DogBackup runs on the Doberman animator states. It chases left at 5, and Hurt during the
		// chase leaves it facing left with no step in between.
		var dog = Dog<DogBackup>(0, 3, "DobermanWalk", true, 2, 10);
		Assert.True(Anim(dog).GetBool("Run"));
		Anim(dog).Play("Base Layer.DobermanRun");
		Host.Step();
		Assert.Equal(-5, Body(dog).velocity.x, 3);
		Assert.True(cat.persecuted);
		dog.Hurt();
		Assert.False(dog.facingRight);
		Scene.StepUntil(() => Anim(dog).GetBool("Bark"));
		Anim(dog).Play("Base Layer.DobermanBark");
		Host.Step();
		Assert.False(cat.GetComponent<KimchiUserInput>().enabled);
		// Going back to the walk state clears Bark within one step.
		Anim(dog).Play("Base Layer.DobermanWalk");
		Host.Step();
		Assert.False(Anim(dog).GetBool("Bark"));

		// Hurt while patrolling, with the cat far off at -30, leaves it facing left right away.
		dog = Dog<DogBackup>(-30, 3, "DobermanWalk", false, 0, 10);
		dog.Hurt();
		Assert.False(dog.facingRight);
	}

	[Fact]
	public void DovesWalkAfterTheirDelayTurnAtWaypointsAndFly()
	{
		DoveWalk dove = null;
		DoveFly flyer = null;
		Scene.Load(1, () =>
		{
			Scene.Ground();
			dove = Scene.Box("Dove", "Dove", 12, 0, 0.25f, 0.5f, 0.5f).gameObject.AddComponent<DoveWalk>();
			dove.gameObject.AddComponent<Rigidbody2D>();
			dove.groundCheck = Scene.Child<Transform>(dove, "groundCheck", 0, -0.25f);
			dove.whatIsGround = 1 << 8;
			dove.wayPoints = new[] { Scene.Add<Transform>("right", 3), Scene.Add<Transform>("left", -3) };
			// The flyer has local scale x -1 and a kinematic body, and it moves at -3 in x right
			// after load.
			flyer = Scene.Add<Rigidbody2D>("Flyer", 0, 5).gameObject.AddComponent<DoveFly>();
			flyer.transform.localScale = new Vector3(-1, 1, 1);
			flyer.GetComponent<Rigidbody2D>().isKinematic = true;
		});
		Assert.Equal(-3, flyer.GetComponent<Rigidbody2D>().velocity.x);
		// Until about 2 s the dove stands still with drag 1. Just after, it walks right faster
		// than 1 with drag 8.
		Host.Seconds(1.9f);
		Assert.Equal(0, Body(dove).velocity.x);
		Assert.Equal(1, Body(dove).drag);
		Host.Seconds(0.2f);
		Assert.True(Body(dove).velocity.x > 1);
		Assert.Equal(8, Body(dove).drag);
		// Reaching the right point at 3 switches the index to 1 and turns the dove left. The next
		// step moves it left faster than 1.
		Scene.StepUntil(() => dove.currentWayPoint == 1);
		Assert.False(dove.facingRight);
		Host.Step();
		Assert.True(Body(dove).velocity.x < -1);
		// One Hurt leaves lives at 1.
		dove.Hurt();
		Assert.Equal(1, dove.lives);
	}

	[Fact]
	public void FrogHopsTowardItsWaypointAfterStandingItsTime()
	{
		FrogAI frog = null;
		Scene.Load(1, () =>
		{
			Scene.Ground();
			frog = Scene.Box("Frog", "Frog", 12, 0, 0.25f, 0.5f, 0.5f).gameObject.AddComponent<FrogAI>();
			frog.gameObject.AddComponent<Rigidbody2D>();
			frog.gameObject.AddComponent<Animator>();
			frog.groundCheck = Scene.Child<Transform>(frog, "groundCheck", 0, -0.25f);
			frog.whatIsGround = 1 << 8;
			frog.wayPoints = new[] { Scene.Add<Transform>("a", 5), Scene.Add<Transform>("b", 0.5f) };
		});
		// Drag is 8 right after load, and the frog has not moved in x at 1.9 s.
		Assert.Equal(8, Body(frog).drag);
		Host.Seconds(1.9f);
		Assert.Equal(0, Body(frog).velocity.x);
		// A hop is detected as upward speed above 1. The frog heads right toward a at 5 with scale
		// x 1, and two steps later drag is 1.
		Scene.StepUntil(() => Body(frog).velocity.y > 1);
		Assert.True(Body(frog).velocity.x > 0);
		Assert.Equal(1, frog.transform.localScale.x);
		Host.Step(2);
		Assert.Equal(1, Body(frog).drag);
		Assert.Equal(0, frog.currentWayPoint);
		// The index moves to 1 only once the frog is past 4, near a at 5. Its next hop goes left
		// with scale x -1.
		Scene.StepUntil(() => frog.currentWayPoint == 1);
		Assert.True(frog.transform.position.x > 4);
		Scene.StepUntil(() => Body(frog).velocity.x < 0);
		Assert.Equal(-1, frog.transform.localScale.x);
	}

	[Fact]
	public void MolesWakeNearTheCatAndTheirEventsSwitchCollidersSoundsAndDust()
	{
		NormalMole mole = null;
		FinalBossMoleAI boss = null;
		Scene.Load(1, () =>
		{
			Scene.Cat();
			mole = Scene.Add<NormalMole>("Mole", 6);
			mole.gameObject.AddComponent<BoxCollider2D>();
			mole.gameObject.AddComponent<AudioSource>();
			// The mole's Animator starts disabled and its activationDist is 5. Moving the mole
			// from 6 to 4 enables the Animator within one step.
			mole.gameObject.AddComponent<Animator>().enabled = false;
			mole.activationDist = 5;
			mole.fxLairArise = new AudioClip("arise");
			boss = Scene.Add<FinalBossMoleAI>("BossMole", 20);
			boss.gameObject.AddComponent<BoxCollider2D>();
			boss.gameObject.AddComponent<BoxCollider2D>();
			boss.gameObject.AddComponent<AudioSource>();
			boss.gameObject.AddComponent<SpriteRenderer>();
			boss.gameObject.AddComponent<Animator>();
			Scene.Child<Animator>(boss, "Dust");
			boss.numTimes = 2;
			boss.flashDelay = 0.1f;
		});
		Assert.False(Anim(mole).enabled);
		mole.transform.position = new Vector3(4, 0);
		Host.Step();
		Assert.True(Anim(mole).enabled);
		mole.DisableCollider();
		Assert.False(mole.coll.enabled);
		mole.PlayAriseLairSound();
		Assert.Same(mole.fxLairArise, mole.GetComponent<AudioSource>().clip);

		boss.EnableCollider();
		Assert.True(boss.coll1.enabled && boss.coll2.enabled);
		boss.FadeInDust();
		Assert.True(Anim(boss.dust.transform).GetBool("FadeIn"));
		// While the flash coroutine runs, the boss is on layer 21 with its sprite hidden. With
		// numTimes 2 and flashDelay 0.1 it is back on 12 by 0.45 s.
		boss.StartCoroutine(boss.FlashSprite());
		Assert.Equal(21, boss.gameObject.layer);
		Assert.False(boss.enemySprite.enabled);
		Host.Seconds(0.45f);
		Assert.Equal(12, boss.gameObject.layer);
		// Playing HideExitDust turns off both colliders within one step.
		Anim(boss).Play("Base Layer.HideExitDust");
		Host.Step();
		Assert.False(boss.coll1.enabled || boss.coll2.enabled);
	}

	/// <summary>
	/// Builds the crow at (0,10) with five waypoint transforms, a 1 s wait between attacks, 3 s of
	/// attacking and one flight, and stores the cat in the shared field.
	/// </summary>
	static FinalBoss1 Crow()
	{
		FinalBoss1 crow = null;
		Scene.Load(1, () =>
		{
			cat = Scene.Cat();
			crow = Scene.Add<FinalBoss1>("Crow", 0, 10);
			crow.gameObject.AddComponent<BoxCollider2D>();
			crow.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
			crow.gameObject.AddComponent<Animator>().Play("Base Layer.CrowIdle");
			// The crow tests use these indices directly: waypoint 1 is moved to retarget a dive,
			// and waypoints 3 and 4 are the lateral legs whose heights get rewritten.
			crow.waypoints = new[] { new Vector2(0, 10), new Vector2(10, 10), new Vector2(0, 12), new Vector2(-10, 5), new Vector2(10, 5) }
				.Select(p => Scene.Add<Transform>("crowPoint", p.x, p.y)).ToArray();
			crow.timebetweenAttacks = 1;
			crow.timeAttacking = 3;
			crow.maxFlights = 1;
		});
		// Turns off collisions between layers 21 and 13 for the whole run.
		Physics2D.IgnoreLayerCollision(21, 13);
		return crow;
	}

	[Fact]
	public void CrowIdlesDivesAtTheCatsGroundHeightAndEndsTheDiveOnContact()
	{
		// With timebetweenAttacks 1, Attack is still false at 0.9 s and true by 1.1 s.
		var crow = Crow();
		Host.Seconds(0.9f);
		Assert.False(Anim(crow).GetBool("Attack"));
		Host.Seconds(0.2f);
		Assert.True(Anim(crow).GetBool("Attack"));

		// In the attack state the crow first moves at (6,0). After the cat is raised to height 6,
		// it drops faster than 3.
		Anim(crow).Play("Base Layer.CrowAttack");
		Host.Step();
		Assert.Equal(new Vector2(6, 0), Body(crow).velocity);
		cat.transform.position = new Vector3(0, 6);
		Host.Step();
		Assert.True(Body(crow).velocity.y < -3);

		// Waypoint 1 is moved to (-10,0.6) and the crow is placed at (1.5,0.6), beside the cat.
		// Stepping until ToIdle shows the dive ended with zero velocity and the crow on layer 21.
		cat.transform.position = new Vector3(0, 0.54f);
		Host.Step(2);
		crow.waypoints[1].position = new Vector3(-10, 0.6f);
		crow.transform.position = new Vector3(1.5f, 0.6f);
		Scene.StepUntil(() => Anim(crow).GetBool("ToIdle"));
		Assert.Equal(Vector2.zero, Body(crow).velocity);
		Assert.Equal(21, crow.gameObject.layer);
		// Replaying the attack now heads for the moved waypoint 1, at -6 in x.
		Anim(crow).Play("Base Layer.CrowAttack");
		Host.Step(2);
		Assert.Equal(-6, Body(crow).velocity.x, 3);
		// Placed 0.05 from its idle point at (0,10), the crow in the back-to-idle state sets Idle.
		Anim(crow).Play("Base Layer.CrowBackToIdle");
		crow.transform.position = new Vector3(0, 10.05f);
		Host.Step();
		Assert.True(Anim(crow).GetBool("Idle"));
	}

	[Fact]
	public void CrowRetreatsAndFliesLateralLegsAtOneNewHeightUntilItsFlightsAreDone()
	{
		// After timeAttacking 3, ToRetreat is set. One retreat step gives waypoints 3 and 4 a
		// shared height between 2 and 9, widens the box collider to 2.096087 and sets StartFlight.
		var crow = Crow();
		Host.Seconds(3.1f);
		Assert.True(Anim(crow).GetBool("ToRetreat"));
		Anim(crow).Play("Base Layer.CrowRetreat");
		Host.Step();
		var right = crow.waypoints[3].position.y;
		Assert.Equal(right, crow.waypoints[4].position.y);
		Assert.InRange(right, 2, 9);
		Assert.Equal(2.096087f, crow.GetComponent<BoxCollider2D>().size.x);
		Assert.True(Anim(crow).GetBool("StartFlight"));

		// The first leg flies left at speed 14. The turn flips the scale to -1, and with
		// maxFlights 1 the return leg ends in ToIdle, with the collider back to 1.176514 and scale
		// 1.
		Anim(crow).Play("Base Layer.CrowRightToLeftFly");
		Host.Step();
		Assert.Equal(14, Body(crow).velocity.magnitude, 3);
		Assert.True(Body(crow).velocity.x < 0);
		Scene.StepUntil(() => Anim(crow).GetBool("StartLeftToRightFly"));
		Assert.Equal(-1, crow.transform.localScale.x);
		Anim(crow).Play("Base Layer.CrowLeftToRightFly");
		Scene.StepUntil(() => Anim(crow).GetBool("ToIdle"));
		Assert.Equal(1.176514f, crow.GetComponent<BoxCollider2D>().size.x);
		Assert.Equal(1, crow.transform.localScale.x);
	}

	[Fact]
	public void EnemyHealthCountsHitsThenExplodesAndRemovesTheEnemy()
	{
		EnemyHealth rat = null;
		Scene.Load(1, () =>
		{
			// The rat sits at x 3. Two hits leave currentHealth 1 and layer 0, and the third sets
			// isDead and freezes the animator with speed 0.
			rat = Scene.Add<EnemyHealth>("Rat", 3);
			rat.gameObject.AddComponent<Animator>();
			rat.gameObject.AddComponent<SpriteRenderer>();
			rat.explosionPrefab = Host.Prefab("Explosion");
			rat.flashDelay = 0.1f;
		});
		rat.TakeDamage();
		rat.TakeDamage();
		Assert.Equal(1, rat.currentHealth);
		Assert.Equal(0, rat.gameObject.layer);
		// The explosion appears at the rat's x by 0.52 s, and the rat is destroyed by 0.62 s.
		rat.TakeDamage();
		Assert.True(rat.isDead);
		Assert.Equal(0, Anim(rat).speed);
		Host.Seconds(0.52f);
		Assert.Equal(3, GameObject.Find("Explosion(Clone)").transform.position.x);
		Assert.True(rat != null);
		Host.Seconds(0.1f);
		Assert.True(rat == null);
	}

	[Fact]
	public void FinalBossBlinksAndItsDeathSlowsTimeAndTheMusic()
	{
		EnemyHealth boss = null;
		Scene.Load(1, () =>
		{
			Scene.Cat();
			// The first hit puts the boss on layer 21, and it is back on 20 by 2.1 s. The second,
			// lethal hit sets timeScale 0.1, fixedDeltaTime 0.002 and music factor 0.7, and
			// disables FinalBoss1.
			boss = Scene.Add<EnemyHealth>("Final_Boss", 5, 5);
			boss.gameObject.AddComponent<FinalBoss1>().waypoints = new Transform[0];
			boss.gameObject.AddComponent<Animator>();
			boss.gameObject.AddComponent<SpriteRenderer>();
			boss.gameObject.AddComponent<AudioSource>();
			boss.startingHealth = 2;
			boss.flashDelay = 0.1f;
			boss.explosionPrefab = Host.Prefab("Explosion");
			// The explosion prefab gets an AudioSource so its pitch, 0.3 at 1.7 s, can be read.
			boss.explosionPrefab.AddComponent<AudioSource>();
		});
		boss.TakeDamage();
		Assert.Equal(21, boss.gameObject.layer);
		Host.Seconds(2.1f);
		Assert.Equal(20, boss.gameObject.layer);
		boss.TakeDamage();
		Assert.Equal(0.1f, Time.timeScale);
		Assert.Equal(0.002f, Time.fixedDeltaTime);
		Assert.Equal(0.7f, GameObject.Find("BackgroundMusic").GetComponent<BackgroundMusic>().factor);
		Assert.False(boss.GetComponent<FinalBoss1>().enabled);
		Host.Seconds(1.7f);
		Assert.Equal(0.3f, GameObject.Find("Explosion(Clone)").GetComponent<AudioSource>().pitch);
		Host.Seconds(0.2f);
		Assert.True(boss == null);
	}

	[Fact]
	public void AnEnemyFallingIntoAHoleRemovesItsParent()
	{
		GameObject parent = null;
		Scene.Load(1, () =>
		{
			// The rat, a child of RatGroup, starts at height 3 above the Hole box. Within 1 s the
			// whole parent object is destroyed, not only the rat.
			Scene.Box("Hole", "Hole", 0, 0, 0, 4, 1);
			parent = new GameObject("RatGroup");
			var rat = Scene.Child<EnemyHealth>(parent.transform, "Rat", 0, 3);
			rat.gameObject.AddComponent<BoxCollider2D>();
			rat.gameObject.AddComponent<Rigidbody2D>();
		});
		Host.Seconds(1);
		Assert.True(parent == null);
	}

	[Fact]
	public void LasersMoveBetweenWaypointsDrawTheirBeamAndTheCameraHums()
	{
		LaserMovement mover = null;
		Laser laser = null;
		SurveillanceCameraSound sound = null;
		Scene.Load(1, () =>
		{
			// The mover at speed 2 first heads right toward a at 4, and by 1.6 s it is moving left
			// at -2.
			mover = Scene.Add<LaserMovement>("Mover");
			mover.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
			mover.wayPoints = new[] { Scene.Add<Transform>("a", 4), Scene.Add<Transform>("b", 0) };
			mover.speed = 2;
			laser = Scene.Add<Laser>("Laser");
			laser.gameObject.AddComponent<LineRenderer>();
			laser.begin = Scene.Add<Transform>("begin", 1, 5);
			laser.end = Scene.Add<Transform>("end", 2, 0);
			sound = Scene.Add<SurveillanceCameraSound>("Camera");
			sound.gameObject.AddComponent<AudioSource>();
			sound.laser = laser.transform;
			sound.cameraFx = new AudioClip("hum");
		});
		Assert.Equal(2, Body(mover).velocity.x);
		Host.Seconds(1.6f);
		Assert.Equal(-2, Body(mover).velocity.x);
		// The beam's second point matches the end transform at (2,0).
		Assert.Equal(new Vector3(2, 0), laser.laser.GetPosition(1));
		Assert.False(sound.GetComponent<AudioSource>().isPlaying);
		// Rotating the laser to 30 degrees starts the camera hum, and 120 degrees stops it.
		laser.transform.rotation = Quaternion.Euler(0, 0, 30);
		Host.Step();
		Assert.True(sound.GetComponent<AudioSource>().isPlaying);
		laser.transform.rotation = Quaternion.Euler(0, 0, 120);
		Host.Step();
		Assert.False(sound.GetComponent<AudioSource>().isPlaying);
	}
}
