/*
 * Plays level 1's opening cutscene on a timed coroutine, then hands control to the player. Start
 * hides HERO[0] and the game canvas and shows the cutscene camera and footage overlay. StartCam
 * then stages the shooting and finally restores the player, the canvas, the hint and the EndPoint.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Level1Tutorial : MonoBehaviour {
	
	public GameObject HintPanel;
	public Text HintText;
	public MyGameManager GM;
	public UIManager UIM;

	AudioSource btnTap;

	public GameObject WalkerCar1;
	public GameObject TCamera;
	public GameObject GunMen;
	public GameObject TBrother;
	public GameObject FireParticle;
	public GameObject Endpoint;
	public GameObject CanvasFootage;
	public Transform Cam2Pos;


	// Use this for initialization
	void Start () {
		TCamera.SetActive(true);
		CanvasFootage.SetActive(true);
		GM.HERO[0].SetActive(false);
		btnTap = GameObject.Find("BtnTap").GetComponent<AudioSource>();
		WalkerCar1.SetActive(true);
		UIM.TurnOnOffCanvas(false);
		StartCoroutine(StartCam());
		TBrother.GetComponent<BroAi>().enabled = true;
	
	}

	IEnumerator StartCam(){
		// These waits use scaled time. They add up to about 32.4 s before the player returns (15 +
		// 0.5 + 5 + 0.5 + 0.2 + 0.2 + 5 + 5 + 0.5 + 0.5).
		yield return new WaitForSeconds(15);

		GM.FadeInImg.SetActive(true);
		yield return new WaitForSeconds(0.5f);

		TCamera.transform.position = Cam2Pos.transform.position;
		TCamera.transform.rotation = Cam2Pos.transform.rotation;
		GunMen.SetActive(true);
		yield return new WaitForSeconds(5);
		// Setting speed to 0 and disabling BroAi stop the gunman in place, so the rifle attack
		// animation plays while he stands still.
		GunMen.GetComponent<NavMeshAgent>().speed = 0;
		GunMen.GetComponent<BroAi>().enabled = false;
		GunMen.GetComponent<Animator>().SetBool("Rifle", true);
		GunMen.GetComponent<Animator>().SetBool("Attack1", true);

		yield return new WaitForSeconds(0.5f);
		FireParticle.SetActive(true);
		TBrother.GetComponent<Animator>().SetBool("PersonDead", true);
		// ScreenBlood toggles on, off, then on at 0.2 s steps, and clears when the firing stops.
		GM.HERO[1].GetComponent<PlayerHealth>().ScreenBlood.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		GM.HERO[1].GetComponent<PlayerHealth>().ScreenBlood.SetActive(false);
		yield return new WaitForSeconds(0.2f);
		GM.HERO[1].GetComponent<PlayerHealth>().ScreenBlood.SetActive(true);
		yield return new WaitForSeconds(5);
		FireParticle.SetActive(false);
		GunMen.GetComponent<Animator>().SetBool("Attack1", false);
		GM.HERO[1].GetComponent<PlayerHealth>().ScreenBlood.SetActive(false);
		yield return new WaitForSeconds(5);
		GM.FadeInImg.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		// The cutscene objects are switched off behind the fade, before HERO[0] comes back.
		TCamera.SetActive(false);
		GunMen.SetActive(false);
		TBrother.SetActive(false);
		WalkerCar1.SetActive(false);
		CanvasFootage.SetActive(false);

		yield return new WaitForSeconds(0.5f);
		GM.HERO[0].SetActive(true);
		UIM.TurnOnOffCanvas(true);
		HintPanel.SetActive(true);
		HintText.text = "Follow Green Circle you can Drive any Car";
		Endpoint.SetActive(true);
	}
}
