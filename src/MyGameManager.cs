/*
 * Sets up the level chosen in PlayerPrefs and switches the player between the on-foot hero, a
 * drivable car and a bike. Awake reads CurrentLevel and activates Levels[CurrentLevel - 1]; Start
 * then applies quality, money and sound settings, reads the level's spawn children through
 * GetStartPoints and activates the hero. ChangePC and ChangePlayerMSK show a fade image and start
 * coroutines that wait two seconds before toggling, choosing the direction from whether MYCAR[1]
 * or HERO[2] is active at that moment. Every level lookup indexes Levels by CurrentLevel - 1, so
 * levels are counted from one, and the minimap target follows whichever body the player controls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MyGameManager : MonoBehaviour {
	public GameObject HeroBomb;
	public GameObject BombPlantBtn;
	public GameObject MainBomb;
	public GameObject BlastParticles;
	public GameObject Helicopter;
	public GameObject HintPanel;
	public GameObject DiLight;
	public GameObject MiniMapCanvas;
	public bool StoryDone;
	/// <summary>
	/// Static, so one value is shared by every instance; Start loads it from the TotalMoney
	/// PlayerPrefs key and shows it with a dollar sign.
	/// </summary>
	public static int TotalMoney;
	public GameObject PoliceVigo;

	/// <summary>
	/// Found by name in Start and stays null when no object called Vehicle Manager exists;
	/// ActivateCar uses it when switching into a car.
	/// </summary>
	private BRIDAVEX.VehicleManager VM;

	public UIManager UIM;
	/// <summary>
	/// In this class index 0 carries the Camera and TPSA_PlayerCamera, index 1 is moved, animated
	/// and given weapons, and index 2 is toggled together with HeroRender in SetHero.
	/// </summary>
	public GameObject[] HERO;  //1 is playerPosition 2 is the render
	public GameObject[] MYCAR;
	public GameObject[] CityCars;
	public GameObject[] MSKBike;

	public int CurrentLevel;
	/// <summary>
	/// Used both as the vehicle passed to VM.SelectVehicle and as the CityCars entry the minimap
	/// follows, so the two are indexed in step.
	/// </summary>
	public int CarNum;

	private Transform StartPoint;
	private Transform CarPoint;
	private Transform BikePoint;
	public GameObject[] Levels;
	public Text RewardedVideoText;

	public int collectedMoney;
	public int totalMoney;
	public int killCount;
	public Animator anim;

	public GameObject MiniMap;
	public GameObject EnemyGenerator;
	public GameObject CurrentCar;
	public GameObject FadeInImg;
	public GameObject HeroRender;
	public GameObject CamTarget;
	public GameObject HeliPlayerCube;
	public AudioSource CarStart;
  public GameObject Aim;
  public GameObject Fire;
  public GameObject WeaponChange;
  public GameObject PickUp;
  public GameObject TPSCam;
	public GameObject ChangeMSKBtn;
	public GameObject MSKPlayerPos;
  public Text DollarText;
  public Text HintText;
	public bool MSKActivated;
	/// <summary>
	/// Set by SetChanging and read by ActivateHero, which skips snapping the hero to StartPoint
	/// while this is true.
	/// </summary>
	public bool CarActivated;

  public void CollectMoney()
  {
	  // Reloads the saved total rather than adding to it, so the text shows whatever was last
	  // stored under TotalMoney, and unlike Start it writes no dollar sign.
	  collectedMoney = PlayerPrefs.GetInt ("TotalMoney");
	 DollarText.text = string.Empty + collectedMoney;
     }

  public void ActivateMSKBike(bool isActive)
  {
    // Shows or hides every bike object together; the minimap then follows MSKBike[1], so the array
    // needs at least two entries.
    for (int i = 0; i < MSKBike.Length; i++)
    {
      MSKBike[i].SetActive(isActive);
    }
    if (isActive) {
      MiniMap.GetComponent<bl_MiniMap>().m_Target = MSKBike[1];
    }

  }

  public void ActivateHero(bool isActive)
  {
    // The loop starts at 1, so HERO[0], the camera object, is not switched on or off here.
    for (int i = 1; i < HERO.Length; i++)
    {
      HERO[i].SetActive(isActive);
    }

	  // Snaps the hero to the level StartPoint only when no car is driven. StartPoint must
	  // already be set by GetStartPoints, which is why Start calls it first.
	  if (isActive && !CarActivated) 
	  {  // when car is not active
		  HERO [1].transform.position = StartPoint.transform.position;
		  HERO [1].transform.rotation = StartPoint.transform.rotation;

	  }
    if (isActive) {
      MiniMap.GetComponent<bl_MiniMap>().m_Target = CamTarget;
    }

	  // Only the disable case touches the camera script; turning the hero on leaves the enabled
	  // state of TPSA_PlayerCamera unchanged.
	  if (!isActive) {
		 TPSCam.GetComponent<TPSA_PlayerCamera>().enabled = isActive;
	  }

  }

/// <summary>
/// Enables the police vehicle and, if the current level has a PolicePos child, moves it there;
/// otherwise it stays where it already was.
/// </summary>
public void ActivatePoliceCar() {
	PoliceVigo.SetActive (true);
	if (Levels [CurrentLevel - 1].transform.FindChild ("PolicePos")) {
		PoliceVigo.transform.position = Levels [CurrentLevel - 1].transform.FindChild ("PolicePos").transform.position;
		PoliceVigo.transform.rotation = Levels [CurrentLevel - 1].transform.FindChild ("PolicePos").transform.rotation;
	}
}

  public void ActivateCityCars(bool isActive)
  {
    for (int i = 0; i < CityCars.Length; i++)
    {
      CityCars[i].SetActive(isActive);
    }
    print("All the Cars are now: " + isActive);
    // Only CityCars[0] is moved to the level's CarPoint; the other city cars keep their scene
    // positions.
    if (Levels[CurrentLevel - 1].transform.FindChild("CarPoint"))
    {
      CityCars[0].transform.position = Levels[CurrentLevel - 1].transform.FindChild("CarPoint").transform.position;
      CityCars[0].transform.rotation = Levels[CurrentLevel - 1].transform.FindChild("CarPoint").transform.rotation;
      // Level 7 and levels 9 upward hide the first car's ChangeCar marker, so for example level 8
      // keeps it and level 10 hides it.
      if (CurrentLevel > 8 || CurrentLevel == 7)
      {
		  
	      CityCars[0].transform.FindChild("ChangeCar").gameObject.SetActive(false);
	      print("Close Car Change Player");
      }
    }
  }

	public void ActivateCar(bool isActive) {
		for (int i = 0; i < MYCAR.Length; i++) {
			MYCAR [i].SetActive (isActive);
		}

	    if (isActive && CurrentCar.gameObject != null) {

			// When turning the car on, the vehicle manager selects CarNum and the minimap switches
			// to the matching city car.
			VM.SelectVehicle (CarNum); // CarNum is current Car number
		   MiniMap.GetComponent<bl_MiniMap>().m_Target = CityCars[CarNum];
		}
	
	}

  /// <summary>
  /// Each child is optional: without StartPoint the field keeps its earlier value (null on the
  /// first call), and a BikePosition moves the whole bike hierarchy, the root of MSKPlayerPos, to
  /// that spot.
  /// </summary>
  void GetStartPoints()
  {
    if (Levels[CurrentLevel - 1].transform.FindChild("StartPoint"))
    {
      StartPoint = Levels[CurrentLevel - 1].transform.FindChild("StartPoint");

    }

    if (Levels[CurrentLevel - 1].transform.FindChild("BikePosition"))
    {
      BikePoint = Levels[CurrentLevel - 1].transform.FindChild("BikePosition");
      MSKPlayerPos.transform.root.gameObject.transform.position = BikePoint.position;
      MSKPlayerPos.transform.root.gameObject.transform.rotation = BikePoint.rotation;

    }




  }

  public void DestroyBanner()
  {
    print("Banner Destroyed!");
    ConsoliAds.Instance.HideBanner();
  }

  IEnumerator setWeapon(int w)
  {
    // Waits two seconds before selecting weapon w on the hero.
    yield return new WaitForSeconds(2.0f);
    HERO[1].GetComponent<TPSA_WeaponController>().SelectWeaponByIndex(w);
  }

	void Start()
    {
		// Set the level completed or not for level one we dont have completed any thing 
		StoryDone = true;
		// StoryDone starts true and is cleared only when the level contains an SPoint child.
		if (Levels [CurrentLevel - 1].transform.FindChild ("SPoint")) {
			StoryDone = false;
		}

		// Quality 1 gives soft shadows and 0 turns them off; any other value leaves the light's
		// shadow setting as it is in the scene.
		if(PlayerPrefs.GetInt("Quality")==1){

		DiLight.GetComponent<Light>().shadows = LightShadows.Soft;
		}

		if (PlayerPrefs.GetInt("Quality")==0) {

			DiLight.GetComponent<Light>().shadows = LightShadows.None;
		}
		TotalMoney = PlayerPrefs.GetInt("TotalMoney");
		DollarText.text ="$"+ TotalMoney;
	 
	  // get the vehicle manager script 
	  if (GameObject.Find("Vehicle Manager")) {
		  VM = GameObject.Find ("Vehicle Manager").GetComponent<BRIDAVEX.VehicleManager> ();
	  }

		// Sound defaults to 1 when the key was never saved, so music counts as on for a new
		// player.
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			print ("Music is ON!");
			if (GameObject.Find ("SoundBG")) {
				GameObject.Find ("SoundBG").GetComponent<AudioSource>().volume =0.3f;  // decrease the backrgound volume when music is ON
			}
		}
	    // Destroy the banner after 5 seconds when the Level is started
	    Invoke("DestroyBanner", 5.0f);
    // Every level from 1 to 10 calls GetStartPoints before ActivateHero; levels 2 to 10 also
    // select weapon index 1, and levels 1, 2 and 6 hide the bike marker's renderer and collider. A
    // level outside 1 to 10 gets none of this set-up.
    if (CurrentLevel == 1)
    {
      
      GetStartPoints();
      ActivateHero(true);
		  MSKPlayerPos.GetComponent<Renderer> ().enabled = false;
		  MSKPlayerPos.GetComponent<SphereCollider> ().enabled = false;
    }

    if (CurrentLevel == 2)
    {
      GetStartPoints();
      ActivateHero(true);
      HERO[1].GetComponent<TPSA_WeaponController>().SelectWeaponByIndex(1);

		  MSKPlayerPos.GetComponent<Renderer> ().enabled = false;
		  MSKPlayerPos.GetComponent<SphereCollider> ().enabled = false;
    }

    if (CurrentLevel == 3)
    {
      GetStartPoints();
      HERO[1].GetComponent<TPSA_WeaponController>().SelectWeaponByIndex(1);
      ActivateHero(true);
    }

    if (CurrentLevel == 4)
    {
      GetStartPoints();
      ActivateHero(true);

      HERO[1].GetComponent<TPSA_WeaponController>().SelectWeaponByIndex(1);

    }

    if (CurrentLevel == 5)
    {
      HERO[1].GetComponent<TPSA_WeaponController>().SelectWeaponByIndex(1);
      GetStartPoints();
      ActivateHero(true);
    }

    if (CurrentLevel == 6)
    {
      HERO[1].GetComponent<TPSA_WeaponController>().SelectWeaponByIndex(1);
      GetStartPoints();
      ActivateHero(true);

		  MSKPlayerPos.GetComponent<Renderer> ().enabled = false;
		  MSKPlayerPos.GetComponent<SphereCollider> ().enabled = false;
    }

    if (CurrentLevel == 7)
    {
      HERO[1].GetComponent<TPSA_WeaponController>().SelectWeaponByIndex(1);
      GetStartPoints();
      ActivateHero(true);
    }

    if (CurrentLevel == 8)
    {
      HERO[1].GetComponent<TPSA_WeaponController>().SelectWeaponByIndex(1);
      GetStartPoints();
      ActivateHero(true);
    }
    if (CurrentLevel == 9)
    {
      GetStartPoints();
      ActivateHero(true);
      HERO[1].GetComponent<TPSA_WeaponController>().SelectWeaponByIndex(1);
    }

    if (CurrentLevel == 10)
    {
      GetStartPoints();
      ActivateHero(true);
      HERO[1].GetComponent<TPSA_WeaponController>().SelectWeaponByIndex(1);
    }

  }
	
  void Awake()
  {
    // Runs before Start, so the level object is active by the time Start searches it for children;
    // CurrentLevel must lie between 1 and Levels.Length for this index.
    anim = HERO[1].GetComponent<Animator>();
    CurrentLevel = PlayerPrefs.GetInt("CurrentLevel");
    Levels[CurrentLevel - 1].SetActive(true);
	print("This is Current Level Number" +CurrentLevel);
  }

	/// <summary>
	/// Hiding takes effect at once, camera control included, while showing waits half a second
	/// before giving camera control back.
	/// </summary>
	IEnumerator SetHero(bool active){
		HeroRender.SetActive (active);
	HERO[2].SetActive(active);
		HERO[0].GetComponent<Camera>().enabled = active;
		if (!active) {
			HERO[0].GetComponent<TPSA_PlayerCamera> ().CanControll = active;
		} else {
			yield return new WaitForSeconds (0.5f);
			HERO[0].GetComponent<TPSA_PlayerCamera> ().CanControll = active;
		}
		yield break;
	}


	/// <summary>
	/// Called after switching into a car or onto the bike: for levels 3, 5, 7, 8 and 9 it enables
	/// the prisoner generator if it is still off, then hides the level's hints.
	/// </summary>
	void SetMethodsWithLevels() {
		if (StoryDone && CurrentLevel == 0) {
			Levels [CurrentLevel - 1].transform.FindChild ("EndPoint").gameObject.SetActive (true);
		}
        if (CurrentLevel == 3 || CurrentLevel == 5 || CurrentLevel == 7 || CurrentLevel == 8 || CurrentLevel ==9)
        {
            if (!EnemyGenerator.GetComponent<Generate_Prisoner>().enabled)
            {
                EnemyGenerator.GetComponent<Generate_Prisoner>().enabled = true;
            }

        }
	
		DestroyHint ();
		}


	/// <summary>
	/// Deactivates the level's Hints child and, if that has its own child also named Hints with a
	/// bl_MiniMapItem, asks the item to remove itself from the minimap.
	/// </summary>
	public void DestroyHint(){
		if (Levels [CurrentLevel - 1].transform.FindChild ("Hints")) {
			Levels [CurrentLevel - 1].transform.FindChild ("Hints").gameObject.SetActive (false);
			if (Levels [CurrentLevel - 1].transform.FindChild ("Hints").gameObject.transform.FindChild ("Hints") && Levels [CurrentLevel - 1].transform.FindChild ("Hints").gameObject.transform.FindChild ("Hints").gameObject.GetComponent<bl_MiniMapItem> ()) {
				Levels [CurrentLevel - 1].transform.FindChild ("Hints").gameObject.transform.FindChild ("Hints").gameObject.GetComponent<bl_MiniMapItem> ().DestroyItem (true);
				print ("Destroyed minimap item civillian");
			}
		}
	}
    /// <summary>
    /// After the wait the direction depends on HERO[2]: if it is active the hero is on foot, so the
    /// bike is switched on and the hero hidden; otherwise the bike is switched off and the hero
    /// reappears at MSKPlayerPos, which moves with the bike.
    /// </summary>
    IEnumerator SetMskPlayer()
    {
        yield return new WaitForSeconds(2.0f);
        if (HERO[2].activeInHierarchy)
        {
            ActivateMSKBike(true);
			MSKActivated = true;
			MSKPlayerPos.GetComponent<MeshRenderer> ().enabled = false;
            StartCoroutine(SetHero(false));
            MSKPlayerPos.transform.root.GetComponent<BikeControl>().enabled = true;
			// do the rest of the methods of the game manager 
			SetMethodsWithLevels();
        }

        else
        {
			MSKActivated = false;
          MSKPlayerPos.transform.root.GetComponent<BikeControl>().enabled = false;
          ActivateMSKBike(false);
		  MSKPlayerPos.GetComponent<MeshRenderer> ().enabled = true;
          StartCoroutine(SetHero(true));
		  HERO[1].transform.position = MSKPlayerPos.transform.position;
		  HERO[1].transform.rotation = MSKPlayerPos.transform.rotation;
		  MiniMap.GetComponent<bl_MiniMap>().m_Target = CamTarget;


        }
    }
	public void ChangePlayerMSK() {
		FadeInImg.SetActive (true);
		// The fade image appears at once, and SetMskPlayer decides the direction two seconds
		// later.
		StartCoroutine (SetMskPlayer());
	}

	IEnumerator SetChanging(){

		// An active MYCAR[1] means the car is being driven; it is frozen with isKinematic before
		// the wait, and the state is read again afterwards, so the first branch enters the car and
		// the else branch leaves it.
		if (MYCAR [1].activeSelf) {
			CurrentCar.GetComponent<Rigidbody> ().isKinematic = true;

		}
		yield return new WaitForSeconds (2.0f);
		if (!MYCAR [1].activeSelf) {
			print ("Car Activated!");
			CarActivated =true;
			ActivateCar (true);
			StartCoroutine (SetHero(false));
		
			// Physics is restored and every constraint cleared so the car can move freely once
			// driven.
			CurrentCar.GetComponent<Rigidbody> ().isKinematic = false;
			CurrentCar.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
			CurrentCar.transform.FindChild ("ChangeCar").GetComponent<MeshRenderer> ().enabled = false;
			// A police car that is already active is retargeted to chase the car the player has
			// just entered.
			if (PoliceVigo != null && PoliceVigo.activeInHierarchy) {
				SetPoliceTarget (CurrentCar);
			}
			if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
				CurrentCar.GetComponent<BRIDAVEX.VehicleAudio> ().enabled = true; 
			}
			CurrentCar.GetComponent<BRIDAVEX.VehicleController> ().enabled = true;
			CurrentCar.GetComponent<BRIDAVEX.VehicleStandardInput> ().enabled = true;
			HERO[1].GetComponent<TPSA_PlayerController> ().CanControll = false;
			StartCoroutine (SetLights (true));
			SetMethodsWithLevels ();
		
			// On level 5, entering the car also opens the EndPoint, but only while WeaponChange is
			// shown.
			if (CurrentLevel == 5 && WeaponChange.activeInHierarchy) {
				Levels [CurrentLevel - 1].transform.FindChild ("EndPoint").gameObject.SetActive (true);

			}
		}

		else if (MYCAR [1].activeSelf) {
			print ("Hero Activated!");
			FadeInImg.SetActive (true);
			StartCoroutine (SetHero(true));
			ActivateCar (false);
			CarActivated = false;
			CurrentCar.transform.FindChild ("ChangeCar").GetComponent<MeshRenderer> ().enabled = true;
		   MiniMap.GetComponent<bl_MiniMap>().m_Target = CamTarget;

          // The hero is placed at the car's StartPoint child, so each car needs StartPoint,
          // ChangeCar and HeadLight children for this coroutine.
          HERO[1].transform.position = CurrentCar.transform.FindChild("StartPoint").gameObject.transform.position;
    HERO[1].transform.rotation = CurrentCar.transform.FindChild("StartPoint").gameObject.transform.rotation;
			HERO[1].GetComponent<TPSA_PlayerController> ().CanControll = true;

			CurrentCar.GetComponent<Rigidbody> ().isKinematic = true;
			CurrentCar.GetComponent<BRIDAVEX.VehicleAudio> ().enabled = false;

			CurrentCar.GetComponent<BRIDAVEX.VehicleStandardInput>().enabled = false;
			CurrentCar.GetComponent<BRIDAVEX.VehicleController>().enabled = false;
			StartCoroutine (SetLights (false));
		}
	}
	public void ChangePC()
    {
		FadeInImg.SetActive (true);
		StartCoroutine (SetChanging ());

		}
	/// <summary>
	/// The start sound plays after 0.7 seconds, only when entering with sound on; the headlights
	/// change 0.8 seconds later, 1.5 seconds after the call in total.
	/// </summary>
	IEnumerator SetLights(bool isActive) {
		yield return new WaitForSeconds (0.7f);
		if (isActive && PlayerPrefs.GetInt("Sound", 1)==1) {
			CarStart.Play ();
		}

		yield return new WaitForSeconds (0.8f);
		CurrentCar.transform.FindChild ("HeadLight").gameObject.SetActive (isActive);

	}

	public void ShowRewardedVideo(){
	}

	IEnumerator SetRewaredtext() {
		yield return new WaitForSeconds (1.0f);
		RewardedVideoText.text = "Continue by Watching Video";
	}

	void SetPoliceTarget(GameObject obj) {
		// NavAgentMove with police set heads for FollowObject every frame, so this makes the
		// police chase obj.
		PoliceVigo.GetComponent<NavAgentMove> ().FollowObject = obj;
	}
}
