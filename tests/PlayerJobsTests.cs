// Jobs 1 to 8: the level menu, the level start and the player.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerJobsTests
{
	/// <summary>
	/// Loads the game scene for the given level through World.Level, then runs 0.2 s so the level's
	/// start-up work has settled before the player controller is handed back.
	/// </summary>
	static TPSA_PlayerController Player(int level)
	{
		World.Level(level);
		Host.Run(0.2f);
		return Scenes.PlayerController;
	}

	/// <summary>
	/// Builds a box collider of the given size at the given point. The tag is set only when one is
	/// passed, so untagged boxes keep the default. Tags such as "Vehicle" and "Enemy" decide how
	/// shots and melee treat the box in the tests below.
	/// </summary>
	static GameObject Box(string name, Vector3 at, Vector3 size, string tag = null)
	{
		var go = new GameObject(name);
		go.transform.position = at;
		go.AddComponent<BoxCollider>().size = size;
		if (tag != null)
			go.tag = tag;
		return go;
	}

	/// <summary>
	/// Puts a 1 m pickable at z = 5. That is too far to overlap the player until PickUp moves it,
	/// and the pickup test shows CanPickup false at that distance.
	/// </summary>
	static TPSA_PickObject Pickable(TPSA_Object.Type type, int id)
	{
		GameObject go = Box("Pickable", new Vector3(0f, 0.5f, 5f), Vector3.one);
		// The overlap only counts as a pickup through a trigger collider.
		go.GetComponent<BoxCollider>().isTrigger = true;
		TPSA_PickObject p = go.AddComponent<TPSA_PickObject>();
		// Name is the enum's text, so a Bandage pickable is named "Bandage".
		p.Name = type.ToString(); p.Type = type; p.Id = id;
		p.BulletType = TPSA_BulletType.Type.Bullet;
		// Middle makes PickUp look for the "PickMiddle" animator parameter.
		p.PickPosition = TPSA_PickPosition.Position.Middle;
		// A fresh texture lets GUI draws be matched to this item by reference.
		p.Texture = new Texture2D(1, 1);
		return p;
	}

	// The object comes to the player (a trigger overlap), E is pressed and the host plays the pick state.
	static void PickUp(TPSA_PickObject p)
	{
		// At z = 0.3 the trigger overlaps the player.
		p.transform.position = new Vector3(0f, 0.5f, 0.3f);
		// This 0.1 s lets the overlap register before E is pressed.
		Host.Run(0.1f);
		Host.Press(KeyCode.E);
		Host.Frame();
		// The parameter name is "Pick" plus the position's enum name, for example "PickMiddle".
		Assert.True(Scenes.PlayerController.PAnimator.GetBool("Pick" + p.PickPosition));
		// The state is played directly rather than waiting on an animator transition. Holding it
		// 0.5 s and then returning to Idle leaves the player free for the next action.
		Scenes.PlayerController.PAnimator.Play("PickObject");
		Host.Run(0.5f);
		Scenes.PlayerController.PAnimator.Play("Idle");
		Host.Frame();
	}

	// ---------------------------------------------------------------- 1 Level select menu

	[Fact]
	public void Job1_MenuOpensUnlockedLevelsAndLoadsTheChosenOne()
	{
		// Three levels are unlocked, so of the ten buttons indices 0 to 2 can be pressed. From
		// index 3 on, each button shows its first child instead.
		World.Menu(3);
		for (int i = 0; i < 10; i++)
		{
			Assert.Equal(i < 3, Scenes.LevelButtons[i].GetComponent<Button>().interactable);
			Assert.Equal(i >= 3, Scenes.LevelButtons[i].transform.GetChild(0).gameObject.activeSelf);
		}
		// After 0.6 s every play button's tween has reached its end position.
		Host.Run(0.6f);
		Assert.All(Scenes.PlayButtons, b => Assert.Equal(b.GetComponent<TweenPosition>().to, b.transform.localPosition));

		LevelSelectionSMR menu = Scenes.LevelSelection;
		GameObject popup = Scenes.LevelSelectPopUp, loading = Scenes.Loading, music = Scenes.BGsound;
		// Two presses in a row: only the first is taken, which the saved CurrentLevel of 2 and the
		// interstitial request for 2 confirm.
		menu.LevelSelectBtnPressed(2);
		menu.LevelSelectBtnPressed(3);
		// By 0.9 s the popup is back at its tween start. The loading screen comes on between 0.9
		// and 1.1 s after the press.
		Host.Run(0.9f);
		Assert.Equal(popup.GetComponent<TweenPosition>().from, popup.transform.localPosition);
		Assert.False(loading.activeSelf);
		Host.Run(0.2f);
		Assert.True(loading.activeSelf);
		// At 7.9 s after the press the menu scene is still loaded and no ad call has been made. By
		// 8.1 s the game scene is loaded and both calls have been made.
		Host.Run(6.8f);
		Assert.Equal(Scenes.MenuScene, Application.loadedLevel);
		Assert.Empty(ConsoliAds.Instance.Asked);
		Host.Run(0.2f);
		Assert.Equal(Scenes.GameScene, Application.loadedLevel);
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
		// Levels is zero-based, so level 2 is Levels[1].
		Assert.True(Scenes.Levels[1].activeSelf);
		Assert.Equal(new[] { "ShowInterstitial(2)", "HideBanner()" }, ConsoliAds.Instance.Asked);
		// Unity's bool conversion is false for a destroyed object, so this shows the music object
		// survived the scene change with the default setting.
		Assert.True(music);
	}

	[Fact]
	public void Job1_BackBringsThePlayButtonsInAfterOneSecondAndBlocksPressesTillThen()
	{
		World.Menu(2);
		Host.Run(0.6f);
		// The buttons are put back at their tween start so the Back animation can be timed from
		// there.
		foreach (GameObject b in Scenes.PlayButtons)
			b.transform.localPosition = b.GetComponent<TweenPosition>().from;
		Scenes.LevelSelection.BackBtnPressed();
		// This press falls inside the one-second block after Back. It is ignored: the loading
		// screen stays off and no interstitial is asked for level 1.
		Scenes.LevelSelection.LevelSelectBtnPressed(1);
		// At 0.95 s the buttons are still at the start; by 1.55 s they have reached the end.
		Host.Run(0.95f);
		Assert.All(Scenes.PlayButtons, b => Assert.Equal(b.GetComponent<TweenPosition>().from, b.transform.localPosition));
		Host.Run(0.6f);
		Assert.All(Scenes.PlayButtons, b => Assert.Equal(b.GetComponent<TweenPosition>().to, b.transform.localPosition));
		Assert.False(Scenes.Loading.activeSelf);
		Assert.Equal(new[] { "ShowInterstitial(0)", "HideBanner()" }, ConsoliAds.Instance.Asked);

		// After the block has ended, the same press is accepted and loading shows within 1.1 s.
		Scenes.LevelSelection.LevelSelectBtnPressed(1);
		Host.Run(1.1f);
		Assert.True(Scenes.Loading.activeSelf);
	}

	[Fact]
	public void Job1_MusicStaysThroughTheSceneChangeOnlyWhenOn()
	{
		World.Menu();
		// Music is turned off after the menu loads but before the press. The check at the moment
		// of the scene change is what counts.
		PlayerPrefs.SetInt("Music", 0);
		GameObject music = Scenes.BGsound;
		Scenes.LevelSelection.LevelSelectBtnPressed(1);
		Host.Run(8.1f);
		Assert.Equal(Scenes.GameScene, Application.loadedLevel);
		// False here means the music object was destroyed with the menu scene.
		Assert.False(music);
	}

	// ---------------------------------------------------------------- 2 Level start

	[Fact]
	public void Job2_LevelStartsWithItsObjectsHeroWeaponMoneyAndLight()
	{
		World.Fresh();
		// These are set before loading, as World.Level does: level 3, 75 money, quality 1.
		PlayerPrefs.SetInt("CurrentLevel", 3);
		PlayerPrefs.SetInt("TotalMoney", 75);
		PlayerPrefs.SetInt("Quality", 1);
		Host.Load(Scenes.GameScene);
		// Level 3 is Levels[2]. Its StartPoint is moved before the first frame, so the hero's
		// position proves it is read at start.
		Transform start = Scenes.Levels[2].transform.FindChild("StartPoint");
		start.position = new Vector3(5f, 0f, -7f);
		Host.Frame();

		// Only index 2, the current level, is active.
		Assert.Equal(Enumerable.Range(0, 10).Select(i => i == 2), Scenes.Levels.Select(l => l.activeSelf));
		Assert.Equal(start.position, Scenes.Hero[1].transform.position);
		Assert.Equal(Scenes.Levels[2].transform.FindChild("BikePosition").position, Scenes.Bike.transform.position);
		Assert.Equal(2, Scenes.PlayerController.WeaponId);
		Assert.True(Scenes.WeaponController.CurrentSelectedWeapon.WeaponGM.activeSelf);
		// The money is shown with a "$" prefix, so 75 becomes "$75".
		Assert.Equal("$75", Scenes.DollarText.text);
		// Quality 1 gives soft shadows; the theory below covers 0 as none and 2 as hard.
		Assert.Equal(LightShadows.Soft, Scenes.GameManager.DiLight.GetComponent<Light>().shadows);
		Assert.True(Scenes.GameManager.StoryDone);
		// The marker's renderer is on for level 3, but off, along with its collider, for levels 1
		// and 2.
		Assert.True(Scenes.GameManager.MSKPlayerPos.GetComponent<Renderer>().enabled);
		// The banner is hidden between 4.9 and 5.1 s after the level starts.
		Host.Run(4.9f);
		Assert.DoesNotContain("HideBanner()", ConsoliAds.Instance.Asked);
		Host.Run(0.2f);
		Assert.Contains("HideBanner()", ConsoliAds.Instance.Asked);
	}

	/// <summary>
	/// Level 1 starts with weapon 0 and level 2 with weapon 2. StoryDone is false only for level 2.
	/// </summary>
	[Theory]
	[InlineData(1, 0, LightShadows.None, 0)]
	[InlineData(2, 2, LightShadows.Hard, 2)]
	public void Job2_LevelBranchesForWeaponBikeMarkerStoryAndQuality(int level, int quality, LightShadows shadows, int weapon)
	{
		World.Level(level, () => PlayerPrefs.SetInt("Quality", quality));
		Assert.Equal(weapon, Scenes.PlayerController.WeaponId);
		Assert.Equal(shadows, Scenes.GameManager.DiLight.GetComponent<Light>().shadows);
		Assert.Equal(level != 2, Scenes.GameManager.StoryDone);
		Assert.False(Scenes.GameManager.MSKPlayerPos.GetComponent<Renderer>().enabled);
		Assert.False(Scenes.GameManager.MSKPlayerPos.GetComponent<SphereCollider>().enabled);
	}

	// ---------------------------------------------------------------- 3 Walk, turn, crouch, camera

	[Fact]
	public void Job3_SpeedsFollowTheAxesAndTheCameraFollowsAndOrbits()
	{
		TPSA_PlayerController pc = Player(2);
		Animator a = pc.PAnimator;
		Transform cam = Scenes.PlayerCamera.transform;
		// Full forward input gives a speed of 0.9 to 1 within 1 s. Holding Shift raises it to 1.2
		// to 1.5. Holding the middle mouse button brings it to about 0.5. With no input it falls
		// to exactly 0 within 2 s.
		Host.SetAxis("Vertical", 1f);
		Host.Run(1f);
		Assert.InRange(pc.CurrentSpeed, 0.9f, 1f);
		// The animator's VerticalSpeed is kept equal to CurrentSpeed.
		Assert.Equal(pc.CurrentSpeed, a.GetFloat("VerticalSpeed"));
		Host.Hold(KeyCode.LeftShift, true);
		Host.Run(1f);
		Assert.InRange(pc.CurrentSpeed, 1.2f, 1.5f);
		Host.Hold(KeyCode.LeftShift, false);
		Host.SetMouseButton(2, true);
		Host.Run(2f);
		Assert.InRange(pc.CurrentSpeed, 0.45f, 0.51f);
		Host.SetMouseButton(2, false);
		Host.SetAxis("Vertical", 0f);
		Host.Run(2f);
		Assert.Equal(0f, pc.CurrentSpeed);

		Vector3 was = cam.position;
		// Moving the player by (4, 0, 3) moves the camera by the same amount within one frame.
		pc.transform.position += new Vector3(4f, 0f, 3f);
		Host.Frame();
		Assert.True(Vector3.Distance(was + new Vector3(4f, 0f, 3f), cam.position) < 0.01f);

		// Mouse X at 1 for 10/60 s yields 30° of yaw, i.e. 180° per second at full input. Turning
		// also sets CanTurn and the "Turn" parameter.
		Host.SetAxis("Mouse X", 1f);
		Host.Run(10f / 60f);
		Assert.Equal(30f, cam.eulerAngles.y, 1);
		Assert.True(pc.CanTurn && a.GetBool("Turn"));
		// The aim target stays on the camera's forward line (dot product above 0.99).
		Vector3 toTarget = (Scenes.PlayerCamera.AimTarget.position - cam.position).normalized;
		Assert.True(Vector3.Dot(toTarget, cam.forward) > 0.99f);

		Host.SetAxis("Mouse X", 0f);
		// C toggles crouch on both the player and the camera. Within 1 s the camera sinks more
		// than 0.4 below its standing height.
		Host.Press(KeyCode.C);
		Host.Frame();
		Assert.True(pc.IsCrouched && Scenes.PlayerCamera.IsCrouched);
		float standingY = cam.position.y;
		Host.Run(1f);
		Assert.True(cam.position.y < standingY - 0.4f);
		Assert.True(a.GetBool("Crouch"));
		Host.Press(KeyCode.C);
		Host.Frame();
		Assert.False(pc.IsCrouched);

		// Past the ground's edge the player falls; on it, it stands.
		Assert.Equal(0f, pc.transform.position.y);
		// At x = 600 there is no ground below, so within 0.5 s the player drops below -1.
		pc.transform.position = new Vector3(600f, 0f, 0f);
		Host.Run(0.5f);
		Assert.True(pc.transform.position.y < -1f);
	}

	[Fact]
	public void Job3_NoControlOrDeathFreezesPlayerAndCamera()
	{
		TPSA_PlayerController pc = Player(2);
		TPSA_PlayerCamera cam = Scenes.PlayerCamera;
		Host.SetAxis("Vertical", 1f);
		Host.Run(0.5f);
		// With control off, the walk speed sent to the animator is 0 within a frame, even though
		// the axis is still held.
		pc.CanControll = false;
		Host.Frame();
		Assert.Equal(0f, pc.PAnimator.GetFloat("VerticalSpeed"));

		pc.CanControll = true;
		// After death the camera loses control and stays where it was, even with mouse input.
		pc.Die();
		Vector3 was = cam.transform.position;
		Host.SetAxis("Mouse X", 1f);
		Host.Run(0.2f);
		Assert.False(cam.CanControll);
		Assert.Equal(was, cam.transform.position);
		Assert.True(pc.PAnimator.GetBool("HeroDead"));
	}

	// ---------------------------------------------------------------- 4 Cover, roll, slide, vault, push

	[Fact]
	public void Job4_XAtALowWallTakesCrouchedCoverAndSLeavesIt()
	{
		TPSA_PlayerController pc = Player(2);
		Animator a = pc.PAnimator;
		// A yaw of 90° faces +x, toward the 1 m high wall at x = 0.6. A wall that low gives
		// crouched cover.
		pc.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		Box("Wall", new Vector3(0.6f, 0.5f, 0f), new Vector3(0.4f, 1f, 4f));
		Host.Press(KeyCode.X);
		Host.Frame();
		Assert.True(pc.IsInCover && pc.IsCrouched && a.GetBool("StartCover") && a.GetBool("InCover"));
		// Taking cover turns the player to face the wall.
		Assert.True(Vector3.Distance(Vector3.right, pc.transform.forward) < 0.01f);
		// The StartCover flag is cleared once its state plays.
		a.Play("StartCover");
		Host.Frame();
		Assert.False(a.GetBool("StartCover"));
		// S leaves cover.
		Host.Press(KeyCode.S);
		Host.Frame();
		Assert.False(pc.IsInCover || a.GetBool("InCover"));
	}

	[Fact]
	public void Job4_CoverAtAHighWallEdgeStandsAndSpaceEvadesToTheInputSide()
	{
		TPSA_PlayerController pc = Player(2);
		Animator a = pc.PAnimator;
		// A 3 m wall only 1 m wide leaves the player at its edge. This gives standing cover with a
		// nonzero CoverSide.
		Box("Wall", new Vector3(0f, 1.5f, 0.6f), new Vector3(1f, 3f, 0.4f));
		Host.Press(KeyCode.X);
		Host.Frame();
		Assert.True(pc.IsInCover);
		Assert.False(pc.IsCrouched);
		Assert.NotEqual(0, a.GetInteger("CoverSide"));
		// With Horizontal at -1, Space leaves cover and sets EvadeSide to -1.
		Host.SetAxis("Horizontal", -1f);
		Host.Press(KeyCode.Space);
		Host.Frame();
		Assert.False(pc.IsInCover);
		Assert.Equal(-1, a.GetInteger("EvadeSide"));
	}

	[Fact]
	public void Job4_SpaceRollsToTheInputSideButNeverBackward()
	{
		TPSA_PlayerController pc = Player(2);
		Animator a = pc.PAnimator;
		// Sets both axes and presses Space. Returns RollSide if "Roll" was set and null otherwise.
		// Then plays Roll and Idle so the flag is cleared before the next call.
		int? Roll(float h, float v)
		{
			Host.SetAxis("Horizontal", h);
			Host.SetAxis("Vertical", v);
			Host.Press(KeyCode.Space);
			Host.Frame();
			int? side = a.GetBool("Roll") ? a.GetInteger("RollSide") : (int?)null;
			a.Play("Roll");
			Host.Frame();
			Assert.False(a.GetBool("Roll"));
			a.Play("Idle");
			Host.Frame();
			return side;
		}
		// Forward-left gives -2, right gives 1 and no input gives 0. Pure backward input gives no
		// roll.
		Assert.Equal(-2, Roll(-1f, 1f));
		Assert.Equal(1, Roll(1f, 0f));
		Assert.Equal(0, Roll(0f, 0f));
		Assert.Null(Roll(0f, -1f));
	}

	[Fact]
	public void Job4_SlideNeedsTheBoostAndShrinksTheColliderForItsMiddle()
	{
		TPSA_PlayerController pc = Player(2);
		Animator a = pc.PAnimator;
		Transform look = Scenes.PlayerCamera.LookAt;
		Host.SetAxis("Vertical", 1f);
		Host.Run(1f);
		// At walking speed, Space starts a roll rather than a slide.
		Host.Press(KeyCode.Space);
		Host.Frame();
		Assert.False(a.GetBool("Slide"));
		a.Play("Roll");
		Host.Frame();
		a.Play("Idle");
		// After 2 s of sprinting, Space sets "Slide".
		Host.Hold(KeyCode.LeftShift, true);
		Host.Run(2f);
		Host.Press(KeyCode.Space);
		Host.Frame();
		Assert.True(a.GetBool("Slide"));

		float lookY = look.position.y;
		a.Play("Slide");
		// Partway through the slide, the collider is 0.15 high and the camera's LookAt is 2.5
		// lower.
		Host.Run(0.2f);
		Assert.Equal(0.15f, pc.PCollider.height);
		Assert.Equal(lookY - 2.5f, look.position.y, 3);
		// By 0.9 s into the slide, the height is back to 2, the center is back to (0, 1, 0) and
		// LookAt has returned.
		Host.Run(0.7f);
		Assert.Equal(2f, pc.PCollider.height);
		Assert.Equal(new Vector3(0f, 1f, 0f), pc.PCollider.center);
		Assert.Equal(lookY, look.position.y, 3);
	}

	[Fact]
	public void Job4_EVaultsOnlyOverAJumpObject()
	{
		TPSA_PlayerController pc = Player(2);
		Animator a = pc.PAnimator;
		pc.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		GameObject crate = Box("Crate", new Vector3(1f, 0.5f, 0f), new Vector3(0.6f, 1f, 2f));
		// A crate without a jump object gives no vault.
		Host.Press(KeyCode.E);
		Host.Frame();
		Assert.False(a.GetBool("JumpOver"));
		crate.AddComponent<TPSA_JumpObject>().JumpType = TPSA_Jump.Type.JumpOver;
		// The frame after adding the component lets the player see the new jump object before E is
		// pressed.
		Host.Frame();
		Host.Press(KeyCode.E);
		Host.Frame();
		Assert.True(a.GetBool("JumpOver"));
		// Vaulting turns the player to face the crate along +x.
		Assert.True(Vector3.Distance(Vector3.right, pc.transform.forward) < 0.01f);
		a.Play("Jump");
		Host.Run(0.1f);
		// Early in the jump the collider shrinks to 0.15 and the JumpOver flag is cleared.
		Assert.Equal(0.15f, pc.PCollider.height);
		Assert.False(a.GetBool("JumpOver"));
		// The lift holds the hero up until 65% of the Jump state; then it lands on the Ground's top.
		for (int i = 0; i < 10; i++)
		{
			Host.Run(0.05f);
			Assert.True(pc.transform.position.y >= 0f);
		}
		Host.Run(0.1f);
		// Within 0.7 s of the jump start the collider is back at full height.
		Assert.Equal(2f, pc.PCollider.height);
		Host.Run(1f);
		Assert.Equal(0f, pc.transform.position.y, 2);
	}

	[Fact]
	public void Job4_WalkingIntoAPushObjectPushesItsBody()
	{
		TPSA_PlayerController pc = Player(2);
		// The crate is 2.5 m tall and starts 1.2 m ahead.
		GameObject crate = Box("Crate", new Vector3(0f, 1.25f, 1.2f), new Vector3(1.5f, 2.5f, 1f));
		Rigidbody body = crate.AddComponent<Rigidbody>();
		// With gravity off, only the push moves the body.
		body.useGravity = false;
		TPSA_PushObject push = crate.AddComponent<TPSA_PushObject>();
		push.ParentRigidbody = body;
		// Both hand targets point at the crate itself.
		push.LeftHandPosition = push.RightHandPosition = crate.transform;
		Host.SetAxis("Vertical", 1f);
		Host.Run(0.5f);
		// What the walk animation's root motion gives the body.
		pc.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0.8f);
		Host.Run(0.5f);
		Assert.True(pc.IsPushing && pc.PAnimator.GetBool("Push"));
		// After the push the crate has moved more than 0.2 along z.
		Assert.True(crate.transform.position.z > 1.4f);
	}

	// ---------------------------------------------------------------- 5 Aim and shoot

	[Fact]
	public void Job5_AimAndShootHurtsTheEnemyInFront()
	{
		TPSA_PlayerController pc = Player(2);
		TPSA_WeaponConfig rifle = Scenes.WeaponController.CurrentSelectedWeapon;
		// The enemy is placed 10 m ahead and slightly right, in the line of fire.
		var enemy = (GameObject)Object.Instantiate(Scenes.EnemyHand, new Vector3(0.25f, 0f, 10f), Quaternion.identity);
		// Fire2 aims. The fire and aim UI come on and the weapon's crosshair is drawn.
		Host.SetButton("Fire2", true);
		Host.Run(0.2f);
		Assert.True(pc.IsAimed && Scenes.GameManager.Fire.activeSelf && Scenes.GameManager.Aim.activeSelf);
		Assert.Contains(Host.GuiDraws, d => d.texture == rifle.Crosshair);

		// Holding Fire1 for 0.2 s leaves 28 bullets, down from the 30 that an unfired magazine
		// shows in the too-close test.
		Host.SetButton("Fire1", true);
		Host.Run(0.2f);
		Assert.Equal(28, rifle.BulletsLeft);
		Assert.Equal(50f, enemy.GetComponent<MyEnemyAI>().CurrentHealth);
		Assert.NotEmpty(Object.FindObjectsOfType<GameObject>().Where(g => g.name == "BloodHit(Clone)"));
		Assert.NotEmpty(Object.FindObjectsOfType<AudioSource>().Where(s => s.clip != null && s.clip.name == "HitFlesh"));
		Assert.NotEmpty(Object.FindObjectsOfType<AudioSource>().Where(s => s.clip != null && s.clip.name == "RifleShot"));
	}

	[Fact]
	public void Job5_AShotHurtsWhatItHitsByItsKind()
	{
		Player(2);
		Host.SetButton("Fire2", true);
		Host.Run(0.2f);
		// The gangster is placed in the line of fire after aiming has settled. A single Fire1
		// press kills it.
		var gangster = (GameObject)Object.Instantiate(Scenes.EnemyGangster, new Vector3(0.25f, -0.35f, 10f), Quaternion.identity);
		Host.PressButton("Fire1");
		Host.Run(0.2f);
		Assert.True(gangster.GetComponent<MyEnemyAI>().isDead);

		Object.Destroy(gangster);
		var tank = new GameObject("Tank");
		HealthManager hm = tank.AddComponent<HealthManager>();
		// The hull is a "Vehicle"-tagged child of the object that has the HealthManager.
		GameObject hull = Box("Hull", new Vector3(0f, 1.5f, 10f), new Vector3(4f, 3f, 1f), "Vehicle");
		hull.transform.parent = tank.transform;
		Host.Frame();
		Host.PressButton("Fire1");
		Host.Run(0.2f);
		// One shot takes the untouched 350, seen in the melee test, down to 325.
		Assert.Equal(325, hm.health);
		// Without the tag, the same shot leaves health unchanged.
		hull.tag = "Untagged";
		Host.PressButton("Fire1");
		Host.Run(0.2f);
		Assert.Equal(325, hm.health);
	}

	[Fact]
	public void Job5_NoAimWithoutAGunAndNoShotAtATargetTooClose()
	{
		TPSA_PlayerController pc = Player(2);
		TPSA_WeaponConfig rifle = Scenes.WeaponController.CurrentSelectedWeapon;
		// A wall 1.6 m ahead is close enough to set ReachMinimumDistance and "CantAim", even while
		// aiming.
		Box("Wall", new Vector3(0f, 1.5f, 1.6f), new Vector3(4f, 3f, 0.2f), "Vehicle");
		Host.SetButton("Fire2", true);
		Host.Run(0.2f);
		Assert.True(pc.IsAimed);
		Assert.True(Scenes.WeaponController.ReachMinimumDistance && pc.PAnimator.GetBool("CantAim"));
		Host.SetButton("Fire1", true);
		// Fire1 held 0.3 s at that range spends no bullets, so the magazine stays at 30.
		Host.Run(0.3f);
		Assert.Equal(30, rifle.BulletsLeft);

		Host.SetButton("Fire1", false);
		// Index 0 is the melee slot. Aiming ends, UseMelee is set and the fire button stays
		// visible.
		Scenes.WeaponController.SelectWeaponByIndex(0);
		Host.Run(0.1f);
		Assert.False(pc.IsAimed);
		Assert.True(pc.UseMelee && Scenes.GameManager.Fire.activeSelf);
	}

	[Fact]
	public void Job5_AnEmptyMagazineReloadsWithABoxElseClicksOncePerSecond()
	{
		TPSA_PlayerController pc = Player(2);
		TPSA_WeaponConfig rifle = Scenes.WeaponController.CurrentSelectedWeapon;
		// With the starting inventory, firing an empty magazine starts a reload.
		rifle.BulletsLeft = 0;
		Host.SetButton("Fire2", true);
		Host.SetButton("Fire1", true);
		Host.Run(0.2f);
		Assert.True(pc.IsReloading);

		World.Level(2);
		// The level is reloaded with an empty inventory, so there is no box to reload from.
		Scenes.Inventory.items.Clear();
		rifle = Scenes.WeaponController.CurrentSelectedWeapon;
		rifle.BulletsLeft = 0;
		Host.SetButton("Fire2", true);
		Host.SetButton("Fire1", true);
		// A set counts each click's AudioSource once, however many frames it lasts. Over 90 frames
		// there are two.
		var clicks = new System.Collections.Generic.HashSet<AudioSource>();
		for (int i = 0; i < 90; i++)
		{
			Host.Frame();
			clicks.UnionWith(Object.FindObjectsOfType<AudioSource>().Where(s => s.clip != null && s.clip.name == "RifleEmpty"));
		}
		Assert.False(Scenes.PlayerController.IsReloading);
		Assert.Equal(2, clicks.Count);
		Assert.Equal(0, rifle.BulletsLeft);
	}

	[Fact]
	public void Job5_MiddleClickWhileAimedTogglesTheScope()
	{
		Player(2);
		TPSA_WeaponController wc = Scenes.WeaponController;
		Camera camera = Scenes.PlayerCamera.CameraObject;
		float fov = camera.fieldOfView;
		wc.CurrentSelectedWeapon.UseScope = true;
		Host.SetButton("Fire2", true);
		Host.Run(0.2f);
		// A middle click while aimed turns on the scope. The field of view goes to 8, the scope
		// texture is drawn at full screen width and the crosshair is no longer drawn.
		Host.PressMouseButton(2);
		Host.Run(0.1f);
		Assert.Equal(8f, camera.fieldOfView);
		Assert.Contains(Host.GuiDraws, d => d.texture == wc.ScopeTexture && d.rect.width == Screen.width);
		Assert.DoesNotContain(Host.GuiDraws, d => d.texture == wc.CurrentSelectedWeapon.Crosshair);
		// Releasing aim turns off the scope, restores the field of view and draws nothing.
		Host.SetButton("Fire2", false);
		Host.Run(0.1f);
		Assert.False(wc.ActivateScope);
		Assert.Equal(fov, camera.fieldOfView);
		Assert.Empty(Host.GuiDraws);
	}

	// ---------------------------------------------------------------- 6 Weapons

	[Fact]
	public void Job6_KeysStepThroughTheOwnedWeaponsAndAPickedWeaponIsSelected()
	{
		TPSA_PlayerController pc = Player(2);
		TPSA_WeaponConfig[] w = Scenes.WeaponController.Weapons;
		// Presses the key and waits two frames before reading the weapon id. Id 0 is unarmed, and
		// id n selects Weapons[n - 1].
		int Key(KeyCode k)
		{
			Host.Press(k);
			Host.Frame();
			Host.Frame();
			return pc.WeaponId;
		}
		// Alpha1 steps down from 2 to 1 to 0, then wraps to 2. Alpha2 steps up from 2 to 0 to 1 to
		// 2 to 0.
		Assert.Equal(1, Key(KeyCode.Alpha1));
		Assert.True(w[0].WeaponGM.activeSelf);
		Assert.False(w[1].WeaponGM.activeSelf);
		Assert.Equal(0, Key(KeyCode.Alpha1));
		Assert.Equal(2, Key(KeyCode.Alpha1));
		Assert.Equal(0, Key(KeyCode.Alpha2));
		Assert.Equal(1, Key(KeyCode.Alpha2));
		Assert.Equal(2, Key(KeyCode.Alpha2));
		Assert.Equal(0, Key(KeyCode.Alpha2));
		Assert.False(w[1].WeaponGM.activeSelf);
		// Unarmed with only the middle slot owned, either key reaches it.
		w[0].HasWeapon = false;
		// With Weapons[0] not owned, id 1 is skipped in both directions.
		Assert.Equal(2, Key(KeyCode.Alpha2));
		Assert.Equal(0, Key(KeyCode.Alpha2));
		Assert.Equal(2, Key(KeyCode.Alpha1));

		// Picking up weapon 3 selects it, marks Weapons[2] owned and adds it to the inventory.
		// Alpha1 then steps down to 2.
		PickUp(Pickable(TPSA_Object.Type.Weapon, 3));
		Assert.Equal(3, pc.WeaponId);
		Assert.True(w[2].HasWeapon && w[2].WeaponGM.activeSelf);
		Assert.NotNull(Scenes.Inventory.GetIInventoryItemByType(TPSA_Object.Type.Weapon, 3));
		Assert.Equal(2, Key(KeyCode.Alpha1));
	}

	[Theory]
	[InlineData(TPSA_FireType.Type.Trajectory)]
	[InlineData(TPSA_FireType.Type.Physics)]
	public void Job6_AThrownGrenadePassesItsDamageToWhatItHits(TPSA_FireType.Type fireType)
	{
		TPSA_PlayerController pc = Player(2);
		// PickUpWeapon(3) hands back the grenade's config. Both fire types must give the same
		// result.
		TPSA_WeaponConfig grenade = Scenes.WeaponController.PickUpWeapon(3);
		grenade.FireType = fireType;
		var tank = new GameObject("Tank");
		HealthManager hm = tank.AddComponent<HealthManager>();
		Box("Hull", new Vector3(0f, 2f, 14f), new Vector3(8f, 4f, 5f)).transform.parent = tank.transform;
		Host.SetButton("Fire2", true);
		Host.Run(0.2f);
		// Aiming with the grenade shows the prediction line.
		Assert.True(pc.IsHoldingGrenade && pc.PredictionLine.enabled);
		Host.PressButton("Fire1");
		Host.Run(1.5f);
		// One throw leaves 2. It takes 80 off the untouched 350, giving 270, and the thrown object
		// is gone within 1.5 s.
		Assert.Equal(2, grenade.BulletsLeft);
		Assert.Equal(270, hm.health);
		Assert.Empty(Object.FindObjectsOfType<TPSA_PhysicsFireObject>());
	}

	[Fact]
	public void Job6_MeleeHitsLandOnlyWhileAttacking()
	{
		TPSA_PlayerController pc = Player(2);
		Scenes.WeaponController.SelectWeaponByIndex(0);
		GameObject target = Box("Dummy", new Vector3(0f, 1f, 1f), Vector3.one, "Enemy");
		HealthManager hm = target.AddComponent<HealthManager>();
		// A melee hit outside an attack leaves health at 350.
		pc.HitEnemyWithMelee(target, default(RaycastHit));
		Assert.Equal(350, hm.health);
		// After one frame with Fire1 held, the same hit takes 20, giving 330, and spawns blood.
		Host.SetButton("Fire1", true);
		Host.Frame();
		pc.HitEnemyWithMelee(target, default(RaycastHit));
		Assert.Equal(330, hm.health);
		Assert.NotEmpty(Object.FindObjectsOfType<GameObject>().Where(g => g.name == "BloodHit(Clone)"));
	}

	// ---------------------------------------------------------------- 7 Pickups, reload, heal

	[Fact]
	public void Job7_PickedItemsGoToTheInventoryAndReloadAndHeal()
	{
		TPSA_PlayerController pc = Player(2);
		Animator a = pc.PAnimator;
		TPSA_WeaponConfig rifle = Scenes.WeaponController.CurrentSelectedWeapon;
		TPSA_PlayerInventory inv = Scenes.Inventory;
		TPSA_PickObject bandage = Pickable(TPSA_Object.Type.Bandage, 0);
		PickUp(bandage);
		// Unity's bool conversion shows the picked object was destroyed, while its texture is
		// drawn in the GUI.
		Assert.False(bandage);
		Assert.Contains(Host.GuiDraws, d => d.texture == bandage.Texture);
		PickUp(Pickable(TPSA_Object.Type.BulletBox, 0));
		// The bullet box is stored under id 2 with a quantity of 3.
		Assert.Equal(3, inv.GetIInventoryItemByType(TPSA_Object.Type.BulletBox, 2).Qtd);

		rifle.BulletsLeft = 5;
		// R starts a reload from 5 bullets. The test plays the Reload state on layer 2 and then
		// fades to Idle.
		Host.Press(KeyCode.R);
		Host.Frame();
		Assert.True(pc.IsReloading && a.GetBool("Reload"));
		a.Play("Reload", 2);
		Host.Run(0.3f);
		a.CrossFade("Idle", 0.3f, 2);
		Host.Run(0.2f);
		// The magazine is refilled to 30, and one box is used, so the count drops from 3 to 2.
		Assert.Equal(30, rifle.BulletsLeft);
		Assert.Equal(2, inv.GetIInventoryItemByType(TPSA_Object.Type.BulletBox, 2).Qtd);
		Assert.False(pc.IsReloading);

		// Health 100 minus 60 gives 40. The bandage then brings it to 90, the bar to 0.9 and the
		// bandage count to 0.
		Scenes.PlayerHealth.TakeDamage(60f);
		Host.Press(KeyCode.G);
		Host.Run(0.1f);
		Assert.True(a.GetBool("Heal"));
		a.Play("Heal", 2);
		Host.Run(0.6f);
		Assert.Equal(90f, pc.Health);
		Assert.Equal(90f, Scenes.PlayerHealth.CurrentHealth);
		Assert.Equal(0.9f, Scenes.PlayerHealth.PlayerSlider.fillAmount, 3);
		Assert.Equal(0, inv.GetIInventoryItemByType(TPSA_Object.Type.Bandage, 0).Qtd);
		Host.Run(0.3f);
		Scenes.PlayerHealth.TakeDamage(10f);
		// After the heal, further damage comes off the new value: 90 minus 10 gives 80.
		Assert.Equal(80f, pc.Health);
	}

	[Fact]
	public void Job7_ReloadAndHealAreRefusedWithoutTheirItemOrNeed()
	{
		TPSA_PlayerController pc = Player(2);
		TPSA_PlayerInventory inv = Scenes.Inventory;
		bool Pressed(KeyCode k, string param)
		{
			Host.Press(k);
			Host.Run(0.1f);
			return pc.PAnimator.GetBool(param);
		}
		// R with a full magazine is refused.
		Assert.False(Pressed(KeyCode.R, "Reload"));
		Scenes.WeaponController.CurrentSelectedWeapon.BulletsLeft = 5;
		// With 5 bullets, R is still refused once the box quantity has been changed by -2.
		inv.UseItem("", 2, TPSA_Object.Type.BulletBox, -2);
		Assert.False(Pressed(KeyCode.R, "Reload"));

		inv.AddItem("Bandage", 0, TPSA_Object.Type.Bandage, "", 1, null);
		// A bandage at full health is refused.
		Assert.False(Pressed(KeyCode.G, "Heal"));
		inv.UseItem("Bandage", 0, TPSA_Object.Type.Bandage);
		Scenes.PlayerHealth.TakeDamage(50f);
		// After damage, heal is refused once the bandage has been used up.
		Assert.False(Pressed(KeyCode.G, "Heal"));
		Assert.False(pc.IsReloading || pc.IsHealing);
	}

	[Fact]
	public void Job7_PickingNeedsTheTriggerAndABoxForNoOwnedWeaponIsLost()
	{
		TPSA_PlayerController pc = Player(2);
		TPSA_PickObject box = Pickable(TPSA_Object.Type.BulletBox, 0);
		// A box for the rocket launcher, which the player does not own.
		box.BulletType = TPSA_BulletType.Type.RocketLauncher;
		box.transform.position = new Vector3(0f, 0.5f, 0.3f);
		Host.Run(0.1f);
		// CanPickup is true only while the trigger overlaps the player.
		Assert.True(pc.CanPickup);
		box.transform.position = new Vector3(0f, 0.5f, 5f);
		Host.Run(0.1f);
		Assert.False(pc.CanPickup);
		// E pressed out of range starts no pick.
		Host.Press(KeyCode.E);
		Host.Frame();
		Assert.False(pc.PAnimator.GetBool("PickMiddle"));

		// The box is picked up and destroyed, but the inventory still holds a single item.
		PickUp(box);
		Assert.False(box);
		Assert.Single(Scenes.Inventory.items);
	}

	// ---------------------------------------------------------------- 8 Player damage and death

	[Fact]
	public void Job8_HitsLowerHealthAndBarUntilThePlayerDiesAndTheLevelFails()
	{
		TPSA_PlayerController pc = Player(2);
		PlayerHealth ph = Scenes.PlayerHealth;
		// 30 damage takes 100 to 70, and the bar to 0.7. The screen blood shows and is gone by
		// 0.25 s.
		ph.TakeDamage(30f);
		Assert.Equal(70f, ph.CurrentHealth);
		Assert.Equal(0.7f, ph.PlayerSlider.fillAmount, 3);
		Assert.Equal(70f, pc.Health);
		Assert.True(Scenes.ScreenBlood.activeSelf);
		Host.Run(0.25f);
		Assert.False(Scenes.ScreenBlood.activeSelf);
		// A hit right after the first one is ignored, so health stays at 70.
		ph.TakeDamage(30f);
		Assert.Equal(70f, ph.CurrentHealth);
		Host.Run(0.6f);
		// After 0.6 s, an "ApplyDamage" message to the collider takes 30 more, giving 40.
		pc.GetComponent<Collider>().SendMessage("ApplyDamage", 30);
		Assert.Equal(40f, ph.CurrentHealth);
		Host.Run(0.9f);
		// 50 damage against 40 health kills the hero. The fail panel shows and the controls are
		// hidden.
		ph.TakeDamage(50f);
		Assert.True(pc.IsDead && ph.Herodie && pc.PAnimator.GetBool("HeroDead"));
		Assert.True(Scenes.LevelFailPanel.activeSelf);
		Assert.False(Scenes.ControlsCanvas.activeSelf);
	}

	[Fact]
	public void Job8_NoDamageWhilePaused()
	{
		Player(2);
		// While paused, damage is ignored; after resuming, it applies.
		Scenes.UIManager.PauseBtnPressed();
		Scenes.PlayerHealth.TakeDamage(30f);
		Assert.Equal(100f, Scenes.PlayerHealth.CurrentHealth);
		Scenes.UIManager.ResumeBtnPressed();
		Scenes.PlayerHealth.TakeDamage(30f);
		Assert.Equal(70f, Scenes.PlayerHealth.CurrentHealth);
	}

	[Fact]
	public void Job8_ReceiveDamageHitsOncePerHitStateAndKillsAtZero()
	{
		TPSA_PlayerController pc = Player(2);
		Animator a = pc.PAnimator;
		// The ray comes back toward the player from z = 5, so the hit is from the front and
		// HitSide is 1.
		var dmg = new TPSA_Damage { Damage = 60f, ray = new Ray(new Vector3(0f, 1f, 5f), Vector3.back) };
		pc.ReceiveDamage(dmg);
		Assert.Equal(40f, pc.Health);
		Assert.True(a.GetBool("GetHit"));
		Assert.Equal(1, a.GetInteger("HitSide"));
		a.Play("Hit");
		Host.Frame();
		Assert.False(a.GetBool("GetHit"));
		// Damage during the Hit state is ignored, so health stays at 40.
		pc.ReceiveDamage(dmg);
		Assert.Equal(40f, pc.Health);
		a.Play("Idle");
		// Back in Idle, 60 more takes 40 below zero and kills the hero.
		pc.ReceiveDamage(dmg);
		Assert.True(pc.IsDead && a.GetBool("HeroDead"));
	}
}
