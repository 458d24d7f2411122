// The host's part, not the game: the menu (0) and the game (1) scenes built in code, as the game's scene files wire the scripts.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two scenes of the game, built the way their scene files would hold them: every object the
/// scripts look up by name, tag, field or child, with blank placeholders for art and sound.
/// <see cref="Register"/> hands the builders to the Host; <c>Host.Load(n)</c> (or a script's
/// <c>Application.LoadLevel</c>) then builds a scene inside <c>Host.Build</c>, so Awake comes once
/// every field is set. After a build the public static fields point at the new scene's objects.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Scene numbers are the keys into Host.Scenes (see Register). Application.loadedLevel reports
	/// the same numbers once a build has run.
	/// </summary>
	public const int MenuScene = 0;
	public const int GameScene = 1;
	/// <summary>
	/// Sets the size of LevelButtons and Levels. EnemyMarkers and HintTexts are indexed by level
	/// minus one, so each must hold at least this many entries or BuildLevel throws on the higher
	/// levels.
	/// </summary>
	public const int LevelCount = 10;
	/// <summary>The project's layer for ground the player can stand on (TPSA_PlayerController.WalkableLayer).</summary>
	public const int WalkableLayer = 8;
	/// <summary>The project's layer of the player's own colliders, which the aim ray (TPSA_WeaponController.ValidLayers) skips.</summary>
	public const int PlayerLayer = 9;

	// ---- scene 0, the menu ----
	public static LevelSelectionSMR LevelSelection;
	public static MainMenuController MenuController;
	public static SoundOnAwake MenuSound;
	public static GameObject LevelBtnParent;
	/// <summary>The ten level buttons, level n at [n - 1]; each a Button whose child 0 is its lock.</summary>
	public static GameObject[] LevelButtons;
	/// <summary>
	/// Three entries, filled by BuildMenu in the order PlayBtn, SettingsBtn, MoreGamesBtn. The same
	/// array object goes to both MainMenuController and SoundOnAwake.
	/// </summary>
	public static GameObject[] PlayButtons;
	/// <summary>
	/// Only BuildMenu assigns these. After the game scene is built they still point at the last
	/// menu's objects until the menu is built again.
	/// </summary>
	public static GameObject LevelSelectPopUp, BackBtn, Loading, FadeInOut, MainMenuObj, MenuCamera, BGsound, MenuBtnTap;

	// ---- scene 1, the game ----
	public static MyGameManager GameManager;
	public static UIManager UIManager;
	public static Generate_Prisoner Generator;
	public static AssignPArticleList ParticleList;
	/// <summary>MyGameManager.HERO: [0] the camera, [1] the player, [2] the player's body trigger (tagged MyPlayer).</summary>
	public static GameObject[] Hero;
	public static TPSA_PlayerCamera PlayerCamera;
	public static TPSA_PlayerController PlayerController;
	public static TPSA_WeaponController WeaponController;
	public static TPSA_PlayerInventory Inventory;
	public static PlayerHealth PlayerHealth;
	public static TPSA_Sounds Sounds;
	public static TPSA_HitParticle HitParticle;
	public static TPSA_PlayerGUI PlayerGUI;
	/// <summary>
	/// Ground is the only walkable floor. GameBtnTap carries the tap AudioSource that every level's
	/// HintManager takes.
	/// </summary>
	public static GameObject Ground, GameBtnTap;
	/// <summary>The ten level objects, level n at [n - 1]; MyGameManager.Awake activates the current one.</summary>
	public static GameObject[] Levels;
	/// <summary>Enemy prefabs (made with Host.MakePrefab): the generator's EnemyHand, EnemyPolice, EnemyGangster and EnemyShuriken.</summary>
	public static GameObject EnemyHand, EnemyPolice, EnemyGangster, EnemyShuriken;
	/// <summary>
	/// After BuildGame, CurrentCar is CityCars[0], which matches GameManager.CarNum = 0.
	/// </summary>
	public static GameObject Bike, PoliceVigo, CurrentCar;
	public static GameObject[] CityCars;
	/// <summary>The UI objects: the controls canvas and the panels.</summary>
	public static GameObject ControlsCanvas, PausePanel, LevelFailPanel, LevelSuccessPanel, HintPanel, DialoguePanel, ScreenBlood, FadeInImg;
	/// <summary>
	/// One HintText and one DialogueText are shared by all ten levels' hint and story objects.
	/// </summary>
	public static Text DollarText, HintText, EnemyCounterText, DialogueText;
	/// <summary>Level 1's intro (Level1Tutorial) when level 1 is built.</summary>
	public static Level1Tutorial Tutorial;

	/// <summary>
	/// Must run before the first Host.Load, since that load looks up its builder in Host.Scenes.
	/// Main calls it right after Host.Reset.
	/// </summary>
	public static void Register()
	{
		// Calling Register again only overwrites these same two entries with the same builders.
		Host.Scenes[MenuScene] = BuildMenu;
		Host.Scenes[GameScene] = BuildGame;
	}

	// ------------------------------------------------------------------ helpers

	public static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f, string tag = null, bool active = true)
	{
		// Every object in both scenes is created through this helper, so parenting, position, tag
		// and active state are always applied in this order.
		var go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, z);
		if (tag != null)
			go.tag = tag;
		// Deactivation comes last, so an inactive object is already parented, placed and tagged.
		// Callers add components to it afterwards.
		if (!active)
			go.SetActive(false);
		return go;
	}

	static Text Label(GameObject parent, string name, string text)
	{
		// The label is always a new child named by the caller. BuildLevel and MainMenu code reach
		// labels through these returned Text references, not by name.
		Text t = Make(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static GameObject ButtonObject(GameObject parent, string name, bool active = true)
	{
		// The button object is made active or inactive first, and only then gets its Button
		// component.
		GameObject go = Make(name, parent, active: active);
		go.AddComponent<Button>();
		return go;
	}

	/// <summary>
	/// A clip made only with a name and no audio data, so clips here can be told apart only by
	/// name.
	/// </summary>
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	static Texture2D Tex(string name)
	{
		// A 1x1 texture that serves only as a named placeholder for crosshairs, scope and item
		// icons.
		var t = new Texture2D(1, 1);
		t.name = name;
		return t;
	}

	static AudioSource Sound(GameObject go, string clip, bool playOnAwake = false, bool loop = false)
	{
		AudioSource a = go.AddComponent<AudioSource>();
		// A null name leaves the source with no clip. ParticleList.HitSound is built that way.
		a.clip = clip != null ? Clip(clip) : null;
		a.playOnAwake = playOnAwake;
		a.loop = loop;
		return a;
	}

	static T Trigger<T>(GameObject go) where T : Collider
	{
		// T can be any Collider type; the helper only adds it and marks it as a trigger.
		T c = go.AddComponent<T>();
		c.isTrigger = true;
		return c;
	}

	static BoxCollider TriggerBox(GameObject go, float x, float y, float z)
	{
		BoxCollider b = Trigger<BoxCollider>(go);
		b.size = new Vector3(x, y, z);
		// The centre is lifted by half the height, so the box stands on the object's origin. For
		// example, TriggerBox(go, 6, 4, 6) gets centre (0, 2, 0) and spans y 0 to 4.
		b.center = new Vector3(0f, y / 2f, 0f);
		return b;
	}

	static GameObject Prefab(GameObject go)
	{
		// The same object is returned so a call can wrap a builder, as in Prefab(MeleeEnemy(...)).
		Host.MakePrefab(go);
		return go;
	}

	// A blank effect (particle, text pop-up): an empty object kept as a prefab.
	static GameObject Effect(string name) { return Prefab(Make(name)); }

	static bl_MiniMapItem MiniMapItem(GameObject go)
	{
		bl_MiniMapItem item = go.AddComponent<bl_MiniMapItem>();
		// The icon is a child 10 units above the item, so it moves with whatever it marks.
		item.Icon = Make("MiniMapIcon", go, 0f, 10f, 0f);
		return item;
	}

	// ------------------------------------------------------------------ scene 0: the menu

	/// <summary>The level menu. Call through Host.Load(0) (or inside Host.Build).</summary>
	public static void BuildMenu()
	{
		// The menu camera is tagged MainCamera. The game scene tags its PlayerCamera and the
		// inactive TutorialCamera the same way.
		MenuCamera = Make("Main Camera", null, 0f, 1f, -10f, "MainCamera");
		MenuCamera.AddComponent<Camera>();
		MenuCamera.AddComponent<AudioListener>();

		// Menu music; the level menu keeps it through the scene change when music is on.
		BGsound = Make("BGsound");
		// The music source plays on awake and loops. MainMenuController receives this object as
		// BGMusic.
		Sound(BGsound, "MenuMusic", playOnAwake: true, loop: true);
		MenuBtnTap = Make("BtnTap");
		Sound(MenuBtnTap, "ButtonTap");

		GameObject canvas = Make("Canvas");
		MainMenuObj = Make("MainMenu", canvas);

		// The play buttons start off screen; SoundOnAwake tweens them in.
		string[] playNames = { "PlayBtn", "SettingsBtn", "MoreGamesBtn" };
		PlayButtons = new GameObject[playNames.Length];
		for (int i = 0; i < playNames.Length; i++)
		{
			GameObject b = ButtonObject(MainMenuObj, playNames[i]);
			TweenPosition tw = b.AddComponent<TweenPosition>();
			// Each button keeps its own row and slides in along x only. For i = 2, from is (-900,
			// -140, 0) and to is (0, -140, 0).
			tw.from = new Vector3(-900f, 100f - 120f * i, 0f);
			tw.to = new Vector3(0f, 100f - 120f * i, 0f);
			tw.duration = 0.5f;
			// The button is placed at the tween's start, so it begins off screen until the tween
			// moves it.
			b.transform.localPosition = tw.from;
			PlayButtons[i] = b;
		}

		// The level selection popup, open: a level press tweens it back.
		LevelSelectPopUp = Make("LevelSelectPopUp", canvas);
		TweenPosition popTween = LevelSelectPopUp.AddComponent<TweenPosition>();
		popTween.from = new Vector3(0f, -900f, 0f);
		popTween.to = Vector3.zero;
		popTween.duration = 0.5f;
		// The popup is placed at its `to` point, the open position. from (0, -900, 0) is the
		// hidden spot below the screen.
		LevelSelectPopUp.transform.localPosition = popTween.to;

		LevelBtnParent = Make("LevelBtnParent", LevelSelectPopUp);
		LevelButtons = new GameObject[LevelCount];
		for (int i = 0; i < LevelCount; i++)
		{
			GameObject b = ButtonObject(LevelBtnParent, "Level" + (i + 1), true);
			// The buttons form a 5 by 2 grid, with column i % 5 and row i / 5. Level 8 (i = 7)
			// lands at x = -400 + 200·2 = 0, y = 100 - 200·1 = -100.
			b.transform.localPosition = new Vector3(-400f + 200f * (i % 5), 100f - 200f * (i / 5), 0f);
			Make("Lock", b);                       // child 0: shown while the level is locked
			// The number label is added after the lock, so the lock stays child 0 and the number
			// is child 1.
			Label(b, "Number", (i + 1).ToString());
			LevelButtons[i] = b;
		}
		BackBtn = ButtonObject(LevelSelectPopUp, "BackBtn");

		FadeInOut = Make("FadeInOut", canvas);
		FadeInOut.AddComponent<Image>();
		// The loading screen starts inactive.
		Loading = Make("Loading", canvas, active: false);
		Label(Loading, "LoadingText", "Loading...");

		GameObject menu = Make("MainMenuController");
		// MainMenuController and SoundOnAwake share one object. Both receive the same PlayButtons
		// array.
		MenuController = menu.AddComponent<MainMenuController>();
		MenuController.LevelSelectPopUp = LevelSelectPopUp;
		MenuController.BGMusic = BGsound;
		MenuController.PlayButtons = PlayButtons;
		MenuSound = menu.AddComponent<SoundOnAwake>();
		MenuSound.PlayButtons = PlayButtons;

		GameObject selection = Make("LevelSelection");
		// The selection object gets its own tap AudioSource, added before LevelSelectionSMR on the
		// same object.
		Sound(selection, "ButtonTap");
		LevelSelection = selection.AddComponent<LevelSelectionSMR>();
		LevelSelection.LevelBtnParent = LevelBtnParent;
		LevelSelection.MainCamera = MenuCamera;
		LevelSelection.MainMenuObj = MainMenuObj;
		LevelSelection.FadeInOut = FadeInOut;
		LevelSelection.BackBtn = BackBtn;
		LevelSelection.Loading = Loading;
		// LevelSelectionSMR is given the controller itself as MMC, so it can reach the popup and
		// music through it.
		LevelSelection.MMC = MenuController;
	}

	// ------------------------------------------------------------------ scene 1: the game

	/// <summary>The game scene with all ten levels. Call through Host.Load(1) (or inside Host.Build).</summary>
	public static void BuildGame()
	{
		// The layer names are written only when the game scene is built. The menu scene never sets
		// them.
		LayerMask.layerNames[WalkableLayer] = "Walkable";
		LayerMask.layerNames[PlayerLayer] = "Player";

		// ---- world ----
		GameObject light = Make("Directional Light", null, 0f, 30f, 0f);
		// The light object is also handed to GameManager as DiLight.
		light.AddComponent<Light>().shadows = LightShadows.Hard;

		Ground = Make("Ground", null, 0f, -0.5f, 0f);
		Ground.layer = WalkableLayer;
		// The 1-unit-thick ground is centred at y = -0.5, so its top surface is at y = 0, where
		// the player and the vehicles stand.
		Ground.AddComponent<BoxCollider>().size = new Vector3(1000f, 1f, 1000f);

		GameObject soundBG = Make("SoundBG");
		Sound(soundBG, "CityAmbience", playOnAwake: true, loop: true);
		GameBtnTap = Make("BtnTap");
		Sound(GameBtnTap, "ButtonTap");

		GameObject particles = Make("ParticleList");
		ParticleList = particles.AddComponent<AssignPArticleList>();
		// Three spark effects paired with three punch clips. Each is a prefab made through Effect.
		ParticleList.particlesList = new[] { Effect("HitSpark1"), Effect("HitSpark2"), Effect("HitSpark3") };
		ParticleList.bloodParticle = Effect("BloodSplash");
		ParticleList.HitSound = Sound(particles, null);
		ParticleList.soundList = new[] { Clip("Punch1"), Clip("Punch2"), Clip("Punch3") };

		GameObject managers = Make("TPSA_Managers");
		Sounds = managers.AddComponent<TPSA_Sounds>();
		Sounds.FxAudios = new[] { Clip("Ricochet1"), Clip("Ricochet2"), Clip("Ricochet3") };
		// HitTags and HitAudios are set up in the same order: Enemy, HeadShot, Vehicle. These tags
		// are the ones used by the enemies, the gangster's head and the city cars. DefaultHitAudio
		// covers any other surface.
		Sounds.HitTags = new[] { "Enemy", "HeadShot", "Vehicle" };
		Sounds.HitAudios = new[] { Clip("HitFlesh"), Clip("HitHead"), Clip("HitMetal") };
		Sounds.DefaultHitAudio = Clip("HitConcrete");
		HitParticle = managers.AddComponent<TPSA_HitParticle>();
		// HitParticle uses the same three tags in the same order as Sounds, with one particle
		// prefab per tag.
		HitParticle.HitTags = new[] { "Enemy", "HeadShot", "Vehicle" };
		HitParticle.Particles = new[] { Effect("BloodHit"), Effect("HeadShotHit"), Effect("MetalHit") };
		PlayerGUI = managers.AddComponent<TPSA_PlayerGUI>();

		GameObject miniMap = Make("MiniMap");
		bl_MiniMap map = miniMap.AddComponent<bl_MiniMap>();
		GameObject vehicleManager = Make("Vehicle Manager");
		vehicleManager.AddComponent<BRIDAVEX.VehicleManager>();
		GameObject carStart = Make("CarStart");
		// This source goes to GameManager.CarStart.
		AudioSource carStartSound = Sound(carStart, "CarStart");

		// ---- UI ----
		GameObject ui = Make("UIManager");
		UIManager = ui.AddComponent<UIManager>();
		ControlsCanvas = Make("ControlsCanvas", ui);
		// The four action buttons and ChangeMSKBtn start hidden. GameManager receives each of them
		// by field, while the PauseBtn and ResumeBtn are never handed on.
		GameObject aim = ButtonObject(ControlsCanvas, "Aim", false);
		GameObject fire = ButtonObject(ControlsCanvas, "Fire", false);
		GameObject weaponChange = ButtonObject(ControlsCanvas, "WeaponChange", false);
		GameObject pickUp = ButtonObject(ControlsCanvas, "PickUp", false);
		GameObject changeMSKBtn = ButtonObject(ControlsCanvas, "ChangeMSKBtn", false);
		ButtonObject(ControlsCanvas, "PauseBtn");
		Image healthBar = Make("PlayerHealthBar", ControlsCanvas).AddComponent<Image>();
		DollarText = Label(ControlsCanvas, "DollarText", "$0");
		EnemyCounterText = Label(ControlsCanvas, "EnemyCounter", "0/0");

		PausePanel = Make("PausePanel", ui, active: false);
		ButtonObject(PausePanel, "ResumeBtn");
		LevelFailPanel = Make("LevelFailPanel", ui, active: false);
		// The fail panel's text starts empty and is passed to GameManager as RewardedVideoText.
		Text rewardedText = Label(LevelFailPanel, "RewardedVideoText", "");
		LevelSuccessPanel = Make("LevelSuccessPanel", ui, active: false);
		// A click on the success screen loads the next level: LoadLevelOnClick sends LoadNextLevel to its own object.
		GameObject tapToContinue = Make("TapToContinue", LevelSuccessPanel);
		tapToContinue.AddComponent<UIManager>();
		tapToContinue.AddComponent<LoadLevelOnClick>();

		HintPanel = Make("HintPanel", ui, active: false);
		HintText = Label(HintPanel, "HintText", "");
		ButtonObject(HintPanel, "OKButton");
		DialoguePanel = Make("DialoguePanel", ui, active: false);
		DialogueText = Label(DialoguePanel, "DialogueText", "");
		GameObject nextButton = Make("NextButton", DialoguePanel);
		// NextButton itself has no Button. The disabled Button is its child, and StoryManager is
		// handed the NextButton object, which it finds by that name.
		Make("Button", nextButton).AddComponent<Button>().interactable = false;
		ScreenBlood = Make("ScreenBlood", ui, active: false);
		ScreenBlood.AddComponent<Image>();
		FadeInImg = Make("FadeInImg", ui, active: false);
		FadeInImg.AddComponent<Image>();
		GameObject miniMapCanvas = Make("MiniMapCanvas", ui);
		GameObject canvasFootage = Make("CanvasFootage", ui, active: false);
		// Footage and car controls start hidden. CanvasFootage goes to level 1's tutorial, and
		// CarControls becomes MYCAR[1].
		GameObject carControls = Make("CarControls", ui, active: false);

		UIManager.ControlsCanvas = ControlsCanvas;
		UIManager.PausePanel = PausePanel;
		UIManager.LevelFailPanel = LevelFailPanel;
		// UIManager is given only these four references. The hint and dialogue panels reach level
		// objects directly.
		UIManager.LevelSuccessPanel = LevelSuccessPanel;

		// ---- the hero (made before the game manager, so the weapon controller's Start, which puts
		// every weapon away, comes before MyGameManager.Start selects one) ----
		GameObject cam = Make("PlayerCamera", null, 0f, 2f, -3.5f, "MainCamera");
		Camera camera = cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		PlayerCamera = cam.AddComponent<TPSA_PlayerCamera>();
		// AimTarget is a root object 50 units ahead at head height, not a child of the player, so
		// the layer pass over the player's children skips it.
		GameObject aimTarget = Make("AimTarget", null, 0f, 1.6f, 50f);

		GameObject player = Make("Player", null, 0f, 0f, 0f, "Player");
		Rigidbody body = player.AddComponent<Rigidbody>();
		// Gravity is off and the Y position is frozen, so the player stays on the ground top at y
		// = 0. Frozen X and Z rotation keeps the body upright.
		body.useGravity = false;
		body.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		CapsuleCollider capsule = player.AddComponent<CapsuleCollider>();
		capsule.center = new Vector3(0f, 1f, 0f);
		capsule.height = 2f;
		capsule.radius = 0.4f;
		Animator animator = player.AddComponent<Animator>();
		TPSA_AimController aimController = player.AddComponent<TPSA_AimController>();
		// The aim controller drives the player's own transform.
		aimController.Character = player.transform;
		PlayerController = player.AddComponent<TPSA_PlayerController>();
		WeaponController = player.AddComponent<TPSA_WeaponController>();
		Inventory = player.AddComponent<TPSA_PlayerInventory>();
		PlayerHealth = player.AddComponent<PlayerHealth>();

		// CamTarget sits at the same 1.6 height as AimTarget. It is the camera's LookAt, the
		// minimap's target and GameManager.CamTarget.
		GameObject camTarget = Make("CamTarget", player, 0f, 1.6f, 0f);
		// HERO[2]: the body trigger that level objects (end point, hints, story point, money, bike) know by the tag MyPlayer.
		GameObject playerBody = Make("PlayerBody", player, 0f, 0f, 0f, "MyPlayer");
		// The body trigger lives on a child, so the Player-tagged root and the MyPlayer-tagged
		// body are separate objects.
		CapsuleCollider bodyTrigger = Trigger<CapsuleCollider>(playerBody);
		bodyTrigger.center = new Vector3(0f, 1f, 0f);
		bodyTrigger.height = 1.8f;
		bodyTrigger.radius = 0.3f;   // inside the body's capsule, so a ray at the hero meets the body first
		GameObject heroRender = Make("HeroRender", player);
		heroRender.AddComponent<MeshRenderer>();
		TPSA_IKArmSolver leftArm = Make("LeftArmIK", player, -0.3f, 1.4f, 0f).AddComponent<TPSA_IKArmSolver>();
		TPSA_IKArmSolver rightArm = Make("RightArmIK", player, 0.3f, 1.4f, 0f).AddComponent<TPSA_IKArmSolver>();
		// The trajectory line starts disabled and is handed to PlayerController.
		LineRenderer predictionLine = Make("PredictionLine", player).AddComponent<LineRenderer>();
		predictionLine.enabled = false;
		GameObject shootOrigin = Make("SHootOrigin", player, 0.25f, 1.45f, 0.6f);

		// The weapons in the right hand: a knife (melee), a rifle, a grenade still to be picked up.
		GameObject hand = Make("WeaponRoot", player, 0.3f, 1.2f, 0.3f);
		GameObject knife = Make("Knife", hand, active: false);
		GameObject rifle = Make("Rifle", hand, 0f, 0f, 0.2f, active: false);
		// The muzzle and the left-hand IK point hang under the rifle, so they move and hide with
		// it.
		GameObject muzzle = Make("Muzzle", rifle, 0f, 0.05f, 0.6f);
		GameObject leftHandIK = Make("LeftHandIK", rifle, 0f, 0f, 0.35f);
		GameObject grenadeHand = Make("Grenade", hand, active: false);
		GameObject grenadeOrigin = Make("GrenadeOrigin", grenadeHand, 0f, 0.2f, 0.3f);

		GameObject grenade = Make("GrenadeProjectile");
		Rigidbody grenadeBody = grenade.AddComponent<Rigidbody>();
		grenade.AddComponent<SphereCollider>().radius = 0.1f;
		// The projectile's own Rigidbody is handed to its fire object.
		grenade.AddComponent<TPSA_PhysicsFireObject>().SelfRigidBody = grenadeBody;
		// The grenade is a root object, so it never takes the player layer. It is made a prefab
		// only after all its components are added.
		Prefab(grenade);

		// The knife has no bullet type and a 1.5-unit range. Its muzzle flash point is the knife
		// itself.
		var knifeConfig = new TPSA_WeaponConfig
		{
			WeaponId = 1, HasWeapon = true, Weapon = knife.transform, WeaponGM = knife,
			FireType = TPSA_FireType.Type.Raycast, BulletType = TPSA_BulletType.Type.None,
			Damage = 20f, Power = 50f, ShootRange = 1.5f, ShootTimeout = 0.6f,
			MuzzleFlashPosition = knife.transform,
		};
		// The rifle starts full at 30 of 30 bullets. Its crosshair and three sounds are
		// placeholders.
		var rifleConfig = new TPSA_WeaponConfig
		{
			WeaponId = 2, HasWeapon = true, Weapon = rifle.transform, WeaponGM = rifle,
			FireType = TPSA_FireType.Type.Raycast, BulletType = TPSA_BulletType.Type.Bullet,
			Damage = 25f, Power = 100f, Accuracy = 0.02f, ShootRange = 100f, ShootTimeout = 0.15f, BulletPerShot = 1,
			BulletsLeft = 30, MaxBullets = 30, Crosshair = Tex("RifleCrosshair"),
			ShootSound = Clip("RifleShot"), NoBulletsSound = Clip("RifleEmpty"), ReloadSound = Clip("RifleReload"),
			MuzzleFlashPosition = muzzle.transform, LeftHandIK = leftHandIK.transform,
		};
		// The grenade is configured but HasWeapon is false, so the player starts without it. It
		// fires the GrenadeProjectile prefab from GrenadeOrigin.
		var grenadeConfig = new TPSA_WeaponConfig
		{
			WeaponId = 3, HasWeapon = false, Weapon = grenadeHand.transform, WeaponGM = grenadeHand,
			FireType = TPSA_FireType.Type.Trajectory, BulletType = TPSA_BulletType.Type.Grenade,
			Damage = 80f, Power = 300f, ShootRange = 30f, ShootTimeout = 1.5f,
			BulletsLeft = 3, MaxBullets = 3,
			MuzzleFlashPosition = grenadeOrigin.transform,
			PhysicsFireObject = grenade, PhysicsFireObjectPosition = grenadeOrigin.transform,
		};
		WeaponController.PController = PlayerController;
		// Array index and WeaponId differ by one: knife [0] has Id 1, rifle [1] has Id 2, grenade
		// [2] has Id 3.
		WeaponController.Weapons = new[] { knifeConfig, rifleConfig, grenadeConfig };
		WeaponController.SHootOrigin = shootOrigin.transform;
		WeaponController.WeaponRoot = hand.transform;
		// Clears bit 9 (1 << 9 = 512) from the default raycast mask, so the aim ray passes through
		// everything the layer pass below puts on PlayerLayer.
		WeaponController.ValidLayers = Physics.DefaultRaycastLayers & ~(1 << PlayerLayer);
		WeaponController.Crosshair = Tex("Crosshair");
		WeaponController.ScopeTexture = Tex("Scope");
		// The item's Id is taken from rifleConfig.WeaponId (2), which ties these two boxes of
		// bullets to the rifle rather than to an array index.
		Inventory.items.Add(new TPSA_InventoryItem
		{
			Name = "Rifle bullets", Id = rifleConfig.WeaponId, Type = TPSA_Object.Type.BulletBox,
			Description = "A box of rifle bullets", Qtd = 2, Texture = Tex("BulletBox"),
		});

		PlayerCamera.MCamera = cam.transform;
		PlayerCamera.CameraObject = camera;
		PlayerCamera.LookAt = camTarget.transform;
		PlayerCamera.AimTarget = aimTarget.transform;

		PlayerController.PCollider = capsule;
		PlayerController.AimController = aimController;
		PlayerController.IKArmSolverLeft = leftArm;
		PlayerController.IKArmSolverRight = rightArm;
		PlayerController.PWController = WeaponController;
		PlayerController.PCamera = PlayerCamera;
		PlayerController.PInventory = Inventory;
		PlayerController.PAnimator = animator;
		// The controller takes a mask, not a layer number: 1 << 8 = 256 matches only the Ground
		// set to WalkableLayer above.
		PlayerController.WalkableLayer = 1 << WalkableLayer;
		PlayerController.PredictionLine = predictionLine;

		// The health bar Image and the blood overlay from the UI section go to PlayerHealth.
		PlayerHealth.PlayerSlider = healthBar;
		PlayerHealth.ScreenBlood = ScreenBlood;

		// The order is fixed by MyGameManager.HERO: camera, player, body trigger.
		Hero = new[] { cam, player, playerBody };
		// Passing true includes inactive children such as the weapons. GetComponentsInChildren
		// also returns the player's own transform. This loop must come after every child is made.
		// The camera is not a child, so it keeps its layer.
		foreach (Transform t in player.GetComponentsInChildren<Transform>(true))
			t.gameObject.layer = PlayerLayer;
		// The minimap follows CamTarget, not the player root.
		map.m_Target = camTarget;

		// ---- vehicles ----
		// Vehicles stand on the ground; the stand-in has no contact response, so their bodies take no gravity.
		Bike = Make("Bike", null, 8f, 0f, 4f);
		Bike.AddComponent<BikeControl>().enabled = false;
		Bike.AddComponent<Rigidbody>().useGravity = false;
		BoxCollider bikeBox = Bike.AddComponent<BoxCollider>();
		bikeBox.size = new Vector3(0.8f, 1.2f, 2f);
		bikeBox.center = new Vector3(0f, 0.6f, 0f);
		// The mount point is 1 unit to the bike's right. Its 1.5-radius trigger and ChangeMSK are
		// what the player reaches. GameManager gets it as MSKPlayerPos, and ChangeMSK.GM is set at
		// the end of BuildGame.
		GameObject mskPlayerPos = Make("MSKPlayerPos", Bike, 1f, 0f, 0f);
		mskPlayerPos.AddComponent<MeshRenderer>();
		SphereCollider mskTrigger = Trigger<SphereCollider>(mskPlayerPos);
		mskTrigger.radius = 1.5f;
		ChangeMSK changeMSK = mskPlayerPos.AddComponent<ChangeMSK>();
		// The rider and bike camera start hidden and become GameManager.MSKBike [0] and [1].
		GameObject bikeRider = Make("BikeRider", Bike, 0f, 0.8f, 0f, active: false);
		GameObject bikeCamera = Make("BikeCamera", Bike, 0f, 2.5f, -5f, active: false);
		bikeCamera.AddComponent<Camera>();
		MiniMapItem(Bike);

		CityCars = new GameObject[2];
		for (int i = 0; i < CityCars.Length; i++)
		{
			// The cars line up along x: car 1 at -10 and car 2 at -10 - 6 = -16, both at z = 6.
			// Each is tagged Vehicle so it matches the hit tables above.
			GameObject car = Make("CityCar" + (i + 1), null, -10f - 6f * i, 0f, 6f, "Vehicle");
			Rigidbody carBody = car.AddComponent<Rigidbody>();
			// Kinematic with no gravity, so physics never moves the cars.
			carBody.isKinematic = true;
			carBody.useGravity = false;
			carBody.mass = 1200f;
			BoxCollider carBox = car.AddComponent<BoxCollider>();
			carBox.size = new Vector3(2f, 1.5f, 4.5f);
			carBox.center = new Vector3(0f, 0.75f, 0f);
			// The driving, input and audio components start disabled.
			car.AddComponent<BRIDAVEX.VehicleController>().enabled = false;
			car.AddComponent<BRIDAVEX.VehicleStandardInput>().enabled = false;
			car.AddComponent<BRIDAVEX.VehicleAudio>().enabled = false;
			GameObject changeCar = Make("ChangeCar", car, -1.6f, 0f, 0f);
			changeCar.AddComponent<MeshRenderer>();
			GameObject headLight = Make("HeadLight", car, 0f, 0.8f, 2.3f, active: false);
			headLight.AddComponent<Light>();
			// Each car carries its own side marker for entering (ChangeCar) and StartPoint; both
			// sit on the car's left.
			Make("StartPoint", car, -2.2f, 0f, 0f);
			MiniMapItem(car);
			CityCars[i] = car;
		}
		CurrentCar = CityCars[0];
		GameObject carCamera = Make("CarCamera", null, 0f, 3f, -7f, active: false);
		carCamera.AddComponent<Camera>();

		// The police car ActivatePoliceCar brings in: it chases the player (or the driven car) and a touch busts them.
		PoliceVigo = Make("PoliceVigo", null, 0f, 0f, -60f, active: false);
		// The police car is kinematic and gravity-free like the city cars. It starts inactive at z
		// = -60, the same spot as the PolicePos marker of levels 8 and 9.
		Rigidbody policeBody = PoliceVigo.AddComponent<Rigidbody>();
		policeBody.isKinematic = true;
		policeBody.useGravity = false;
		BoxCollider policeBox = PoliceVigo.AddComponent<BoxCollider>();
		policeBox.size = new Vector3(2f, 1.5f, 4.5f);
		policeBox.center = new Vector3(0f, 0.75f, 0f);
		NavMeshAgent policeAgent = PoliceVigo.AddComponent<NavMeshAgent>();
		// The agent runs at 9 units per second, against 3.5 for the melee enemies.
		policeAgent.speed = 9f;
		policeAgent.stoppingDistance = 3f;
		PoliceVigo.AddComponent<Animator>();
		// A car does not swing a fist: hasBat keeps AIEnemyHit.Attack from starting one.
		PoliceVigo.AddComponent<AIEnemyHit>().hasBat = true;
		NavAgentMove policeMove = PoliceVigo.AddComponent<NavAgentMove>();
		policeMove.police = true;
		// The chase target is the player root, not the body trigger.
		policeMove.FollowObject = player;
		// An empty Wheels array is given rather than null; the enemies get the same.
		policeMove.Wheels = new GameObject[0];
		PoliceVigo.AddComponent<PolicePrefatHit>();
		GameObject busted = Make("Busted", PoliceVigo);
		// The 3 × 2 × 5.5 trigger is wider, taller and longer than the car's 2 × 1.5 × 4.5 box, so
		// a touch registers about half a unit beyond the body on each side.
		TriggerBox(busted, 3f, 2f, 5.5f);
		busted.AddComponent<Busted>();
		MiniMapItem(PoliceVigo);

		// ---- enemy prefabs and their generator ----
		GameObject moneyParticle = Effect("MoneyParticle");
		GameObject headShotText = Effect("HeadShotText");
		GameObject shuriken = Make("Shuriken");
		// The shuriken flies without gravity. Its 0.2-radius sphere is a trigger, and it becomes a
		// prefab once ThrowShuriken is on it.
		shuriken.AddComponent<Rigidbody>().useGravity = false;
		Trigger<SphereCollider>(shuriken).radius = 0.2f;
		shuriken.AddComponent<ThrowShuriken>();
		Prefab(shuriken);

		// All four are built by MeleeEnemy. Only EnemyGangster gets a head, and only EnemyShuriken
		// gets a thrower and its own tag. MoneyParticle is shared by all four.
		EnemyHand = Prefab(MeleeEnemy("EnemyHand", "Enemy", moneyParticle, null, null));
		EnemyPolice = Prefab(MeleeEnemy("EnemyPolice", "Enemy", moneyParticle, null, null));
		EnemyGangster = Prefab(MeleeEnemy("EnemyGangster", "Enemy", moneyParticle, headShotText, null));
		EnemyShuriken = Prefab(MeleeEnemy("EnemyShuriken", "EnemyShuriken", moneyParticle, null, shuriken));

		GameObject generatorObject = Make("EnemyGenerator");
		Generator = generatorObject.AddComponent<Generate_Prisoner>();
		Generator.EnemyCounterText = EnemyCounterText;
		// Agent is EnemyPolice and singleEnemy is EnemyHand. Enemies lists the four in a fixed
		// order, which the named fields repeat.
		Generator.Agent = EnemyPolice;
		Generator.Enemies = new[] { EnemyHand, EnemyPolice, EnemyGangster, EnemyShuriken };
		Generator.singleEnemy = EnemyHand;
		Generator.EnemyHand = EnemyHand;
		Generator.EnemyPolice = EnemyPolice;
		Generator.EnemyShuriken = EnemyShuriken;
		Generator.EnemyGangster = EnemyGangster;
		Generator.Laugh = Sound(generatorObject, "EnemyLaugh");
		// On at load: MyGameManager (entering a vehicle) and StoryManager (a story's end) only ever
		// switch it on, so it spawns the current level's markers as the level starts.
		Generator.enabled = true;

		// ---- the game manager ----
		GameObject gmObject = Make("GameManager");
		// The game manager is created after the generator and before the levels, because
		// BuildLevel hands this static GameManager to each level's EndPoint, HintManager and
		// StoryManager.
		GameManager = gmObject.AddComponent<MyGameManager>();

		// ---- the ten levels (inactive; MyGameManager.Awake activates the current one) ----
		Levels = new GameObject[LevelCount];
		// Tutorial is reset so a rebuilt game scene never keeps the previous build's level 1
		// intro; only BuildLevel(1) sets it again.
		Tutorial = null;
		// BuildLevel reads HintPanel, HintText, GameBtnTap, DialoguePanel, DialogueText,
		// GameManager and UIManager from the static fields, so it must run after all of them are
		// set in this build.
		for (int n = 1; n <= LevelCount; n++)
			Levels[n - 1] = BuildLevel(n, canvasFootage);

		GameManager.HintPanel = HintPanel;
		GameManager.DiLight = light;
		GameManager.MiniMapCanvas = miniMapCanvas;
		GameManager.PoliceVigo = PoliceVigo;
		GameManager.UIM = UIManager;
		GameManager.HERO = Hero;
		// MYCAR is the car camera and the car controls, in that order.
		GameManager.MYCAR = new[] { carCamera, carControls };
		GameManager.CityCars = CityCars;
		GameManager.MSKBike = new[] { bikeRider, bikeCamera };
		// Car 0 matches CurrentCar, which is CityCars[0].
		GameManager.CarNum = 0;
		GameManager.Levels = Levels;
		GameManager.RewardedVideoText = rewardedText;
		GameManager.MiniMap = miniMap;
		GameManager.EnemyGenerator = generatorObject;
		GameManager.CurrentCar = CurrentCar;
		GameManager.FadeInImg = FadeInImg;
		GameManager.HeroRender = heroRender;
		GameManager.CamTarget = camTarget;
		GameManager.CarStart = carStartSound;
		GameManager.Aim = aim;
		GameManager.Fire = fire;
		GameManager.WeaponChange = weaponChange;
		GameManager.PickUp = pickUp;
		GameManager.TPSCam = cam;
		GameManager.ChangeMSKBtn = changeMSKBtn;
		GameManager.MSKPlayerPos = mskPlayerPos;
		GameManager.DollarText = DollarText;
		GameManager.HintText = HintText;

		// These back-links are set last, once GameManager exists. PlayerController and ChangeMSK
		// are built earlier in this method.
		PlayerController.GM = GameManager;
		changeMSK.GM = GameManager;
	}

	/// <summary>
	/// A melee enemy as the generator spawns it: agent, chase, attack, a forearm that hurts the
	/// player, a health bar, money dropped at death; a head (HeadShot) or a shuriken thrower when asked.
	/// </summary>
	static GameObject MeleeEnemy(string name, string tag, GameObject moneyParticle, GameObject headShotText, GameObject shuriken)
	{
		// The tag is the caller's own, so EnemyShuriken carries a different tag from the other
		// three.
		GameObject e = Make(name, null, 0f, 0f, 0f, tag);
		CapsuleCollider body = e.AddComponent<CapsuleCollider>();
		// The 1.6-tall capsule centred at 0.8 spans y 0 to 1.6, standing on the ground top.
		body.center = new Vector3(0f, 0.8f, 0f);
		body.height = 1.6f;
		body.radius = 0.4f;
		e.AddComponent<Animator>();
		NavMeshAgent agent = e.AddComponent<NavMeshAgent>();
		// Melee enemies move at 3.5 and stop 1.5 units short of their target, close enough for the
		// forearm below to reach.
		agent.speed = 3.5f;
		agent.stoppingDistance = 1.5f;
		NavAgentMove move = e.AddComponent<NavAgentMove>();
		move.police = true;                     // chases FollowObject once it has one
		move.Wheels = new GameObject[0];
		e.AddComponent<AIEnemyHit>();
		e.AddComponent<IsHittingScript>();
		MyEnemyAI ai = e.AddComponent<MyEnemyAI>();

		// The forearm sits 0.8 ahead at chest height. With a 0.4 radius, its trigger covers 0.4 to
		// 1.2 units in front of the enemy.
		GameObject forearm = Make("Forearm", e, 0.3f, 1.2f, 0.8f);
		Trigger<SphereCollider>(forearm).radius = 0.4f;
		forearm.AddComponent<WeaponHit>();

		// The health bar canvas floats at 2.3, above the 1.6-tall body and the head.
		GameObject barCanvas = Make("HealthBarCanvas", e, 0f, 2.3f, 0f);
		GameObject bar = Make("HealthBar", barCanvas);
		bar.AddComponent<Image>();

		// The money starts hidden under the enemy. Its 1-unit trigger, coin sound and CollectMoney
		// make it collectable.
		GameObject money = Make("Money", e, 0f, 0.3f, 0f, active: false);
		TriggerBox(money, 1f, 1f, 1f);
		Sound(money, "CoinPickup");
		money.AddComponent<CollectMoney>();

		if (headShotText != null)
		{
			// The head box (0.35 wide at y 1.8) spans about 1.63 to 1.98, just above the body
			// capsule's top at 1.6. It is a separate non-trigger collider tagged HeadShot.
			GameObject head = Make("Head", e, 0f, 1.8f, 0f, "HeadShot");
			head.AddComponent<BoxCollider>().size = new Vector3(0.35f, 0.35f, 0.35f);
			head.AddComponent<HeadShot>().HeadShotText = headShotText;
		}
		if (shuriken != null)
		{
			// The thrower gets the shuriken prefab and a throw point in front of the right
			// shoulder.
			Shuriken_Enemy thrower = e.AddComponent<Shuriken_Enemy>();
			thrower.Shuriken = shuriken;
			thrower.ThrowPoint = Make("ThrowPoint", e, 0.3f, 1.3f, 0.5f).transform;
		}
		MiniMapItem(e);

		ai.forearm = forearm;
		ai.HealthBar = bar;
		ai.Money = money;
		ai.moneyParticle = moneyParticle;
		// Each enemy type gets its own blood prefab, named after it, for example EnemyHandBlood.
		// The shared moneyParticle is passed in instead.
		ai.bloodParticle = Effect(name + "Blood");
		// MyEnemyAI receives the same NavMeshAgent that NavAgentMove sits beside.
		ai.nma = agent;
		return e;
	}

	// ------------------------------------------------------------------ the levels

	// Enemy markers of each level: tag and position (x, z) around the start point.
	static readonly (string tag, float x, float z)[][] EnemyMarkers =
	{
		/* 1 */ new[] { ("EnemyHand", 12f, 30f), ("EnemyHand", -12f, 32f), ("EnemyHand", 0f, 40f) },
		/* 2 */ new[] { ("EnemyHand", 15f, 28f), ("EnemyHand", -15f, 28f), ("EnemyHand", 5f, 38f), ("EnemyGangster", 0f, 45f) },
		/* 3 */ new[] { ("EnemyHand", 20f, 40f), ("EnemyHand", -20f, 40f), ("EnemyPolice", 10f, 50f), ("EnemyPolice", -10f, 50f) },
		/* 4 */ new[] { ("EnemyHand", 14f, 30f), ("EnemyHand", -14f, 30f), ("EnemyHand", 18f, 42f), ("EnemyHand", -18f, 42f), ("EnemyGangster", 0f, 50f) },
		/* 5 */ new[] { ("EnemyPolice", 20f, 35f), ("EnemyPolice", -20f, 35f), ("EnemyPolice", 0f, 45f), ("EnemyGangster", 0f, 55f) },
		/* 6 */ new[] { ("EnemyHand", 12f, 28f), ("EnemyHand", -12f, 28f), ("EnemyHand", 20f, 36f), ("EnemyHand", -20f, 36f), ("EnemyPolice", 8f, 46f), ("EnemyPolice", -8f, 46f) },
		/* 7 */ new[] { ("EnemyHand", 15f, 30f), ("EnemyHand", -15f, 30f), ("EnemyHand", 0f, 36f), ("EnemyPolice", 12f, 46f), ("EnemyPolice", -12f, 46f), ("EnemyGangster", 0f, 55f) },
		/* 8 */ new[] { ("EnemyPolice", 14f, 30f), ("EnemyPolice", -14f, 30f), ("EnemyPolice", 20f, 42f), ("EnemyPolice", -20f, 42f), ("EnemyGangster", 8f, 55f), ("EnemyGangster", -8f, 55f) },
		/* 9 */ new[] { ("EnemyHand", 12f, 30f), ("EnemyHand", -12f, 30f), ("EnemyHand", 0f, 38f), ("EnemyPolice", 16f, 46f), ("EnemyPolice", -16f, 46f), ("EnemyPolice", 0f, 52f) },
		/* 10 */ new[] { ("EnemyHand", 14f, 28f), ("EnemyHand", -14f, 28f), ("EnemyHand", 20f, 38f), ("EnemyHand", -20f, 38f), ("EnemyPolice", 10f, 48f), ("EnemyPolice", -10f, 48f), ("EnemyGangster", 6f, 58f), ("EnemyGangster", -6f, 58f) },
	};

	/// <summary>
	/// One hint per level, read as HintTexts[n - 1] by BuildLevel.
	/// </summary>
	static readonly string[] HintTexts =
	{
		"Find the men who took your brother.",
		"Talk to your friend, then clear the street.",
		"Take the bike to the hide-out.",
		"Clear the market of the gang.",
		"Earn money, then drive to the bank.",
		"Fight your way out of the docks.",
		"Take a car and stop the gang.",
		"Lose the police and beat the gang.",
		"Ride to the safe-house.",
		"Finish the gang for good.",
	};

	// Story dialogues of the levels that have a story point (SPoint).
	static string[] Dialogues(int level)
	{
		// Only levels 2 and 5 return lines. null makes BuildLevel skip the story point entirely.
		switch (level)
		{
			case 2: return new[] { "They took my brother last night.", "The men on this street know where he is.", "Make them talk." };
			case 5: return new[] { "You need a better gun for the bank.", "Bring me 300 and it is yours." };
			default: return null;
		}
	}

	static GameObject BuildLevel(int n, GameObject canvasFootage)
	{
		// Each level is a root object built inactive. Child positions are relative to it, and it
		// sits at the world origin.
		GameObject level = Make("Level" + n, active: false);

		// Every level has a StartPoint at the level's origin.
		Make("StartPoint", level);

		GameObject markers = Make("EnemyPositions", level);
		// k counts across all markers of the level, not per tag. Level 2 yields EnemyHandPos1 to
		// EnemyHandPos3, then EnemyGangsterPos4.
		int k = 0;
		foreach (var m in EnemyMarkers[n - 1])
			Make(m.tag + "Pos" + (++k), markers, m.x, 0f, m.z, m.tag);

		// The green circle: hidden until the level's objective opens it (levels 7 and 10 end on the last kill).
		GameObject endPoint = null;
		if (n != 7 && n != 10)
		{
			// When built, the end point is a hidden 6 × 4 × 6 trigger 70 units ahead. For levels 7
			// and 10, endPoint stays null.
			endPoint = Make("EndPoint", level, 0f, 0f, 70f, active: false);
			TriggerBox(endPoint, 6f, 4f, 6f);
			EndPoint end = endPoint.AddComponent<EndPoint>();
			end.GM = GameManager;
			end.UIM = UIManager;
			MiniMapItem(endPoint);
		}

		// Hints/Hints: the hint the player walks into (HintManager), with its rotating marker.
		GameObject hints = Make("Hints", level);
		// The hint trigger is 4 left and 15 ahead, inside a container of the same name. Its marker
		// rotator floats 2 above it.
		GameObject hint = Make("Hints", hints, -4f, 0f, 15f);
		TriggerBox(hint, 3f, 3f, 3f);
		GameObject rotator = Make("HintRotator", hint, 0f, 2f, 0f);
		MiniMapItem(hint);
		HintManager hm = hint.AddComponent<HintManager>();
		hm.HintPanel = HintPanel;
		hm.HintRotator = rotator;
		hm.HintText = HintTexts[n - 1];
		hm.HintPanelText = HintText;
		hm.GM = GameManager;
		// All levels share GameBtnTap's AudioSource.
		hm.btnTap = GameBtnTap.GetComponent<AudioSource>();
		hm.UIM = UIManager;

		// A bike marker is added to levels 3, 4, 5 and 7 to 10.
		if (n != 1 && n != 2 && n != 6)
			Make("BikePosition", level, 6f, 0f, 4f);
		// A car marker is added to levels 5 and 7 to 10.
		if (n == 5 || n >= 7)
			Make("CarPoint", level, -8f, 0f, 8f);
		// A police marker is added only to levels 8 and 9, at the police car's own starting spot.
		if (n == 8 || n == 9)
			Make("PolicePos", level, 0f, 0f, -60f);

		string[] dialogues = Dialogues(n);
		if (dialogues != null)
		{
			GameObject sPoint = Make("SPoint", level, 10f, 0f, 12f);
			TriggerBox(sPoint, 3f, 3f, 3f);
			StoryManager story = sPoint.AddComponent<StoryManager>();
			story.GM = GameManager;
			story.UIM = UIManager;
			story.Dialogues = dialogues;
			story.DialogueText = DialogueText;
			story.DialoguePanel = DialoguePanel;
			// The lookup is by the name NextButton given in BuildGame. Renaming that object would
			// make FindChild fail here.
			story.NextButton = DialoguePanel.transform.FindChild("NextButton").gameObject;
			// StoryManager is given its own SPoint object, and HM is the same level's HintManager.
			story.SToryObject = sPoint;
			story.HM = hm;
		}

		// Only level 1 gets the intro, and it receives level 1's EndPoint.
		if (n == 1)
			Tutorial = BuildTutorial(level, endPoint, canvasFootage);
		return level;
	}

	// Level 1's intro: footage, a second camera shot, the gunmen kill the brother, then control.
	static Level1Tutorial BuildTutorial(GameObject level, GameObject endPoint, GameObject canvasFootage)
	{
		GameObject intro = Make("Tutorial", level);
		// The intro camera is tagged MainCamera but starts inactive, so the player camera is the
		// active MainCamera at load.
		GameObject tCamera = Make("TutorialCamera", intro, 6f, 3f, -8f, "MainCamera", active: false);
		tCamera.AddComponent<Camera>();
		GameObject cam2Pos = Make("Cam2Pos", intro, -4f, 2.5f, 18f);
		// The walker car and the fire effect start hidden.
		GameObject walkerCar = Make("WalkerCar1", intro, -6f, 0f, 10f, active: false);
		walkerCar.AddComponent<MeshRenderer>();
		GameObject fire = Make("FireParticle", intro, 0f, 1.4f, 24f, active: false);

		GameObject brother = Make("Brother", intro, 2f, 0f, 12f);
		brother.AddComponent<Animator>();
		brother.AddComponent<NavMeshAgent>().stoppingDistance = 1f;
		BroAi brotherAi = brother.AddComponent<BroAi>();
		// The brother walks to two kill positions in order of the array.
		brotherAi.KillPosition = new[] { Make("BroPos1", intro, 2f, 0f, 18f), Make("BroPos2", intro, 0f, 0f, 22f) };
		brotherAi.enabled = false;              // the intro switches it on

		GameObject gunMen = Make("GunMen", intro, -8f, 0f, 34f, active: false);
		gunMen.AddComponent<Animator>();
		gunMen.AddComponent<NavMeshAgent>().stoppingDistance = 1f;
		// The gunmen's BroAi stays enabled, with one kill position, but their object starts
		// inactive.
		gunMen.AddComponent<BroAi>().KillPosition = new[] { Make("GunMenPos", intro, -3f, 0f, 28f) };

		Level1Tutorial t = intro.AddComponent<Level1Tutorial>();
		t.HintPanel = HintPanel;
		t.HintText = HintText;
		t.GM = GameManager;
		t.UIM = UIManager;
		t.WalkerCar1 = walkerCar;
		t.TCamera = tCamera;
		t.GunMen = gunMen;
		t.TBrother = brother;
		t.FireParticle = fire;
		t.Endpoint = endPoint;
		t.CanvasFootage = canvasFootage;
		// Cam2Pos is passed as a Transform; every other scene object goes to the tutorial as a
		// GameObject.
		t.Cam2Pos = cam2Pos.transform;
		return t;
	}
}
