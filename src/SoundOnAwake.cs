/*
 * On start, plays every button's TweenPosition forward so all the play buttons animate in
 * together.
 */
using UnityEngine;

public class SoundOnAwake : MonoBehaviour {

	public GameObject[] PlayButtons;


	// Use this for initialization
	void Start () {
		StartAnimBtns();
	}

    void StartAnimBtns()
    {
        for(int i =0; i < PlayButtons.Length; i++)
        {
            PlayButtons[i].GetComponent<TweenPosition>().PlayForward();
        }
    }
}
