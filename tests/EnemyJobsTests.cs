// Jobs 9 to 16: the enemies, the helicopter and the money they drop.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyJobsTests
{
	static GameObject Hero { get { return Scenes.Hero[1]; } }
	static float HeroHealth { get { return Scenes.PlayerHealth.CurrentHealth; } }

	/// <summary>
	/// With gravity off and no forces added, Rigidbody.Integrate leaves a launched copy's velocity
	/// unchanged, which the bullet and grenade velocity checks below read.
	/// </summary>
	static GameObject Prefab(string name, bool body = false)
	{
		GameObject go = new GameObject(name);
		if (body)
			go.AddComponent<Rigidbody>().useGravity = false;
		Host.MakePrefab(go);
		return go;
	}

	/// <summary>
	/// Matches the exact name over every object FindObjectsOfType returns, so an instantiated copy
	/// is counted under its name with (Clone) appended.
	/// </summary>
	static int Count(string name) { return UnityEngine.Object.FindObjectsOfType<GameObject>().Count(g => g.name == name); }

	/// <summary>
	/// Advances in frames of 1/60 s and stops as soon as done() holds. The result is one last
	/// check, so a condition reached on the final frame still passes. A 1 s limit gives about 60
	/// frames, and false means the condition never held.
	/// </summary>
	static bool RunUntil(Func<bool> done, float seconds)
	{
		for (float t = 0f; t < seconds && !done(); t += 1f / 60f)
			Host.Frame();
		return done();
	}

	// The level's spawned melee enemies, once the generator has placed them.
	static MyEnemyAI[] Enemies(int level)
	{
		World.Level(level);
		Host.Run(0.2f);
		return UnityEngine.Object.FindObjectsOfType<MyEnemyAI>();
	}

	/// <summary>
	/// Only X and Z change and the current height is kept, which the head-shot test relies on to
	/// keep a lowered y.
	/// </summary>
	static void Put(Component c, float x, float z) { c.transform.position = new Vector3(x, c.transform.position.y, z); }

	// The hero aims and holds the trigger; shots leave every ShootTimeout along +z from SHootOrigin.
	static void Fire(bool on)
	{
		// Fire2 is pressed and held for half a second before Fire1 is set, and it stays pressed
		// afterwards even when on is false. Callers end the shooting by setting Fire1 back to
		// false.
		Host.SetButton("Fire2", true);
		Host.Run(0.5f);
		Host.SetButton("Fire1", on);
	}

	// An armed enemy as a scene holds it: HealthManager, EnemyShooting, ArmedEnemyShootingPoint (woken by EnemyShooting).
	static EnemyShooting Armed(string name, float x, float z, string tag = "Enemy")
	{
		EnemyShooting s = null;
		Host.Build(() =>
		{
			GameObject e = Scenes.Make(name, null, x, 0f, z, tag);
			// By the stub collider code, this capsule's box runs from the feet up to 1.8 (center
			// 0.9, half height 0.9) and 0.4 to each side, so the Origin below, 0.6 forward, lies
			// outside it.
			CapsuleCollider body = e.AddComponent<CapsuleCollider>();
			body.center = new Vector3(0f, 0.9f, 0f);
			body.height = 1.8f;
			body.radius = 0.4f;
			e.AddComponent<Animator>();
			e.AddComponent<NavMeshAgent>();
			e.AddComponent<AudioSource>();
			e.AddComponent<HealthManager>().health = 100;
			e.AddComponent<ArmedEnemyShootingPoint>().enabled = false;
			s = e.AddComponent<EnemyShooting>();
			s.origin = s.muzzlePoint = Scenes.Make("Origin", e, 0f, 1.5f, 0.6f).transform;
			s.muzzle = Prefab("MuzzleFlash");
			s.muzzle.AddComponent<MeshRenderer>();
			s.bullet = Prefab("Bullet", true);
			s.bloodObj = Prefab("Blood");
			s.healthBar = Scenes.Make("HealthBar", e, 0f, 2.2f, 0f);
			s.shootSound = new AudioClip { name = "Shot" };
			s.dieSound = new AudioClip { name = "Die" };
			GameObject mission = Scenes.Make("MissionManager", null, 0f, 0f, 0f);
			mission.AddComponent<ScriptManager>();
			mission.SetActive(false);
			s.GameManager = mission;
		});
		return s;
	}

	// ---------------------------------------------------------------- 9 Melee enemies attack

	[Fact]
	public void Job9_EnemySeesChasesAndItsForearmHurtsThePlayer()
	{
		MyEnemyAI e = Enemies(3)[0];
		Put(e, 0f, 8f);
		BoxCollider eye = null;
		Host.Build(() =>
		{
			GameObject vision = Scenes.Make("Vision", e.gameObject, 0f, 0f, 0f);
			eye = vision.AddComponent<BoxCollider>();
			eye.isTrigger = true;
			// The box is offset 6 back and is 12 long. With the enemy at z 8 (stub boxes ignore
			// rotation), it spans z -4 to 8, x ±1 and y 0 to 2, reaching past the origin.
			eye.center = new Vector3(0f, 1f, -6f);
			eye.size = new Vector3(2f, 2f, 12f);
			vision.AddComponent<EnemyVision>();
		});
		Host.Run(0.5f);
		// Within half a second the vision must hand the hero to NavAgentMove, switch its own
		// collider off and let the agent walk the enemy below z 7.
		Assert.Same(Hero, e.GetComponent<NavAgentMove>().FollowObject);
		Assert.False(eye.enabled);
		Assert.True(e.transform.position.z < 7f);

		// The first damage must come within 6 s, with the enemy by then within 1.5 of the hero and
		// Attack1 set.
		Assert.True(RunUntil(() => HeroHealth < 100f, 6f));
		Assert.True(Vector3.Distance(e.transform.position, Hero.transform.position) <= 1.5f);
		Assert.True(e.GetComponent<Animator>().GetBool("Attack1"));
		Host.Run(1.5f);
		// Exactly 90 a further 1.5 s on means the damage over the approach and that span totals
		// 10.
		Assert.Equal(90f, HeroHealth);
	}

	[Fact]
	public void Job9_ShurikenFliesAndHurtsThePlayer()
	{
		World.Level(3);
		var thrower = (GameObject)UnityEngine.Object.Instantiate(Scenes.EnemyShuriken, new Vector3(0f, 0f, 5f), Quaternion.identity);
		// With a stopping distance of 6, the stub's EngineUpdate returns early while the target is
		// within 6 on the XZ plane, so the agent takes no step then.
		thrower.GetComponent<NavMeshAgent>().stoppingDistance = 6f;
		thrower.GetComponent<NavAgentMove>().FollowObject = Hero;
		Assert.True(RunUntil(() => Count("Shuriken(Clone)") > 0, 5f));
		Assert.True(thrower.GetComponent<Animator>().GetBool("Throw_Shuriken"));
		GameObject star = GameObject.Find("Shuriken(Clone)");
		float z = star.transform.position.z;
		Assert.True(RunUntil(() => HeroHealth < 100f, 3f));
		// The star's z has fallen since it was first seen, so it flew toward lower z, and the hit
		// took exactly 10.
		Assert.True(star.transform.position.z < z);
		Assert.Equal(90f, HeroHealth);
		// One frame after the damage, the star must compare equal to null, so it was destroyed on
		// the hit.
		Host.Frame();
		Assert.True(star == null);
	}

	[Fact]
	public void Job9_IdlesSwitchWhileStillAndStopWhenTheAgentMoves()
	{
		MyEnemyAI e = Enemies(3)[0];
		NavAgentMove move = e.GetComponent<NavAgentMove>();
		move.enabled = false;
		RandomIdleAnim idle = e.gameObject.AddComponent<RandomIdleAnim>();
		Animator a = e.GetComponent<Animator>();
		// set(from) counts how many of RandomIdle{from} to RandomIdle4 are true. Range(from, 5 -
		// from) yields from..4, so set(0) checks all five and set(1) leaves out RandomIdle0.
		Func<int, int> set = from => Enumerable.Range(from, 5 - from).Count(i => a.GetBool("RandomIdle" + i));
		// Timeline: none is set at 4.8 s, exactly one by 5.2 s, still exactly one at 15.4 s. Once
		// the agent is re-enabled, 0.1 s clears RandomIdle1 to 4 and switches RandomIdleAnim off.
		Host.Run(4.8f);
		Assert.Equal(0, set(0));
		Host.Run(0.4f);
		Assert.Equal(1, set(0));
		Host.Run(10.2f);
		Assert.Equal(1, set(0));
		move.enabled = true;
		Host.Run(0.1f);
		Assert.Equal(0, set(1));
		Assert.False(idle.enabled);
	}

	[Theory]
	[InlineData("bat")]
	[InlineData("dead hero")]
	public void Job9_NoSwingWithABatOrAtADeadHero(string why)
	{
		MyEnemyAI e = Enemies(3)[0];
		Put(e, 0f, 1.2f);
		if (why == "bat")
			e.GetComponent<AIEnemyHit>().hasBat = true;
		else
			Scenes.PlayerHealth.TakeDamage(100f);
		e.GetComponent<NavAgentMove>().FollowObject = Hero;
		// A false result means Attack1 never turned on at any frame of the 5 s, both with the bat
		// and with the hero already killed by 100 damage.
		Assert.False(RunUntil(() => e.GetComponent<Animator>().GetBool("Attack1"), 5f));
	}

	// ---------------------------------------------------------------- 10 Enemies take damage and die

	[Fact]
	public void Job10_ShotEnemyFlinchesAlertsOthersAndDiesOnce()
	{
		MyEnemyAI[] all = Enemies(3);
		MyEnemyAI e = all[0], near = all[1];
		// At x 0.25 this enemy stands in the hero's +z line of fire. The second enemy at (-8, 8)
		// is off that line but must still end up following the hero.
		Put(e, 0.25f, 10f);
		Put(near, -8f, 8f);
		GameObject icon = e.GetComponent<bl_MiniMapItem>().Icon;
		Fire(true);
		Assert.True(RunUntil(() => e.CurrentHealth < 100f, 1f));
		// A bar scale of 0.75 after the first hit means that hit took a quarter of it.
		Assert.Equal(0.75f, e.HealthBar.transform.localScale.y);
		Assert.True(e.GetComponent<Animator>().GetBool("GetHit"));
		Assert.Same(Hero, e.GetComponent<NavAgentMove>().FollowObject);
		Assert.Same(Hero, near.GetComponent<NavAgentMove>().FollowObject);

		Assert.True(RunUntil(() => e.isDead, 2f));
		Host.Run(0.5f);
		Host.SetButton("Fire1", false);
		// Level 3 spawns four enemies (checked in Job11), so one kill reads 1/4.
		Assert.Equal("1/4", Scenes.EnemyCounterText.text);
		Assert.True(icon == null);
		// Counting from the death, the money is still hidden at 0.5 s and shown and detached by 4
		// s. The enemy is destroyed by 6.1 s, while the money remains.
		Assert.False(e.Money.activeSelf);
		Host.Run(3.5f);
		Assert.True(e.Money.activeSelf);
		Assert.Null(e.Money.transform.parent);
		Assert.True(e != null);
		Host.Run(2.1f);
		Assert.True(e == null);
		// The destroyed enemy only compares equal to null. Its managed object still exists, so
		// reading Money from it still works.
		Assert.True(e.Money != null);
	}

	[Fact]
	public void Job10_HeadShotKillsAtOnceAndCountsOnce()
	{
		MyEnemyAI gangster = Enemies(4).Single(x => x.name == "EnemyGangster(Clone)");
		// The gangster starts at x 3, off the firing line, lowered to y -0.3. Once IsShooting
		// shows the shooting has begun, Put moves it into the line and keeps that height.
		gangster.transform.position = new Vector3(3f, -0.3f, 8f);
		Fire(true);
		Host.Run(0.4f);
		Assert.True(Scenes.PlayerController.IsShooting);
		Put(gangster, 0.25f, 8f);
		Assert.True(RunUntil(() => gangster.isDead, 1f));
		Host.SetButton("Fire1", false);
		Host.Run(0.5f);
		// Level 4 spawns five enemies, and the head shot must count as one kill. Its single
		// HeadShotText copy is gone within 3 s.
		Assert.Equal("1/5", Scenes.EnemyCounterText.text);
		Assert.Equal(1, Count("HeadShotText(Clone)"));
		Host.Run(3f);
		Assert.Equal(0, Count("HeadShotText(Clone)"));
	}

	[Fact]
	public void Job10_DamageNeedsTheHeroAttackingAndACivilianFailsTheLevel()
	{
		MyEnemyAI[] all = Enemies(3);
		// While the hero is not attacking, EnemyDamage leaves the health at 100.
		all[0].EnemyDamage(50f);
		Assert.Equal(100f, all[0].CurrentHealth);
		Assert.False(Scenes.LevelFailPanel.activeSelf);
		all[1].gameObject.tag = "Civillian";
		all[1].EnemyDamage(10f);
		// Damaging an enemy retagged Civillian, even by 10, opens the level-fail panel.
		Assert.True(Scenes.LevelFailPanel.activeSelf);
	}

	// The hero's fist (PlayerAI) while the hero's swing is on (IsHittingScript on the hero, its Attack1 as the attack clip sets it).
	[Fact]
	public void Job10_FistHurtsAnEnemyOncePerContactWhileSwinging()
	{
		MyEnemyAI e = Enemies(3)[0];
		Host.Build(() =>
		{
			Hero.AddComponent<IsHittingScript>();
			// The fist sphere sits 1 up and 0.8 ahead. At unit scale, radius 0.3 gives a box from
			// 0.5 to 1.1 ahead of the hero (stub boxes ignore rotation).
			GameObject fist = Scenes.Make("Fist", Hero, 0f, 1f, 0.8f);
			SphereCollider c = fist.AddComponent<SphereCollider>();
			c.isTrigger = true;
			c.radius = 0.3f;
			fist.AddComponent<PlayerAI>();
		});
		Scenes.WeaponController.SelectWeaponByIndex(0);
		Host.SetButton("Fire1", true);
		Hero.GetComponent<Animator>().SetBool("Attack1", true);
		Host.Frame();
		Vector3 p = Hero.transform.position;
		e.transform.position = p + new Vector3(0f, 0f, 1.2f);
		Host.Run(0.5f);
		// 100 down to 80 is 20 per contact. Moving the enemy 8 away for 0.1 s ends the contact, so
		// bringing it back starts a new one and costs another 20, down to 60.
		Assert.Equal(80f, e.CurrentHealth);
		Assert.Equal(1, Count("BloodSplash(Clone)"));
		Assert.True(Scenes.ParticleList.HitSound.isPlaying);
		e.transform.position = p + new Vector3(0f, 0f, 8f);
		Host.Run(0.1f);
		e.transform.position = p + new Vector3(0f, 0f, 1.2f);
		Host.Run(0.1f);
		Assert.Equal(60f, e.CurrentHealth);
		Host.Run(3f);
		Assert.Equal(0, Count("BloodSplash(Clone)"));
	}

	// ---------------------------------------------------------------- 11 Spawns and level objectives

	[Fact]
	public void Job11_OneEnemyPerMarkerAndTheLastKillOpensTheEndPoint()
	{
		MyEnemyAI[] all = Enemies(3);
		// The names are sorted so the check does not depend on the order FindObjectsOfType
		// returns.
		Assert.Equal(new[] { "EnemyHand(Clone)", "EnemyHand(Clone)", "EnemyPolice(Clone)", "EnemyPolice(Clone)" }, all.Select(x => x.name).OrderBy(n => n));
		Assert.Equal("0/4", Scenes.EnemyCounterText.text);
		GameObject end = Scenes.Levels[2].transform.FindChild("EndPoint").gameObject;
		// Killing three of the four leaves the end point shut. The fourth kill opens it, shows the
		// hint and hides the controls canvas.
		foreach (MyEnemyAI x in all.Skip(1))
			x.DieEnemy();
		Assert.Equal("3/4", Scenes.EnemyCounterText.text);
		Assert.False(end.activeSelf);
		all[0].DieEnemy();
		Assert.Equal("4/4", Scenes.EnemyCounterText.text);
		Assert.True(end.activeSelf);
		Assert.True(Scenes.HintPanel.activeSelf);
		Assert.Equal("Enter into Enemies Hide-Out, Follow Green Circle!", Scenes.HintText.text);
		Assert.False(Scenes.ControlsCanvas.activeSelf);
	}

	[Fact]
	public void Job11_Level7EndsInSuccessAfterTheLastKill()
	{
		foreach (MyEnemyAI x in Enemies(7))
			x.DieEnemy();
		Assert.Equal("6/6", Scenes.EnemyCounterText.text);
		// The success panel appears between 2.4 s and 2.6 s after the sixth kill, and level 8 is
		// then saved as unlocked.
		Host.Run(2.4f);
		Assert.False(Scenes.LevelSuccessPanel.activeSelf);
		Host.Run(0.2f);
		Assert.True(Scenes.LevelSuccessPanel.activeSelf);
		Assert.False(Scenes.HintPanel.activeSelf);
		Assert.Equal(8, PlayerPrefs.GetInt("UnlockedLevel"));
	}

	// ---------------------------------------------------------------- 12 Armed enemies

	[Fact]
	public void Job12_ArmedEnemyClosesInShootsAndReloads()
	{
		World.Level(3);
		EnemyShooting s = Armed("Gunman", 0.25f, 12f);
		s.attacked = true;
		Animator a = s.GetComponent<Animator>();
		a.Play("shooting");
		Host.Run(1.1f);
		// With attacked set and the shooting state playing, the gunman must take the hero as its
		// target within 1.1 s.
		Assert.Same(Hero.transform, s.target);
		Assert.True(RunUntil(() => HeroHealth < 100f, 6f));
		// From z 12 it closes to between 3.5 and 4 of the hero, and the first damage is 1 to 4.
		Assert.InRange(HeroHealth, 96f, 99f);
		Assert.InRange(Vector3.Distance(s.transform.position, Hero.transform.position), 3.5f, 4f);
		Host.Run(0.2f);
		Rigidbody bullet = UnityEngine.Object.FindObjectsOfType<Rigidbody>().First(b => b.name == "Bullet(Clone)");
		// The bullet body has no gravity, so a negative z velocity 0.2 s later shows it was
		// launched toward lower z.
		Assert.True(bullet.velocity.z < 0f);
		Assert.True(RunUntil(() => a.GetBool("Reload"), 11f));
	}

	[Fact]
	public void Job12_ShotArmedEnemyWakesAndDiesOnTheHitAfterZero()
	{
		World.Level(3);
		// At z 40 and not yet attacked, the gunman wakes only on being hit: one frame after the
		// first damage, attacked is true and the shooting point is enabled.
		EnemyShooting s = Armed("Gunman", 0.25f, 40f);
		HealthManager h = s.GetComponent<HealthManager>();
		Host.Run(0.6f);
		Fire(true);
		Assert.True(RunUntil(() => h.health < 100, 1f));
		Host.Frame();
		Assert.True(s.attacked);
		Assert.True(s.GetComponent<ArmedEnemyShootingPoint>().enabled);
		Assert.Equal(0.75f, s.healthBar.transform.localScale.x);
		Assert.True(RunUntil(() => h.health <= 0, 1f));
		// Health at 0 is not yet death. die turns true only on a later hit, within 0.5 s, while
		// Fire1 is still held.
		Assert.False(s.die);
		Assert.True(RunUntil(() => s.die, 0.5f));
		Host.SetButton("Fire1", false);
		Assert.False(s.muzzle.GetComponent<Renderer>().enabled);
		// The body must survive 4.8 s and be destroyed by 5.1 s.
		Host.Run(4.8f);
		Assert.True(s != null);
		Host.Run(0.3f);
		Assert.True(s == null);
	}

	[Fact]
	public void Job12_FriendShootsTheEnemyTaggedEnemy()
	{
		foreach (MyEnemyAI x in Enemies(3))
			UnityEngine.Object.Destroy(x.gameObject);
		// One frame lets the destroyed level enemies go, so only the two built here remain.
		Host.Frame();
		EnemyShooting foe = Armed("Foe", 20f, 30f);
		EnemyShooting friend = Armed("Friend", 20f, 20f, "Partner");
		// The friend stands 10 nearer the origin on the same x. Tagged Partner with Friend set, it
		// must target the Enemy-tagged foe, wake it and hit it for 4 to 9 in all.
		friend.Friend = true;
		friend.attacked = true;
		friend.GetComponent<Animator>().Play("shooting");
		Assert.True(RunUntil(() => foe.attacked, 5f));
		Assert.Same(foe.transform, friend.target);
		Assert.True(foe.GetComponent<Animator>().GetBool("attacked"));
		Assert.InRange(foe.GetComponent<HealthManager>().health, 91, 96);
	}

	[Fact]
	public void Job12_MovesOnceToItsShootingPoint()
	{
		World.Level(3);
		EnemyShooting s = Armed("Gunman", 20f, 20f);
		GameObject point = Scenes.Make("ShootingPoint", null, 20f, 0f, 28f);
		ChangeShootingPoint change = s.gameObject.AddComponent<ChangeShootingPoint>();
		change.shootingPoint = point.transform;
		// For 2.9 s the gunman keeps its z exactly. Within 8 s more it must get within 1 of the
		// point 8 ahead.
		Host.Run(2.9f);
		Assert.Equal(20f, s.transform.position.z);
		Assert.True(RunUntil(() => Vector3.Distance(s.transform.position, point.transform.position) < 1f, 8f));
		Host.Frame();
		Animator a = s.GetComponent<Animator>();
		Assert.False(a.GetBool("run"));
		Assert.True(a.GetBool("shoot"));
		Assert.True(s.GetComponent<ArmedEnemyShootingPoint>().enabled);
		Vector3 at = s.transform.position;
		// Moving the point once it has arrived must not move the enemy again over 8 s.
		point.transform.position = new Vector3(20f, 0f, 10f);
		Host.Run(8f);
		Assert.Equal(at, s.transform.position);
	}

	[Fact]
	public void Job12_GrenadeComesAt155sOncePerThrowAndWeakerWithin11()
	{
		World.Level(3);
		ThrowGrenade near = null, far = null;
		Host.Build(() =>
		{
			GameObject grenade = Prefab("Grenade", true);
			Func<float, float, ThrowGrenade> thrower = (x, z) =>
			{
				GameObject e = Scenes.Make("Thrower", null, x, 0f, z);
				e.AddComponent<Animator>();
				Scenes.Make("Hand", e, 0.3f, 1.4f, 0f, "RightHandHold");
				ThrowGrenade t = e.AddComponent<ThrowGrenade>();
				t.target = Hero.transform;
				t.grenade = grenade;
				t.weaponIndicator = Scenes.Make("Indicator", e, 0.3f, 1.4f, 0f);
				t.weaponIndicator.SetActive(false);
				t.speed = 500f;
				return t;
			};
			near = thrower(-5f, 8f);
			far = thrower(5f, 20f);
		});
		near.GetComponent<Animator>().Play("throw_grenade");
		far.GetComponent<Animator>().Play("throw_grenade");
		// No grenade exists by 1.5 s, and the near thrower's indicator is shown. By 1.65 s both
		// have thrown and the indicator is hidden.
		Host.Run(1.5f);
		Assert.Equal(0, Count("Grenade(Clone)"));
		Assert.True(near.weaponIndicator.activeSelf);
		Host.Run(0.15f);
		// Sorting by x puts the near thrower's grenade first, because that thrower is built at x
		// -5 and the far one at x 5.
		Rigidbody[] thrown = UnityEngine.Object.FindObjectsOfType<Rigidbody>().Where(b => b.name == "Grenade(Clone)").OrderBy(b => b.transform.position.x).ToArray();
		Assert.Equal(2, thrown.Length);
		Assert.False(near.weaponIndicator.activeSelf);
		Assert.Equal(5f, thrown[0].velocity.magnitude, 3);
		// The same speed of 500 gives 5 for the near throw and 10 for the far one, so the nearer
		// throw is the weaker. Two seconds later there are still only two copies, one per throw.
		Assert.Equal(10f, thrown[1].velocity.magnitude, 3);
		Host.Run(2f);
		Assert.Equal(2, Count("Grenade(Clone)"));
	}

	// ---------------------------------------------------------------- 13 Base-fight enemies

	static EnemyBaseFight BaseEnemy()
	{
		EnemyBaseFight f = null;
		Host.Build(() =>
		{
			GameObject e = Scenes.Make("BaseEnemy", null, 0f, 0f, -30f, "Enemy");
			CapsuleCollider body = e.AddComponent<CapsuleCollider>();
			body.center = new Vector3(0f, 0.9f, 0f);
			body.height = 1.8f;
			e.AddComponent<Animator>();
			NavMeshAgent agent = e.AddComponent<NavMeshAgent>();
			agent.stoppingDistance = 1.5f;
			MyEnemyAI ai = e.AddComponent<MyEnemyAI>();
			ai.forearm = Scenes.Make("Forearm", e, 0.3f, 1.2f, 0.6f);
			ai.HealthBar = Scenes.Make("HealthBar", Scenes.Make("HealthBarCanvas", e, 0f, 2.2f, 0f), 0f, 0f, 0f);
			f = e.AddComponent<EnemyBaseFight>();
			f.walkPos = new[] { Scenes.Make("WalkPos1", e, 0f, 0f, -2f), Scenes.Make("WalkPos2", e, 0f, 0f, -12f) };
			f.Origin = Scenes.Make("Origin", e, 0f, 1.5f, 0.6f).transform;
			f.Bullet = Prefab("Bullet");
			GameObject zone = Scenes.Make("Zone", e, 0f, 0f, 0f);
			BoxCollider box = zone.AddComponent<BoxCollider>();
			box.isTrigger = true;
			// At 24 by 4 by 24 around the enemy at z -30, the zone spans z -42 to -18 and x -12 to
			// 12 while the enemy stands there. The hero at z -20 is inside it, and at the origin
			// outside it.
			box.size = new Vector3(24f, 4f, 24f);
			zone.AddComponent<AttacknCool>();
		});
		return f;
	}

	[Fact]
	public void Job13_PlayerInTheZoneIsChasedAndGetsBurstsOf8()
	{
		World.Level(3);
		EnemyBaseFight f = BaseEnemy();
		Host.Run(1f);
		Hero.transform.position = new Vector3(0f, 0f, -20f);
		Host.Run(0.1f);
		Assert.True(f.FollowObject);
		// While chasing, the stopping distance rises to between 6 and 9. The first bullet comes
		// with the enemy inside that distance.
		Assert.InRange(f.nma.stoppingDistance, 6f, 9f);
		Assert.True(RunUntil(() => Count("Bullet(Clone)") > 0, 10f));
		Assert.True(Vector3.Distance(f.transform.position, Hero.transform.position) < f.nma.stoppingDistance);
		Assert.True(f.GetComponent<Animator>().GetBool("Attack1"));
		Host.Run(2.5f);
		// 2.5 s after the first bullet, eight copies exist, one burst.
		Assert.Equal(8, Count("Bullet(Clone)"));

		Hero.transform.position = Vector3.zero;
		Host.Run(0.1f);
		Assert.False(f.FollowObject);
		Assert.True(f.canWalk);
		// Once the hero leaves the zone, the chase ends, walking resumes and the stopping distance
		// returns to the 1.5 set in BaseEnemy.
		Assert.Equal(1.5f, f.nma.stoppingDistance);
	}

	[Fact]
	public void Job13_PatrolsBetweenTwoPointsWithStopsOf5s()
	{
		World.Level(3);
		EnemyBaseFight f = BaseEnemy();
		Host.Run(1f);
		float z = f.transform.position.z;
		// The first walk point is 2 behind the start, at z -32. With stopping distance 1.5 the
		// stub agent may stop as early as -30.5, inside the asserted range.
		Assert.InRange(z, -32f, -30.4f);
		Host.Run(3.5f);
		// Still unmoved 3.5 s later, because the stop at the point is still running.
		Assert.Equal(z, f.transform.position.z);
		Host.Run(4.5f);
		// After 8 s in all it is near the second point at z -42. If the speed stays at the stub
		// default of 3.5, the 10-unit leg takes about 2.9 s.
		Assert.InRange(f.transform.position.z, -42f, -40.4f);
	}

	// ---------------------------------------------------------------- 14 Pistol enemies

	[Fact]
	public void Job14_PistolEnemyDrawsStopsAt8AndShoots()
	{
		World.Level(3);
		EnemyShooting s = Armed("PistolEnemy", 0f, 25f);
		GameObject gun = null;
		Host.Build(() =>
		{
			GameObject e = s.gameObject;
			NavAgentMove move = e.AddComponent<NavAgentMove>();
			move.police = true;
			move.FollowObject = Hero;
			e.AddComponent<AIEnemyHit>().hasBat = true;
			MyEnemyAI ai = e.AddComponent<MyEnemyAI>();
			ai.forearm = Scenes.Make("Forearm", e, 0.3f, 1.2f, 0.6f);
			gun = Scenes.Make("Gun", e, 0.3f, 1.3f, 0.4f);
			gun.AddComponent<MeshRenderer>().enabled = false;
			GameObject range = Scenes.Make("Range", e, 0f, 1f, 0f);
			SphereCollider sphere = range.AddComponent<SphereCollider>();
			sphere.isTrigger = true;
			// At unit scale, radius 12 gives a box 24 wide around a point 1 above the enemy, and
			// the box moves with the enemy.
			sphere.radius = 12f;
			var attack = range.AddComponent<CompleteProject.EnemyShootingAttack>();
			attack.EnemyShoots = s;
			attack.Gun = gun;
		});
		Animator a = s.GetComponent<Animator>();
		a.Play("shooting");
		// Pistol must turn on within 5 s. The gun then stays hidden at 0.7 s and shows by 0.9 s.
		Assert.True(RunUntil(() => a.GetBool("Pistol"), 5f));
		Host.Run(0.7f);
		Assert.False(gun.GetComponent<MeshRenderer>().enabled);
		Host.Run(0.2f);
		Assert.True(gun.GetComponent<MeshRenderer>().enabled);
		Host.Run(3f);
		// After 3 s more, the enemy has stopped 7.5 to 8 from the hero and must deal damage within
		// 1 s.
		Assert.InRange(Vector3.Distance(s.transform.position, Hero.transform.position), 7.5f, 8f);
		Assert.True(RunUntil(() => HeroHealth < 100f, 1f));

		Hero.transform.position = new Vector3(0f, 0f, -40f);
		Host.Run(0.1f);
		// With the hero moved to z -40, Pistol turns off within 0.1 s and the stopping distance
		// drops to 0. The gun hides within 0.8 s more.
		Assert.False(a.GetBool("Pistol"));
		Assert.Equal(0f, s.GetComponent<NavMeshAgent>().stoppingDistance);
		Host.Run(0.8f);
		Assert.False(gun.GetComponent<MeshRenderer>().enabled);
	}

	// ---------------------------------------------------------------- 15 Helicopter

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void Job15_HelicopterShootsCrashesAndOnLevel10OpensTheEndPoint(bool allDead)
	{
		MyEnemyAI[] all = Enemies(10);
		Shooting heli = null;
		GameObject path = null, end = null;
		Host.Build(() =>
		{
			end = Scenes.Make("EndPoint", Scenes.Levels[9], 0f, 0f, 70f);
			end.SetActive(false);
			path = Scenes.Make("HeliPath", null, 0f, 1.5f, 30f);
			path.AddComponent<SWS.splineMove>().waypoints = new[] { Scenes.Make("Way1", null, 0f, 1.5f, 30f).transform, Scenes.Make("Way2", null, 0f, 1.5f, 34f).transform };
			GameObject h = Scenes.Make("Helicopter", Scenes.Make("HeliHolder", path, 0f, 0f, 0f), 0f, 0f, 0f, "Vehicle");
			Rigidbody body = h.AddComponent<Rigidbody>();
			// Kinematic, so the stub's Rigidbody.Integrate never moves it. Only the path it rides
			// under HeliHolder or its own script does.
			body.isKinematic = true;
			body.useGravity = false;
			h.AddComponent<BoxCollider>().size = new Vector3(3f, 2f, 6f);
			h.AddComponent<bl_MiniMapItem>().Icon = Scenes.Make("Icon", h, 0f, 5f, 0f);
			Scenes.Make("BlastSound", h, 0f, 0f, 0f).AddComponent<AudioSource>().enabled = false;
			Scenes.Make("HelicopterIdle", h, 0f, 0f, 0f).AddComponent<AudioSource>();
			heli = h.AddComponent<Shooting>();
			heli.origin = Scenes.Make("Origin", h, 0f, 0f, -3.5f).transform;
			heli.muzzlePoint = heli.origin.gameObject;
			heli.Target = Hero.transform;
			heli.shootingRange = 80f;
			heli.bulletForce = 2f;
			heli.GM = Scenes.GameManager;
			heli.Bullet = Prefab("HeliBullet", true);
			heli.healthBar = Scenes.Make("HealthBar", h, 0f, 2f, 0f);
			heli.DestroyParticle = Scenes.Make("Blast", h, 0f, 0f, 0f);
			heli.DestroyParticle.SetActive(false);
		});
		Host.Run(0.5f);
		// At 0.5 s the hero has lost 1 health with no HeliBullet copy yet. The first copy appears
		// by 3.1 s, moving toward lower z.
		Assert.Equal(99f, HeroHealth);
		Assert.Equal(0, Count("HeliBullet(Clone)"));
		Host.Run(2.6f);
		Assert.Equal(1, Count("HeliBullet(Clone)"));
		Assert.True(GameObject.Find("HeliBullet(Clone)").GetComponent<Rigidbody>().velocity.z < 0f);

		// allDead decides whether one level enemy is left alive. The end point must open after the
		// crash only when all are dead.
		foreach (MyEnemyAI x in allDead ? all : all.Skip(1))
			x.DieEnemy();
		Fire(true);
		Assert.True(RunUntil(() => heli.healthBar.transform.localScale.y < 1f, 1f));
		// The first hit takes a quarter of the helicopter's bar, and die must follow within 5 s.
		Assert.Equal(0.75f, heli.healthBar.transform.localScale.y, 4);
		Assert.True(RunUntil(() => heli.die, 5f));
		Host.SetButton("Fire1", false);
		Assert.Equal(26, Scenes.WeaponController.CurrentSelectedWeapon.BulletsLeft);
		Assert.Null(heli.GetComponent<bl_MiniMapItem>().Icon);
		Assert.True(heli.DestroyParticle.activeSelf);
		Assert.True(heli.transform.FindChild("BlastSound").GetComponent<AudioSource>().enabled);
		Vector3 pathAt = path.transform.position;
		float health = HeroHealth;
		Host.Run(1f);
		// One second after the crash, the path has stopped, the helicopter sits at height 1 and
		// the hero takes no more damage.
		Assert.Equal(pathAt, path.transform.position);
		Assert.Equal(1f, heli.transform.position.y, 3);
		Assert.Equal(health, HeroHealth);
		Host.Run(4.1f);
		Assert.False(heli.transform.FindChild("HelicopterIdle").GetComponent<AudioSource>().enabled);
		// By 5.1 s after the crash, the idle sound is off and the end point's state matches
		// allDead. The helicopter is destroyed by 6.1 s.
		Assert.Equal(allDead, end.activeSelf);
		Host.Run(1f);
		Assert.True(heli == null);
	}

	// ---------------------------------------------------------------- 16 Money

	[Fact]
	public void Job16_DroppedMoneyAdds25ToTheSavedTotal()
	{
		// The callback saves a total of 100 for the level, so one pickup of 25 reads 125
		// afterward.
		World.Level(3, () => PlayerPrefs.SetInt("TotalMoney", 100));
		Host.Run(0.2f);
		MyEnemyAI e = UnityEngine.Object.FindObjectsOfType<MyEnemyAI>()[0];
		e.DieEnemy();
		// 6.1 s after the death is the time by which Job10 sees the money shown.
		Host.Run(6.1f);
		GameObject money = e.Money;
		Assert.True(money.activeInHierarchy);
		// The hero is put on the money's XZ at ground height. Within 0.1 s the pickup must add 25
		// to PlayerPrefs, MyGameManager.TotalMoney and the dollar text, and destroy the money
		// object.
		Hero.transform.position = new Vector3(money.transform.position.x, 0f, money.transform.position.z);
		Host.Run(0.1f);
		Assert.Equal(125, PlayerPrefs.GetInt("TotalMoney"));
		Assert.Equal(125, MyGameManager.TotalMoney);
		Assert.EndsWith("125", Scenes.DollarText.text);
		Assert.True(money == null);
	}
}
