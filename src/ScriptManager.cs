/*
 * Sets up one level from the saved CurrentLevel, counts down its time limit, shows the kill tally
 * and ends the level with a result screen. Awake maps the saved index to a level and fills the
 * objective text. It then activates that level's root and, through SetLevelTasks, chooses which of
 * player, car and ship are active, where they spawn, the time limit and the kill target. Update
 * counts the timer down each frame and calls LevelFailed once when it runs out. LevelComplete is
 * public for outside callers. Both result paths silence all EnemyShooting audio and the car audio,
 * then show the result UI after a delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class ScriptManager : MonoBehaviour
{
    private string[] Objectives;

    /// <summary>
    /// Game container
    /// </summary>
    [HideInInspector]
    public float time;
    [HideInInspector]
    public bool startTimer;
    [HideInInspector]
    public bool levelcomplete;
    [HideInInspector]
    public bool levelfailed;
    public GameObject FadeObj;
    public GameObject[] levels, spawnPoints;
    public GameObject GamePlayUI;
    public GameObject Ship, ShipUI;
    public GameObject player;
    public GameObject mainCam;
    public GameObject timeTextImage;
    public GameObject Car;
    public GameObject Joystick;
    public GameObject levelFailedContainer;
    public GameObject levelCompleteContainer;
    public GameObject gameUIContainer;
    public GameObject CarUI;

    public GameObject description;
    public Text timeText, objectiveText, killStreakText;
    public AudioClip levelResultSound;
    [HideInInspector]
    public List<Transform> destinations;
    [HideInInspector]
    public int level, killCount, totalKillCount;

    public GameObject OtherWaterGameObject;

    private bool AllowStreakText;

    [HideInInspector]
    public GameObject CarAudio;

    private void EnableWaterView()
    {
        // This ORs in the bit for the Water layer so the main camera also renders that layer.
        mainCam.GetComponent<Camera>().cullingMask |= 1 << LayerMask.NameToLayer("Water")%32;
        OtherWaterGameObject.SetActive(false);
    }

    GameObject[] ShootingObjects;
    /// <summary>
    /// Managing level ui and effects
    /// </summary>
    void Awake()
    {
        // Saved values 6 and above drop by one, so saved 5 and 6 both load level 5, and saved 10
        // loads level 9. This keeps level within the nine cases of SetLevelTasks.
        level = PlayerPrefs.GetInt("CurrentLevel", 1);
        if (level >= 6)
        {
            level -= 1;
        }
        startTimer = true;
        SetObjectives();
        // levels and spawnPoints are indexed by level minus 1, so they need at least level entries
        // each.
        levels[level - 1].SetActive(true);
        SetLevelTasks();

        if (Car.activeInHierarchy)
        {
            // CarAudio is found only if the car is still active after SetLevelTasks. That is true
            // only in levels 1, 3, 4 and 8, because the other levels deactivate the car.
            CarAudio = Car.transform.FindChild("Audio").gameObject;
        }
    }

    void Update()
    {
        CheckTimer();
        SetKillStreakText();
    }
    void SetKillStreakText()
    {
        // Levels that never set AllowStreakText (1, 5 and 7) hide the tally's parent object every
        // frame.
        if (AllowStreakText)
            killStreakText.text = killCount+" / "+totalKillCount;
        else
            killStreakText.transform.parent.gameObject.SetActive(false);
    }
    void SetDescription(bool active)
    {
        description.SetActive(active);
        description.GetComponentInChildren<Text>().text = "Guards cant see you when you are sneaking, but dont come near beam of light. ";
    }
    void ShowCharacterArrow()
    {
        player.transform.GetChild(0).gameObject.SetActive(true);
    }
    void SetLevelTasks()
    {
        print("Level" + level);
        switch (level)
        {
            case 1:
                DeActivateOther(player);
                ActivateOther(CarUI);
                SetStartPosition(Car);
                SetCameraForCar(true);
                SetCarEndPoints(false);
                time = 90f;
                break;
            case 2:
                DeActivateOther(player);
                time = 180f;
                DeActivateOther(Car);
                DisAbleJoystick(0);
                ActivateOther(Ship);
                ActivateOther(ShipUI);
                totalKillCount = 4;
                AllowStreakText = true;
                SetStartPosition(Ship.transform.FindChild("Boat").gameObject);
                break;
            case 3:
                DeActivateOther(player);
                SetStartPosition(Car);
                SetCameraForCar(true);
                SetCarEndPoints(true);
                ActivateOther(CarUI);
                time = 90f;
                AllowStreakText = true;
                break;
            case 4:
                DeActivateOther(player);
                SetStartPosition(Car);
                SetCameraForCar(true);
                SetCarEndPoints(true);
                ActivateOther(CarUI);
                // In level 4 the kill tally is moved under CarUI with a fixed scale and position
                // so it shows alongside the driving controls.
                killStreakText.transform.parent.transform.parent = CarUI.transform;
                killStreakText.transform.parent.transform.localScale = new Vector3(1.337986f, 1.337986f, 1.337986f);
                killStreakText.transform.parent.transform.localPosition = new Vector3(-95f, -168f, 0f);
                time = 120f;
                AllowStreakText = true;
                totalKillCount = 4;
                break;
            case 5:
                DeActivateOther(Car);
                SetStartPosition(player);
                ActivateOther(gameUIContainer);
                time = 120f;
                ShowCharacterArrow();
                EnableWaterView();
                SetCameraForCar(false);
                break;
            // Levels 6 and 9 share this setup.
            case 6:
            case 9:
                DeActivateOther(Car);
                SetStartPosition(player);
                ActivateOther(gameUIContainer);
                AllowStreakText = true;
                time = 120f;
                SetCameraForCar(false);
                break;
            case 7:
                DeActivateOther(Car);
                SetStartPosition(player);
                ActivateOther(gameUIContainer);
                EnableWaterView();
                ShowCharacterArrow();
                time = 120f;
                SetCameraForCar(false);
                break;
            case 8:
                DeActivateOther(player);
                SetStartPosition(Car);
                SetCameraForCar(true);
                SetCarEndPoints(true);
                ActivateOther(CarUI);
                AllowStreakText = true;
                time = 140f;
                break;
        }
    }

    void DisAbleJoystick(int Num) 
    {
    }

    void SetCarEndPoints(bool NoEnd)
    {
    }
    void SetDestinations()
    {
        // Only direct children of the active level root are checked. Each call appends to
        // destinations, so repeated calls would add duplicates.
        GameObject currentScene = levels[level - 1];
        foreach (Transform child in currentScene.transform)
        {
            //check destination tag
            if (child.tag.Equals("destination"))
            {
                destinations.Add(child);
            }            
        }
    }

    //set transform for player and ship
	void SetStartPosition(GameObject main)
    {
        main.transform.position = spawnPoints[level-1].transform.position;
        main.transform.rotation = spawnPoints[level - 1].transform.rotation;
    }
    void SetTimeText()
    {
        // The time display is minutes and seconds without zero-padding, so 125.7 shows as "2 : 5".
        timeText.text = Mathf.Floor(time / 60) + " : " + Mathf.Floor(time % 60);
    }

    void SetPlayerGunDamage()
    {
        // This condition matches only levels 2, 4 and 6.
        if (level % 2 == 0 && level < 7)
            StartCoroutine(WaitForActivateGun(1f));
    }
    IEnumerator WaitForActivateGun(float time)
    {
        yield return new WaitForSeconds(time);
    }

    void SetCameraForCar(bool Enable)
    {
        if (!Enable)
            mainCam.transform.rotation = Quaternion.identity;
    }
    void SetCarControls(bool Enable)
    {
        // Car controls and on-foot UI are always set to opposite states.
        CarUI.SetActive(Enable);
        gameUIContainer.SetActive(!Enable);
    }

    void DeActivateOther(GameObject p)
    {
        p.SetActive(false);
    }
    void ActivateOther(GameObject p)
    {
        p.SetActive(true);
    }

    void SetObjectives()
    {
        // There are ten objectives, indexed by level minus 1.
        Objectives = new string[10];
        Objectives[0] = "Get your fellows from different locations";
        Objectives[1] = "Drive boat to the destination and kill all the enemies";
        Objectives[2] = "Drive car to the enemy area and kill all the enemies";
        Objectives[3] = "Drive and kill enemies in thier area";
        Objectives[4] = "Swim in the sea, plant bomb on the yacht and go away before it explode";
        Objectives[5] = "Take on the enemies and kill all";
        Objectives[6] = "Swim in the sea, plant bomb on the enemy base and go away before it explode";
        Objectives[7] = "Drive to the prison, kill opponents and rescue your partner";
        Objectives[8] = "Get to the car waiting.";
        Objectives[9] = "Drive to the destination within the given time limit.";
        if (objectiveText)
            objectiveText.text = Objectives[level - 1];
    }
    IEnumerator WaitForLevelResultUI(float time, GameObject resultContainer)
    {
        yield return new WaitForSeconds(time);
        // The delay runs in scaled time, and the game is then paused by setting the time scale to
        // 0.
        Time.timeScale = 0;
        GamePlayUI.SetActive(false);
        resultContainer.SetActive(true);
        SetLevelResultSound();
        GameObject.Find("UnityAds").SendMessage("ShowUnityVideo");
    }
    void SetLevelResultSound()
    {
        //play level result sound
        AudioSource _audioSource = GetComponent<AudioSource>();
        _audioSource.clip = levelResultSound;
        _audioSource.volume = 1f;
        _audioSource.Play();
    }

    void WinCameraChange()
    {

    }
    void StopBGSound()
    {
        if (GameObject.Find("SoundManager"))
        {
            GameObject.Find("SoundManager").GetComponent<AudioSource>().Stop();
        }
    }
    void CheckTimer()
    {
        print(startTimer);
        // When time reaches zero, it is clamped and startTimer is cleared, so LevelFailed fires
        // only once.
        if (time > 0f && startTimer)
        {
            SetTimeText();
            time -= Time.deltaTime;
        }
        else if (startTimer)
        {
            time = 0f;
            startTimer = false;
            LevelFailed();
        }
    }
    IEnumerator WaitForDescription(float time)
    {
        SetDescription(true);
        yield return new WaitForSeconds(time);
        SetDescription(false);
    }
    public void LevelComplete()
    {
        // The next level unlocks only when playing the highest unlocked level and that level is
        // below 10. For example, with 3 unlocked, playing 3 raises it to 4, while replaying 2
        // leaves it at 3.
        if (PlayerPrefs.GetInt("UnlockedLevel", 1) == PlayerPrefs.GetInt("CurrentLevel", 1) && PlayerPrefs.GetInt("UnlockedLevel", 1) < 10)
        {
            PlayerPrefs.SetInt("UnlockedLevel", PlayerPrefs.GetInt("UnlockedLevel", 1) + 1);
        }
        mainCam.GetComponent<AudioListener>().enabled = false;
        // The false argument mutes shooters and car audio before the result screen appears.
        DisableShootingSound(false);
        StartCoroutine(WaitForLevelResultUI(3f, levelCompleteContainer));
        print("level Complete");
        levelcomplete = true;
    }

    public void LevelFailed()
    {
        mainCam.GetComponent<AudioListener>().enabled = false;
        DisableShootingSound(false);
        StartCoroutine(WaitForLevelResultUI(4f, levelFailedContainer));
        levelfailed = true;
        print("level failed");
    }

    public void DisableShootingSound(bool checkThis)
    {
        // Every EnemyShooting object in the scene is found each call, and its AudioSource is
        // enabled or disabled to match checkThis.
        var Shooters = FindObjectsOfType<EnemyShooting>();

        foreach (EnemyShooting Shooter in Shooters)
        {
            if (Shooter.GetComponent<AudioSource>())
            {
                Shooter.GetComponent<AudioSource>().enabled = checkThis;
            }
        }

        if (CarAudio)
        {
            CarAudio.SetActive(checkThis);
        }
    }
}//ScriptManager Ends
