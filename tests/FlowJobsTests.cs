// Jobs 17 to 27 of JOBS.md: hints, story, level 1 intro, level end and UI, cars, bike, police, mission timer, ads list, pain fade, small pieces.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlowJobsTests
{
	/// <summary>
	/// Resolves a named child of a level root, where the level number is 1-based: for example,
	/// level 3 reads Scenes.Levels[2].
	/// </summary>
	static GameObject In(int level, string child) { return Scenes.Levels[level - 1].transform.FindChild(child).gameObject; }

	// Moves an object onto a spot and runs a frame long enough for the fixed steps that send the trigger messages.
	static void Put(GameObject go, Vector3 at)
	{
		go.transform.position = at;
		Host.Frame(0.05f);
	}

	/// <summary>
	/// Starts a level with a callback that stores TotalMoney. The level 5 story test uses it to
	/// give the player exactly the funds each row needs.
	/// </summary>
	static void Level(int level, int money) { World.Level(level, () => PlayerPrefs.SetInt("TotalMoney", money)); }

	// 17
	[Fact]
	public void HintPausesAndOkResumes()
	{
		World.Level(3);
		// The trigger is the inner "Hints" child of the level's "Hints" object. Its HintManager is
		// also the component that receives the OK press below.
		GameObject hint = In(3, "Hints").transform.FindChild("Hints").gameObject;
		// Placing the hero on the hint fires it. The asserts then require a frozen game (timeScale
		// 0) with the controls canvas hidden while the panel is up.
		Put(Scenes.Hero[1], hint.transform.position);
		Assert.True(Scenes.HintPanel.activeSelf);
		Assert.Equal("Take the bike to the hide-out.", Scenes.HintText.text);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Scenes.ControlsCanvas.activeSelf);

		hint.GetComponent<HintManager>().HintOKButtonPressed();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Scenes.HintPanel.activeSelf);
		// The controls must stay hidden for at least 0.4 s after OK and be back by 0.6 s. They do
		// not return at the same moment as timeScale.
		Host.Run(0.4f);
		Assert.False(Scenes.ControlsCanvas.activeSelf);
		Host.Run(0.2f);
		Assert.True(Scenes.ControlsCanvas.activeSelf);
		// By 1.1 s after OK the hint object is destroyed. Unity's overloaded == makes a destroyed
		// object compare equal to null, which is why the check uses == rather than Assert.Null.
		Host.Run(0.5f);
		Assert.True(hint == null);
	}

	[Fact]
	public void RestAreaShowsLockedOnThirdEntry()
	{
		World.Level(3);
		GameObject message = null;
		Host.Build(() =>
		{
			// The rest area is a 4-unit trigger cube centred at x = 40, so the hero at the origin
			// is well outside it between entries.
			var area = new GameObject("RestArea");
			area.transform.position = new Vector3(40f, 0f, 0f);
			var box = area.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(4f, 4f, 4f);
			message = new GameObject("MessageUI");
			message.SetActive(false);
			var rest = area.AddComponent<GameRestArea>();
			rest.MessageUI = message;
			rest.MessageText = message.AddComponent<Text>();
		});
		Host.Frame();
		GameObject player = Scenes.Hero[1];
		// Two full enter-and-leave rounds must leave the message hidden. Only the third entry
		// shows it.
		for (int i = 0; i < 2; i++)
		{
			Put(player, new Vector3(40f, 0f, 0f));
			Put(player, Vector3.zero);
		}
		Assert.False(message.activeSelf);
		Put(player, new Vector3(40f, 0f, 0f));
		Assert.True(message.activeSelf);
		Assert.Equal("AREA UNAVAILABLE/LOCKED!", message.GetComponent<Text>().text);
		// The message must still be up after 1.8 s and gone by 2.1 s.
		Host.Run(1.8f);
		Assert.True(message.activeSelf);
		Host.Run(0.3f);
		Assert.False(message.activeSelf);

		// A fourth entry shows nothing, so the message belongs to the third entry alone and does
		// not repeat.
		Put(player, Vector3.zero);
		Put(player, new Vector3(40f, 0f, 0f));
		Host.Frame();
		Assert.False(message.activeSelf);
	}

	// 18
	[Fact]
	public void StoryTypesLinesAndGivesControlBack()
	{
		World.Level(2);
		GameObject sPoint = In(2, "SPoint");
		StoryManager story = sPoint.GetComponent<StoryManager>();
		// Clone copies the dialogue array, so the loop below walks its own snapshot of the lines.
		string[] lines = (string[])story.Dialogues.Clone();
		// Passing true includes inactive children, so the button is found even while its holder is
		// hidden.
		Button next = story.NextButton.GetComponentInChildren<Button>(true);
		Assert.False(Scenes.GameManager.StoryDone);

		Put(Scenes.Hero[1], sPoint.transform.position);
		Assert.False(Scenes.PlayerController.CanControll);
		Assert.False(Scenes.PlayerCamera.CanControll);
		Host.Run(0.2f);
		Assert.True(Scenes.DialoguePanel.activeSelf);
		Assert.False(Scenes.ControlsCanvas.activeSelf);
		// xUnit's StartsWith takes the expected prefix first. This line therefore checks that the
		// shown text is a prefix of the first line, and the next line checks that it is still
		// shorter. Together they mean the line is only partly typed after 0.2 s.
		Assert.StartsWith(Scenes.DialogueText.text, lines[0]);
		Assert.True(Scenes.DialogueText.text.Length < lines[0].Length);
		Assert.False(next.interactable);
		// Each line must be fully typed within one second. Next is enabled only once typing ends
		// and is disabled again by the press.
		foreach (string line in lines)
		{
			Host.Run(1f);
			Assert.Equal(line, Scenes.DialogueText.text);
			Assert.True(next.interactable);
			story.DialogueOkButton();
			Assert.False(next.interactable);
		}
		// After the last press, 0.2 s is enough for StoryDone, the panel to close, both
		// controllers to get control back and the story point to be destroyed.
		Host.Run(0.2f);
		Assert.True(Scenes.GameManager.StoryDone);
		Assert.False(Scenes.DialoguePanel.activeSelf);
		Assert.True(Scenes.ControlsCanvas.activeSelf);
		Assert.True(Scenes.PlayerController.CanControll);
		Assert.True(Scenes.PlayerCamera.CanControll);
		Assert.True(sPoint == null);
	}

	/// <summary>
	/// The price boundary is 300. With 300 the weapon change is bought, money drops to 0 and the
	/// "Drive to Bank!" hint appears. With 299 nothing is bought and all 299 remain.
	/// </summary>
	[Theory]
	[InlineData(300, true, 0)]
	[InlineData(299, false, 299)]
	public void Level5StoryBuysWeaponChangeWith300(int money, bool bought, int left)
	{
		Level(5, money);
		GameObject sPoint = In(5, "SPoint");
		StoryManager story = sPoint.GetComponent<StoryManager>();
		Put(Scenes.Hero[1], sPoint.transform.position);
		for (int i = 0; i < story.Dialogues.Length; i++)
		{
			Host.Run(1f);
			story.DialogueOkButton();
		}
		Host.Run(0.2f);
		Assert.True(Scenes.GameManager.StoryDone);
		Assert.Equal(bought, Scenes.GameManager.WeaponChange.activeSelf);
		Assert.Equal(left, PlayerPrefs.GetInt("TotalMoney"));
		Assert.Equal(bought, Scenes.HintPanel.activeSelf && Scenes.HintText.text == "Drive to Bank!");
	}

	// 19
	[Fact]
	public void Level1IntroRunsItsTimelineThenGivesControl()
	{
		World.Level(1);
		Level1Tutorial t = Scenes.Tutorial;
		GameObject brother = t.TBrother;
		BroAi bro = brother.GetComponent<BroAi>();
		Assert.True(t.TCamera.activeSelf);
		Assert.True(t.CanvasFootage.activeSelf);
		Assert.False(Scenes.Hero[0].activeSelf);
		Assert.False(Scenes.ControlsCanvas.activeSelf);
		Assert.True(bro.enabled);

		// The brother walks his two kill positions in order. The test records whether he ever
		// stands on the first before finishing on the second.
		Vector3 first = bro.KillPosition[0].transform.position, second = bro.KillPosition[1].transform.position;
		bool firstBeforeSecond = false;
		// The loop allows at most 600 frames of 0.02 s (12 s of game time) and stops early once
		// his NavMeshAgent is disabled. Unity's Vector3 == compares with a small tolerance, so an
		// exact float match is not needed.
		for (int i = 0; i < 600 && brother.GetComponent<NavMeshAgent>().enabled; i++)
		{
			Host.Frame(0.02f);
			if (brother.transform.position == first)
				firstBeforeSecond = true;
		}
		Assert.True(firstBeforeSecond);
		Assert.Equal(second, brother.transform.position);

		// Subtracting Time.time makes the check land at 15.05 s of game time however long the walk
		// took. For example, a walk ending at 9 s leads to a 6.05 s run.
		Host.Run(15.05f - Time.time);
		Assert.True(Scenes.GameManager.FadeInImg.activeSelf);
		Assert.False(t.GunMen.activeSelf);
		// At 15.55 s the camera sits on Cam2Pos and the gunmen are active.
		Host.Run(0.5f);
		Assert.Equal(t.Cam2Pos.position, t.TCamera.transform.position);
		Assert.True(t.GunMen.activeSelf);
		// At 21.05 s the attack has fired, the brother is dead and the blood overlay is on.
		Host.Run(5.5f);
		Assert.True(t.GunMen.GetComponent<Animator>().GetBool("Attack1"));
		Assert.True(t.FireParticle.activeSelf);
		Assert.True(brother.GetComponent<Animator>().GetBool("PersonDead"));
		Assert.True(Scenes.ScreenBlood.activeSelf);
		// The overlay flickers: off at 21.25 s and on again at 21.45 s.
		Host.Run(0.2f);
		Assert.False(Scenes.ScreenBlood.activeSelf);
		Host.Run(0.2f);
		Assert.True(Scenes.ScreenBlood.activeSelf);
		// At 26.45 s the blood and the fire are off, but the hero is still hidden.
		Host.Run(5f);
		Assert.False(Scenes.ScreenBlood.activeSelf);
		Assert.False(t.FireParticle.activeSelf);
		Assert.False(Scenes.Hero[0].activeSelf);
		// At 32.95 s the intro hands over: its camera and the brother are off, the hero and
		// controls are on, and the first hint and the end point are shown.
		Host.Run(6.5f);
		Assert.False(t.TCamera.activeSelf);
		Assert.False(brother.activeSelf);
		Assert.True(Scenes.Hero[0].activeSelf);
		Assert.True(Scenes.ControlsCanvas.activeSelf);
		Assert.True(Scenes.HintPanel.activeSelf);
		Assert.Equal("Follow Green Circle you can Drive any Car", Scenes.HintText.text);
		Assert.True(t.Endpoint.activeSelf);
	}

	// 20
	[Fact]
	public void EndPointShowsSuccessAndAClickLoadsTheNextLevel()
	{
		World.Level(3);
		GameObject end = In(3, "EndPoint");
		// The end point is switched on by hand, because the test requires it to act as soon as it
		// is active.
		end.SetActive(true);
		Put(Scenes.Hero[1], end.transform.position);
		// The success panel must appear after 0.4 s and by 0.55 s, not at the moment of entry.
		Host.Run(0.4f);
		Assert.False(Scenes.LevelSuccessPanel.activeSelf);
		Host.Run(0.15f);
		Assert.True(Scenes.LevelSuccessPanel.activeSelf);
		Assert.False(Scenes.ControlsCanvas.activeSelf);
		// Finishing level 3 stores 4 as the unlocked level.
		Assert.Equal(4, PlayerPrefs.GetInt("UnlockedLevel"));
		Assert.False(Scenes.PlayerController.CanControll);
		Assert.False(Scenes.PlayerCamera.CanControll);

		// A single mouse click is followed by two frames before the reads. Levels is 0-based, so
		// Levels[3] is level 4.
		Host.PressMouseButton(0);
		Host.Frame();
		Host.Frame();
		Assert.Equal(4, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.Equal(4, Scenes.GameManager.CurrentLevel);
		Assert.True(Scenes.Levels[3].activeSelf);
	}

	[Theory]
	[InlineData(3, true)]
	[InlineData(8, false)]
	public void VehicleAtEndPointIsStoppedExceptOnLevel8(int level, bool parked)
	{
		World.Level(level);
		GameObject end = In(level, "EndPoint");
		end.SetActive(true);
		GameObject car = Scenes.CityCars[1];
		// isKinematic is cleared first, so the assert shows whether the end point set it. On level
		// 8 the car keeps moving freely.
		car.GetComponent<Rigidbody>().isKinematic = false;
		Put(car, end.transform.position);
		Assert.Equal(parked, car.GetComponent<Rigidbody>().isKinematic);
		// On both rows the success panel follows within 0.6 s.
		Host.Run(0.6f);
		Assert.True(Scenes.LevelSuccessPanel.activeSelf);
	}

	[Fact]
	public void UiPausesResumesFailsAndUnlocksOnlyUpwardsToTen()
	{
		World.Level(10);
		UIManager ui = Scenes.UIManager;
		ui.PauseBtnPressed();
		Assert.True(ui.PauseFlag);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Scenes.PausePanel.activeSelf);
		Assert.False(Scenes.ControlsCanvas.activeSelf);
		ui.ResumeBtnPressed();
		Assert.False(ui.PauseFlag);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Scenes.PausePanel.activeSelf);
		Assert.True(Scenes.ControlsCanvas.activeSelf);

		// A failure shows its panel and hides the controls in the same call.
		ui.ShowLevelFail();
		Assert.True(Scenes.LevelFailPanel.activeSelf);
		Assert.False(Scenes.ControlsCanvas.activeSelf);

		// The unlock never goes down. With 6 stored, success on level 2 keeps 6, and success on
		// level 10 stores 10.
		World.Level(2);
		PlayerPrefs.SetInt("UnlockedLevel", 6);
		Scenes.UIManager.ShowLevelSuccess();
		Assert.Equal(6, PlayerPrefs.GetInt("UnlockedLevel"));
		World.Level(10);
		Scenes.UIManager.ShowLevelSuccess();
		Assert.Equal(10, PlayerPrefs.GetInt("UnlockedLevel"));
	}

	// 21
	[Fact]
	public void CarIsEnteredAndLeft()
	{
		World.Level(5);
		MyGameManager gm = Scenes.GameManager;
		GameObject car = Scenes.CityCars[0];
		// Activating the city cars places car 0 on the level's CarPoint.
		gm.ActivateCityCars(true);
		Assert.Equal(In(5, "CarPoint").transform.position, car.transform.position);
		// The police car and the weapon change are prepared first, so that entering the car shows
		// the police retargeting to it.
		gm.ActivatePoliceCar();
		gm.WeaponChange.SetActive(true);

		// ChangePC toggles. This first call enters the car, starts the fade, and performs the
		// switch once about two seconds have passed.
		gm.ChangePC();
		Assert.True(Scenes.FadeInImg.activeSelf);
		Host.Run(2.05f);
		Assert.True(gm.CarActivated);
		Assert.True(gm.MYCAR[0].activeSelf && gm.MYCAR[1].activeSelf);
		Assert.Equal(0, GameObject.Find("Vehicle Manager").GetComponent<BRIDAVEX.VehicleManager>().SelectedVehicle);
		Assert.Same(car, gm.MiniMap.GetComponent<bl_MiniMap>().m_Target);
		Assert.False(Scenes.Hero[2].activeSelf);
		Assert.False(Scenes.Hero[0].GetComponent<Camera>().enabled);
		Assert.False(Scenes.PlayerController.CanControll);
		Assert.False(car.GetComponent<Rigidbody>().isKinematic);
		Assert.True(car.GetComponent<BRIDAVEX.VehicleController>().enabled);
		Assert.True(car.GetComponent<BRIDAVEX.VehicleStandardInput>().enabled);
		Assert.True(car.GetComponent<BRIDAVEX.VehicleAudio>().enabled);
		Assert.Same(car, Scenes.PoliceVigo.GetComponent<NavAgentMove>().FollowObject);
		Assert.True(In(5, "EndPoint").activeSelf);
		GameObject headLight = car.transform.FindChild("HeadLight").gameObject;
		// The headlight comes on between 1.3 and 1.6 s after the switch.
		Host.Run(1.3f);
		Assert.False(headLight.activeSelf);
		Host.Run(0.3f);
		Assert.True(headLight.activeSelf);

		// The car is moved before leaving. This proves the hero is set down at the car's
		// StartPoint child, wherever the car now is.
		car.transform.position = new Vector3(30f, 0f, 40f);
		gm.ChangePC();
		// The second call makes the car's Rigidbody kinematic at once, before the fade ends.
		Assert.True(car.GetComponent<Rigidbody>().isKinematic);
		Host.Run(2.05f);
		Assert.False(gm.CarActivated);
		Assert.False(gm.MYCAR[1].activeSelf);
		Assert.Equal(car.transform.FindChild("StartPoint").position, Scenes.Hero[1].transform.position);
		Assert.True(Scenes.Hero[2].activeSelf);
		Assert.True(Scenes.PlayerController.CanControll);
		Assert.False(car.GetComponent<BRIDAVEX.VehicleController>().enabled);
		Assert.False(car.GetComponent<BRIDAVEX.VehicleStandardInput>().enabled);
		Assert.False(car.GetComponent<BRIDAVEX.VehicleAudio>().enabled);
		Assert.Same(gm.CamTarget, gm.MiniMap.GetComponent<bl_MiniMap>().m_Target);
		// 1.6 s after the exit, the headlight is off and the camera has control again.
		Host.Run(1.6f);
		Assert.False(headLight.activeSelf);
		Assert.True(Scenes.PlayerCamera.CanControll);
	}

	/// <summary>
	/// Only levels 5 and 7 are sampled. The marker is the car's "ChangeCar" child.
	/// </summary>
	[Theory]
	[InlineData(5, true)]
	[InlineData(7, false)]
	public void CityCarsHideTheEnterMarkerOnLevels7And9Up(int level, bool marker)
	{
		World.Level(level);
		Scenes.GameManager.ActivateCityCars(true);
		Assert.Equal(marker, Scenes.CityCars[0].transform.FindChild("ChangeCar").gameObject.activeSelf);
	}

	// 22
	[Fact]
	public void BikeSwapsBothWays()
	{
		World.Level(3);
		MyGameManager gm = Scenes.GameManager;
		GameObject bike = Scenes.Bike;
		Assert.Equal(In(3, "BikePosition").transform.position, bike.transform.position);
		Assert.False(gm.ChangeMSKBtn.activeSelf);
		// Standing on MSKPlayerPos is what shows the bike button.
		Put(Scenes.Hero[1], gm.MSKPlayerPos.transform.position);
		Assert.True(gm.ChangeMSKBtn.activeSelf);

		gm.ChangePlayerMSK();
		Host.Run(2.05f);
		Assert.True(gm.MSKActivated);
		Assert.True(gm.MSKBike[0].activeSelf && gm.MSKBike[1].activeSelf);
		Assert.Same(gm.MSKBike[1], gm.MiniMap.GetComponent<bl_MiniMap>().m_Target);
		Assert.True(bike.GetComponent<BikeControl>().enabled);
		Assert.False(Scenes.Hero[2].activeSelf);

		// Unlike the car, leaving the bike returns the hero to MSKPlayerPos, not to a point near
		// the moved bike.
		bike.transform.position = new Vector3(30f, 0f, 40f);
		Host.Frame();
		gm.ChangePlayerMSK();
		Host.Run(2.05f);
		Assert.False(gm.MSKActivated);
		Assert.False(gm.MSKBike[0].activeSelf);
		Assert.False(bike.GetComponent<BikeControl>().enabled);
		Assert.True(Scenes.Hero[2].activeSelf);
		Assert.Equal(gm.MSKPlayerPos.transform.position, Scenes.Hero[1].transform.position);
		Assert.Same(gm.CamTarget, gm.MiniMap.GetComponent<bl_MiniMap>().m_Target);
	}

	[Fact]
	public void BikeButtonOnlyForASlowBikeWhileNear()
	{
		World.Level(3);
		MyGameManager gm = Scenes.GameManager;
		Rigidbody body = Scenes.Bike.GetComponent<Rigidbody>();
		Put(Scenes.Hero[1], gm.MSKPlayerPos.transform.position);
		// The bike stays in place while a speed of 6 is set, so only the speed differs between the
		// two button checks.
		body.isKinematic = true;
		body.velocity = new Vector3(6f, 0f, 0f);
		// At speed 6 the button stays hidden for over a second. Once stopped, it shows within a
		// second.
		Host.Run(1.1f);
		Assert.False(gm.ChangeMSKBtn.activeSelf);
		body.velocity = Vector3.zero;
		Host.Run(1f);
		Assert.True(gm.ChangeMSKBtn.activeSelf);
		// Stepping away hides the button at once, and it stays hidden a second later.
		Put(Scenes.Hero[1], Vector3.zero);
		Assert.False(gm.ChangeMSKBtn.activeSelf);
		Host.Run(1.1f);
		Assert.False(gm.ChangeMSKBtn.activeSelf);
	}

	// 23
	[Fact]
	public void PoliceChaseWhatHitThemAndBustIt()
	{
		World.Level(8);
		MyGameManager gm = Scenes.GameManager;
		gm.ActivatePoliceCar();
		GameObject police = Scenes.PoliceVigo;
		// Activating the police car places it on the level's PolicePos.
		Assert.Equal(In(8, "PolicePos").transform.position, police.transform.position);
		NavAgentMove move = police.GetComponent<NavAgentMove>();
		// Movement is turned off first, so that StartHit visibly turning it on can be observed.
		move.enabled = false;
		PolicePrefatHit hit = police.GetComponent<PolicePrefatHit>();
		// A hit from the hero does not start a chase. A hit from a car does, and makes that car
		// the follow target.
		hit.StartHit(Scenes.Hero[1]);
		Assert.False(move.enabled);
		GameObject car = Scenes.CityCars[1];
		car.transform.position = new Vector3(0f, 0f, -30f);
		hit.StartHit(car);
		Assert.True(move.enabled);
		Assert.Same(car, move.FollowObject);
		// The police car is made non-kinematic so it can physically reach the car. The loop gives
		// it at most 300 frames of 0.05 s (15 s) to make the bust.
		police.GetComponent<Rigidbody>().isKinematic = false;

		for (int i = 0; i < 300 && !Scenes.LevelFailPanel.activeSelf; i++)
			Host.Frame(0.05f);
		Assert.True(Scenes.LevelFailPanel.activeSelf);
		Assert.False(move.enabled);
		// After the bust the police car is stopped, kinematic, and does not move over the next
		// second.
		Assert.True(police.GetComponent<NavMeshAgent>().isStopped);
		Assert.True(police.GetComponent<Rigidbody>().isKinematic);
		Vector3 at = police.transform.position;
		Host.Run(1f);
		Assert.Equal(at, police.transform.position);
	}

	[Fact]
	public void PcodeAndCiviliansFailOnlyAsTheirNameSays()
	{
		World.Level(3);
		GameObject pcode = null, walker = null, grabbed = null, destination = null;
		Host.Build(() =>
		{
			// This PCODE box fails the level on entry. The destination carries the
			// EnemyDestination tag that the civilians' last point uses.
			pcode = Box("PCODE", new Vector3(40f, 0f, 0f), null);
			pcode.AddComponent<EnterFail>();
			destination = Box("Destination", new Vector3(-40f, 0f, 30f), "EnemyDestination");
			walker = Civilian(new Vector3(-40f, 0f, 0f), destination);
			grabbed = Civilian(new Vector3(40f, 0f, 40f), destination);
		});
		Host.Frame();
		// Touching the grabbed civilian switches off its agent, AI and animator.
		Put(Scenes.Hero[1], grabbed.transform.position);
		Assert.False(grabbed.GetComponent<NavMeshAgent>().enabled);
		Assert.False(grabbed.GetComponent<BroAi>().enabled);
		Assert.False(grabbed.GetComponent<Animator>().enabled);
		// A grabbed civilian placed on the destination does not fail the level. Only the walker,
		// still walking, does.
		grabbed.transform.position = destination.transform.position;
		Host.Frame(0.05f);
		Assert.False(Scenes.LevelFailPanel.activeSelf);

		// The walker gets at most 400 frames of 0.05 s (20 s) to reach the destination and fail
		// the level. Within 2 s of that, its PCODE child is hidden.
		for (int i = 0; i < 400 && !Scenes.LevelFailPanel.activeSelf; i++)
			Host.Frame(0.05f);
		Assert.True(Scenes.LevelFailPanel.activeSelf);
		Host.Run(2f);
		Assert.False(walker.transform.FindChild("PCODE").gameObject.activeSelf);

		// The panel is reset so the PCODE box's own failure can be seen.
		Scenes.LevelFailPanel.SetActive(false);
		Put(Scenes.Hero[1], pcode.transform.position);
		Assert.True(Scenes.LevelFailPanel.activeSelf);
	}

	static GameObject Box(string name, Vector3 at, string tag)
	{
		var go = new GameObject(name);
		// A null tag leaves the default tag. The trigger is 2 × 4 × 2 units.
		if (tag != null)
			go.tag = tag;
		go.transform.position = at;
		var box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(2f, 4f, 2f);
		return go;
	}

	// A civilian walking its kill positions, the third on the enemies' destination; PCODE rides along until then.
	static GameObject Civilian(Vector3 at, GameObject destination)
	{
		GameObject c = Box("Civilian", at, null);
		// The kinematic Rigidbody lets the civilian's trigger take part in trigger events without
		// being pushed by physics.
		c.AddComponent<Rigidbody>().isKinematic = true;
		c.AddComponent<Animator>();
		c.AddComponent<NavMeshAgent>().stoppingDistance = 0.5f;
		c.AddComponent<EnterFail>();
		var pcode = new GameObject("PCODE");
		// Passing false keeps a zero local position, so PCODE sits at the civilian's origin.
		pcode.transform.SetParent(c.transform, false);
		var points = new GameObject[3];
		// The first two points lie 10 and 20 units further along z. For example, the walker at
		// (-40, 0, 0) gets (-40, 0, 10) and (-40, 0, 20), then the destination at (-40, 0, 30).
		for (int i = 0; i < 2; i++)
		{
			points[i] = new GameObject("CivilianPos" + i);
			points[i].transform.position = at + new Vector3(0f, 0f, 10f * (i + 1));
		}
		points[2] = destination;
		c.AddComponent<BroAi>().KillPosition = points;
		return c;
	}

	// 24: ScriptManager's mission scene, wired as its scene would be (nine level roots and spawn points, the car, ship and UI).
	static ScriptManager Mission(int savedLevel, int unlocked = 1)
	{
		// The saved and unlocked levels are written before the scene is built.
		World.Fresh();
		PlayerPrefs.SetInt("CurrentLevel", savedLevel);
		PlayerPrefs.SetInt("UnlockedLevel", unlocked);
		ScriptManager sm = null;
		Host.Build(() =>
		{
			GameObject Go(string name, GameObject parent = null, bool active = true)
			{
				var go = new GameObject(name);
				if (parent != null)
					go.transform.SetParent(parent.transform, false);
				go.SetActive(active);
				return go;
			}
			Text Label(string name, GameObject parent) { return Go(name, parent).AddComponent<Text>(); }
			// The ads component is present so the test can count VideosAsked.
			new GameObject("UnityAds").AddComponent<UnityEngine.Advertisements.UnityAdsVideo>();
			GameObject ui = Go("GamePlayUI");
			GameObject manager = Go("GameManager");
			manager.AddComponent<AudioSource>();
			sm = manager.AddComponent<ScriptManager>();
			// Nine inactive level roots are created, with spawn i at (10i, 0, 5).
			sm.levels = new GameObject[9];
			sm.spawnPoints = new GameObject[9];
			for (int i = 0; i < 9; i++)
			{
				sm.levels[i] = Go("Level" + (i + 1), null, false);
				sm.spawnPoints[i] = Go("Spawn" + (i + 1));
				sm.spawnPoints[i].transform.position = new Vector3(10f * i, 0f, 5f);
			}
			sm.GamePlayUI = ui;
			sm.player = Go("Player");
			// The player holds an inactive "Arrow" child, and the car an "Audio" child that the
			// fail check looks for.
			Go("Arrow", sm.player, false);
			sm.mainCam = Go("MainCamera");
			sm.mainCam.AddComponent<Camera>();
			sm.mainCam.AddComponent<AudioListener>();
			sm.Car = Go("Car");
			Go("Audio", sm.Car);
			sm.Ship = Go("Ship", null, false);
			Go("Boat", sm.Ship);
			sm.ShipUI = Go("ShipUI", ui, false);
			sm.CarUI = Go("CarUI", ui, false);
			sm.gameUIContainer = Go("GameUI", ui, false);
			sm.levelFailedContainer = Go("LevelFailed", null, false);
			sm.levelCompleteContainer = Go("LevelComplete", null, false);
			sm.description = Go("Description", ui, false);
			Label("DescriptionText", sm.description);
			sm.timeText = Label("TimeText", ui);
			sm.objectiveText = Label("ObjectiveText", ui);
			sm.killStreakText = Label("KillStreakText", Go("KillStreak", ui));
			sm.OtherWaterGameObject = Go("OtherWater");
			sm.levelResultSound = new AudioClip { name = "LevelResult" };
		});
		return sm;
	}

	[Fact]
	public void MissionCountsDownAndFailsAtZero()
	{
		// Saved level 3 opens levels[2] in the car, with the car on that level's spawn point.
		ScriptManager sm = Mission(3);
		Assert.True(sm.levels[2].activeSelf);
		Assert.Equal("Drive car to the enemy area and kill all the enemies", sm.objectiveText.text);
		Assert.False(sm.player.activeSelf);
		Assert.True(sm.CarUI.activeSelf);
		Assert.Equal(sm.spawnPoints[2].transform.position, sm.Car.transform.position);
		// Failure comes between 89.8 s and 90.2 s, which matches a count from 90 s. At 1.5 s, 88.5
		// s remain, shown as "1 : 28".
		Host.Run(1.5f, 0.1f);
		Assert.Equal("1 : 28", sm.timeText.text);
		Host.Run(88.3f, 0.1f);
		Assert.False(sm.levelfailed);
		Host.Run(0.4f, 0.1f);
		Assert.True(sm.levelfailed);
		// The failure mutes the camera's listener and the car's audio at once.
		Assert.False(sm.mainCam.GetComponent<AudioListener>().enabled);
		Assert.False(sm.Car.transform.FindChild("Audio").gameObject.activeSelf);
		// The fail panel appears between 3.9 and 4.1 s after failing. It freezes time and plays
		// the result sound.
		Host.Run(3.9f, 0.1f);
		Assert.False(sm.levelFailedContainer.activeSelf);
		Host.Run(0.2f, 0.1f);
		Assert.True(sm.levelFailedContainer.activeSelf);
		Assert.False(sm.GamePlayUI.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(sm.GetComponent<AudioSource>().isPlaying);
		// Exactly one video is requested, and no second request comes in the next 5 s.
		Assert.Equal(1, GameObject.Find("UnityAds").GetComponent<UnityEngine.Advertisements.UnityAdsVideo>().VideosAsked);
		Host.Run(5f, 0.1f);
		Assert.Equal(1, GameObject.Find("UnityAds").GetComponent<UnityEngine.Advertisements.UnityAdsVideo>().VideosAsked);
	}

	/// <summary>
	/// In the first row, saved 6 opens level 5 and raises the unlock to 7. In the second, saved 4
	/// opens level 4 and keeps 6. In the third, saved 10 opens level 9 and keeps 10. The complete
	/// panel shows within 3.1 s.
	/// </summary>
	[Theory]
	[InlineData(6, 6, 5, 7)]
	[InlineData(4, 6, 4, 6)]
	[InlineData(10, 10, 9, 10)]
	public void MissionLevelShiftAndCompleteUnlock(int saved, int unlocked, int level, int unlockedAfter)
	{
		ScriptManager sm = Mission(saved, unlocked);
		Assert.Equal(level, sm.level);
		Assert.True(sm.levels[level - 1].activeSelf);
		sm.LevelComplete();
		Assert.Equal(unlockedAfter, PlayerPrefs.GetInt("UnlockedLevel"));
		Host.Run(3.1f, 0.1f);
		Assert.True(sm.levelCompleteContainer.activeSelf);
		Assert.False(sm.levelfailed);
	}

	// 25
	const string Served = "com.served.game", Bundled = "com.bundled.game";
	static string AdsXml(string id) { return "<ads><ad><crosspromoId>" + id + "</crosspromoId></ad><ad><crosspromoId>com.other</crosspromoId></ad></ads>"; }

	// The ads server as its scene holds it, run until its list is loaded (bounded in real time).
	static string AdsIcon(string serverUrl, bool online, string resources)
	{
		World.Fresh();
		// Reachability and the Resources path are set before the server is built.
		Host.InternetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		Host.ResourcesPath = resources;
		PELDERIXAdsServer ads = null;
		Host.Build(() =>
		{
			ads = new GameObject("PELDERIXAdsServer").AddComponent<PELDERIXAdsServer>();
			ads.BundleName = "ads";
			ads.Server_URL = serverUrl;
		});
		// The wait is bounded at 20 s of real time. GetIconPackage throws NullReferenceException
		// until the list is loaded, so the loop polls it. A null return on timeout fails the
		// caller's Equal.
		DateTime until = DateTime.UtcNow.AddSeconds(20);
		while (DateTime.UtcNow < until)
		{
			Host.Frame(0.1f);
			try { return ads.GetIconPackage(); }
			catch (NullReferenceException) { Thread.Sleep(5); }
		}
		return null;
	}

	[Theory]
	[InlineData("good/", true, Served)]
	[InlineData("info/", true, Bundled)]
	[InlineData("missing/", true, Bundled)]
	[InlineData("good/", false, Bundled)]
	[InlineData("file", true, Served)]
	public void AdsListComesFromTheServerOrTheBundledCopy(string where, bool online, string icon)
	{
		// A unique temp directory keeps parallel runs from sharing files.
		string dir = Path.Combine(Path.GetTempPath(), "flowjobs-ads-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "Resources"));
		// Resources/ads.txt holds the bundled copy. ads.xml beside it is the copy served to the
		// "file" row.
		File.WriteAllText(Path.Combine(dir, "Resources", "ads.txt"), AdsXml(Bundled));
		File.WriteAllText(Path.Combine(dir, "ads.xml"), AdsXml(Served));
		var listener = new HttpListener();
		var asked = new System.Collections.Concurrent.ConcurrentQueue<string>();
		string resources = Host.ResourcesPath;
		try
		{
			// Listening on port 0 picks a free loopback port. The probe is stopped so HttpListener
			// can bind that port.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			string root = "http://127.0.0.1:" + port + "/";
			listener.Prefixes.Add(root);
			listener.Start();
			// The background loop answers "/good/ads.xml" with the served list, "/info/ads.xml"
			// with an HTML page, and any other path with 404.
			System.Threading.Tasks.Task.Run(() =>
			{
				while (listener.IsListening)
				{
					HttpListenerContext ctx;
					// GetContext throws once the listener is closed, and returning then ends the
					// loop.
					try { ctx = listener.GetContext(); } catch (Exception) { return; }
					string path = ctx.Request.Url.AbsolutePath;
					asked.Enqueue(path);
					string body = path == "/good/ads.xml" ? AdsXml(Served) : path == "/info/ads.xml" ? "<html><div class=\"site-info\">parked</div></html>" : "not found";
					ctx.Response.StatusCode = body == "not found" ? 404 : 200;
					byte[] bytes = Encoding.UTF8.GetBytes(body);
					ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
					ctx.Response.Close();
				}
			});

			// The trailing separator lets the server append "ads.xml" to the directory path.
			string url = where == "file" ? dir + Path.DirectorySeparatorChar : root + where;
			Assert.Equal(icon, AdsIcon(url, online, Path.Combine(dir, "Resources")));
			// Any online HTTP row must have requested its ads.xml. Offline, no request may reach
			// the server.
			if (online && where != "file")
				Assert.Contains("/" + where + "ads.xml", asked);
			if (!online)
				Assert.Empty(asked);
		}
		finally
		{
			// The finally block always stops the listener, restores the Host settings and removes
			// the temp files.
			listener.Close();
			Host.ResourcesPath = resources;
			Host.InternetReachability = NetworkReachability.NotReachable;
			Directory.Delete(dir, true);
		}
	}

	// 26
	[Fact]
	public void PainFadesFromTheColourAlphaAndGoes()
	{
		World.Fresh();
		GameObject pain = null;
		Host.Build(() => pain = new GameObject("PainFade"));
		PainFade fade = pain.AddComponent<PainFade>();
		fade.painFadeObj = pain;
		var texture = new Texture2D(1, 1);
		var red = new Color(1f, 0f, 0f, 0.8f);
		// The fade starts from the colour's alpha of 0.8 over 2 s. A linear fade gives 0.8 × (1 −
		// 0.5 / 2) = 0.6 at 0.5 s, inside the checked range.
		fade.FadeIn(red, texture, 2f);
		GUITexture overlay = pain.GetComponent<GUITexture>();
		Assert.Same(texture, overlay.texture);
		Assert.Equal(red, texture.GetPixel(0, 0));
		Assert.Equal(14, pain.layer);
		Host.Run(0.5f, 0.05f);
		Assert.InRange(overlay.color.a, 0.55f, 0.65f);
		// At 1.9 s the alpha is near zero but the object still exists. By 2.1 s it is destroyed.
		Host.Run(1.4f, 0.05f);
		Assert.InRange(overlay.color.a, 0f, 0.05f);
		Assert.True(pain != null);
		Host.Run(0.2f, 0.05f);
		Assert.True(pain == null);
	}

	// 27
	[Fact]
	public void SmallPiecesDoWhatTheirCodeSays()
	{
		World.Level(3);
		GameObject check = null, weapons = null, ears = null, rock = null;
		HealthManager health = null;
		Host.Build(() =>
		{
			check = new GameObject("Wall");
			check.transform.position = new Vector3(60f, 0f, 0f);
			// The wall's collider is not a trigger. The rock has a gravity-free Rigidbody, so
			// placing it on the wall gives a collision.
			check.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
			check.AddComponent<TriggerEnterCheck>();
			rock = new GameObject("Rock");
			rock.transform.position = new Vector3(60f, 0f, 10f);
			rock.AddComponent<BoxCollider>();
			rock.AddComponent<Rigidbody>().useGravity = false;
			weapons = Box("WeaponsBox", new Vector3(-60f, 0f, 0f), null);
			weapons.AddComponent<ActivateWeapons>();
			ears = Box("Ears", new Vector3(0f, 0f, -40f), null);
			ears.AddComponent<TPSA_AI_Ears>();
			health = new GameObject("Armed").AddComponent<HealthManager>();
			health.health = 120;
		});
		Host.Frame();
		// After one frame, maxHealth takes the starting health of 120.
		Assert.Equal(120, health.maxHealth);

		// World.Log captures the log written while the rock is placed, and the rock's name must be
		// in it.
		string log = World.Log(() => Put(rock, check.transform.position));
		Assert.Contains("Rock", log);

		Put(Scenes.Hero[1], weapons.transform.position);
		// Entering the weapons box disables its collider.
		Assert.False(weapons.GetComponent<BoxCollider>().enabled);

		TPSA_AI_Ears hearing = ears.GetComponent<TPSA_AI_Ears>();
		Put(Scenes.Hero[1], ears.transform.position);
		Assert.True(hearing.HearSteps);
		Assert.Same(Scenes.Hero[1].transform, hearing.SoundSource);
		Assert.Equal(ears.transform.position, hearing.SoundSourcePosition);
		// Leaving clears HearSteps but keeps the last heard position.
		Put(Scenes.Hero[1], Vector3.zero);
		Assert.False(hearing.HearSteps);
		Assert.Equal(ears.transform.position, hearing.SoundSourcePosition);

		// ToString joins the placement's three parts with " : ".
		Assert.Equal("RewardedVideo : Coins : 50", new SupersonicPlacement("RewardedVideo", "Coins", 50).ToString());
		// Finding a ProjectileBase on an object that received only RaycastBullet shows the bullet
		// is a ProjectileBase.
		Assert.NotNull(new GameObject("Bullet").AddComponent<Player.RaycastBullet>().GetComponent<ProjectileBase>());
	}
}
