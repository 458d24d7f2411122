using UnityEngine;
using System.Collections;

/// <summary>
/// In-game UI on the object named "UIManager": the controls canvas, the pause, fail and success
/// panels. The level number is the one the level menu saved as "CurrentLevel".
/// </summary>
public class UIManager : MonoBehaviour {

	public GameObject ControlsCanvas;
	public GameObject PausePanel;
	public GameObject LevelFailPanel;
	public GameObject LevelSuccessPanel;
	public bool PauseFlag;

	public void TurnOnOffCanvas(bool isOn){
		ControlsCanvas.SetActive(isOn);
	}

	public void PauseBtnPressed(){
		PauseFlag = true;
		Time.timeScale = 0;
		PausePanel.SetActive(true);
		TurnOnOffCanvas(false);
	}

	public void ResumeBtnPressed(){
		PauseFlag = false;
		Time.timeScale = 1;
		PausePanel.SetActive(false);
		TurnOnOffCanvas(true);
	}

	/// <summary>
	/// Started after a hint's OK button, which sets the time scale back to 1 first; the hint is
	/// destroyed one second after OK, so the wait must stay shorter than that.
	/// </summary>
	public IEnumerator setResumeBtns(){
		yield return new WaitForSeconds(0.5f);
		TurnOnOffCanvas(true);
	}

	public void ShowLevelFail(){
		TurnOnOffCanvas(false);
		LevelFailPanel.SetActive(true);
		print ("Level Failed");
	}

	/// <summary>
	/// Unlocks the next level, up to level 10, when it is higher than the one already unlocked;
	/// the level menu reads "UnlockedLevel".
	/// </summary>
	public void ShowLevelSuccess(){
		TurnOnOffCanvas(false);
		LevelSuccessPanel.SetActive(true);
		int CurrentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
		int nextLevel = Mathf.Min(CurrentLevel + 1, 10);
		if(nextLevel > PlayerPrefs.GetInt("UnlockedLevel", 1))
		{
			PlayerPrefs.SetInt("UnlockedLevel", nextLevel);
		}
		print ("Level Success, Unlocked Level " + PlayerPrefs.GetInt("UnlockedLevel", 1));
	}

	/// <summary>
	/// Receiver of LoadLevelOnClick's message: the next level, up to level 10, is saved as the
	/// current one and the game scene (1) is loaded again.
	/// </summary>
	public void LoadNextLevel(){
		int CurrentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
		PlayerPrefs.SetInt("CurrentLevel", Mathf.Min(CurrentLevel + 1, 10));
		Time.timeScale = 1;
		Application.LoadLevel(1);
	}
}
