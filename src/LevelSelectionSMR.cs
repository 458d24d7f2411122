/*
 * Drives the level-select screen. It enables buttons up to the saved UnlockedLevel and preloads
 * scene 1 with activation held back. On a level choice it stores the level in PlayerPrefs and
 * releases the preloaded scene after a delay. A shared BackBPress flag lets only one of the level
 * or back actions run until its coroutine finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class LevelSelectionSMR : MonoBehaviour {

	public GameObject LevelBtnParent;
	GameObject[] LevelButtons;

	int UnlockedLevel;
	AudioSource btnTap;

	public GameObject MainCamera;
	GameObject BGSound;

	public GameObject MainMenuObj;
	public GameObject FadeInOut;
	public GameObject BackBtn;
	public GameObject  Loading;
	public MainMenuController MMC;
	AsyncOperation async;
	bool BackBPress;

	
	// Use this for initialization
	void Start () {
		BGSound = GameObject.Find("BGsound");
		if(BGSound)
		{
			BGSound.transform.position = MainCamera.transform.position;
		}

		if(GameObject.Find("BtnTap"))
		{
			btnTap = GameObject.Find("BtnTap").GetComponent<AudioSource>();

		}
		// Defaults to 1, so with no saved value only the first button opens.
		UnlockedLevel = PlayerPrefs.GetInt("UnlockedLevel", 1);
		StartCoroutine("load1");

		// Expects at least ten children under LevelBtnParent. With UnlockedLevel 3, children 0–2
		// are clickable with their first child hidden, and children 3–9 are disabled with it
		// shown.
		LevelButtons = new GameObject[10];
		for(int i = 0 ; i < 10; i++ )
		{
			LevelButtons[i] = LevelBtnParent.transform.GetChild(i).gameObject;

			if(i + 1 <= UnlockedLevel)
			{
				LevelBtnParent.transform.GetChild(i).gameObject.GetComponent<Button>().interactable =  true;
				
				LevelBtnParent.transform.GetChild(i).gameObject.transform.GetChild(0).gameObject.SetActive(false);
				
			}
			else{
				
				LevelBtnParent.transform.GetChild(i).gameObject.GetComponent<Button>().interactable =  false;
				
				LevelBtnParent.transform.GetChild(i).gameObject.transform.GetChild(0).gameObject.SetActive(true);
				
				
			}


		}
	}

	IEnumerator load1()
	{
		Debug.LogWarning("ASYNC LOAD STARTED - DO NOT EXIT PLAY MODE UNTIL SCENE LOADS... UNITY WILL CRASH");
		async = Application.LoadLevelAsync(1);
		// Holding activation lets the scene load in the background; LoadLevelDelay later sets this
		// to true to switch scenes.
		async.allowSceneActivation =false;
		yield return async;
		
		
	}

	IEnumerator LoadLevelDelay(int levelno){

		yield return new WaitForSeconds(1);
		Loading.SetActive(true);
		yield return new WaitForSeconds(7);
		BackBPress = false;
		// Scene 1 is loaded for every level; the chosen number reaches it only through the
		// CurrentLevel pref, which is written before activation.
		PlayerPrefs.SetInt("CurrentLevel", levelno);
		Debug.LogWarning("ASYNC LOAD STARTED - DO NOT EXIT PLAY MODE UNTIL SCENE LOADS... UNITY WILL CRASH");
		async.allowSceneActivation =true;
		ConsoliAds.Instance.ShowInterstitial(2);
		ConsoliAds.Instance.HideBanner();
	}

	public void LevelSelectBtnPressed( int levelno){

		if(!BackBPress)
		{
			BackBPress = true;
			
			MMC.LevelSelectPopUp.GetComponent<TweenPosition>().PlayReverse();
		if (PlayerPrefs.GetInt("Sound", 1) == 1) {
			gameObject.GetComponent<AudioSource>().Play();
		}
		
		//On Button press shows Loading animation
		StartCoroutine(LoadLevelDelay(levelno));
		if(PlayerPrefs.GetInt("Music", 1) == 1)
		{
			// Keeps the menu music object alive through the scene change when music is on.
			DontDestroyOnLoad(MMC.BGMusic);
		}



		}
		
	}



	public void BackBtnPressed()
	{
		if(!BackBPress)
		{
			BackBPress = true;
			if (PlayerPrefs.GetInt("Sound", 1) == 1) {
				gameObject.GetComponent<AudioSource>().Play();
			}
			
			MMC.LevelSelectPopUp.GetComponent<TweenPosition>().PlayReverse();
			StartCoroutine(WaitForLevel());

		}
		
	}

	IEnumerator WaitForLevel()
	{
		yield return new WaitForSeconds(1);
		// The flag clears only after the 1 s wait, which blocks repeated presses in the meantime.
		BackBPress   = false;
		for(int j =0; j<MMC.PlayButtons.Length;j++)
		{
			MMC.PlayButtons[j].GetComponent<TweenPosition>().PlayForward();
		}
		ConsoliAds.Instance.ShowInterstitial(0);
		ConsoliAds.Instance.HideBanner();
	}

}
