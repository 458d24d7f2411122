using UnityEngine;
using System.Collections;

/// <summary>
/// Menu objects the level selection uses: the popup it tweens back, the music kept through the
/// scene change and the play buttons it tweens in.
/// </summary>
public class MainMenuController : MonoBehaviour {

	public GameObject LevelSelectPopUp;
	public GameObject BGMusic;
	public GameObject[] PlayButtons;
}
