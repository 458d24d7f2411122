/*
 * Spawns a level's enemies and tracks their deaths to decide when the level is won. Start reads
 * the current level, then SetEnemyCount collects marker objects by three tags and sets the kill
 * target to their total. It starts one chained spawn coroutine for each marker list that is not
 * empty. Each death must call EnemyKillCount, which pulls nearby agents onto the player and
 * updates the counter. Once every counted enemy is dead, it opens the level's EndPoint and shows
 * either a hint or the success screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Generate_Prisoner : MonoBehaviour {

	public Text EnemyCounterText;
	public GameObject Agent;
	public GameObject[] Enemies;
	public GameObject singleEnemy;
	public GameObject[] PrisPos;
	public GameObject[] MenPos;
	public GameObject[] FemalePos;
	public GameObject[] PolicePos;

	public GameObject EnemyHand;
	public GameObject EnemyPolice;
	public GameObject EnemyShuriken;
	public GameObject EnemyGangster;

	private GameObject prisoner;
	private GameObject Police;
	private GameObject GunPrisoner;
	private GameObject MaleM;
	private GameObject FemaleM;
	public int prisonersCount, DeadCount;
	public int levelNumber;
	private MyGameManager GM;
	private UIManager UIM;
	public AudioSource Laugh;

	int TotalPositions;
	int TotalEnemies;

	void Awake(){

		// The lookups run in Awake so GM and UIM exist before Start and EnemyKillCount use them.
		GM = FindObjectOfType<MyGameManager>();
		UIM = FindObjectOfType<UIManager>();

		
	}
	
	public void LevelFailed () {
		
		print ("level failed from GP");
		UIM.ShowLevelFail();
	}

	public void SetEnemyTarget(){
		// set enemywithout behavior to follow player

		NavAgentMove[] allEnemies =FindObjectsOfType<NavAgentMove>();

		foreach(NavAgentMove obj in allEnemies){

			// Only agents within 25 units of HERO[1] are retargeted; farther ones keep their
			// current FollowObject.
			float d = Vector3.Distance(GM.HERO[1].transform.position, obj.transform.position);
			if(d < 25f ){

				obj.FollowObject = GM.HERO[1];

			}

			print("Distance:  " + d);
		}
	}

	IEnumerator ShowSuccess(){

		yield return new WaitForSeconds(2.5f);
		UIM.TurnOnOffCanvas(false);
		UIM.ShowLevelSuccess();
		
	}

	public void EnemyKillCount () {
		print ("laugh sound");
		SetEnemyTarget();
		DeadCount++;
		// The counter reads killed/total; for example, 3 of 5 shows "3/5".
		EnemyCounterText.text = (DeadCount + "/" + prisonersCount);

		print ("Current Level " + GM.CurrentLevel + " Enemy Counter" + EnemyCounterText.text);
		// Because this tests equality rather than >=, the completion branch runs once; calls past
		// the total skip it.
		if(DeadCount == prisonersCount){
			print ("All Enemies Killed");
			// Levels is indexed from zero, so level 1 uses Levels[0]. The EndPoint child is
			// enabled only if it exists.
			if(GM.Levels[GM.CurrentLevel - 1].transform.FindChild("EndPoint")){

				print ("Found EndPOint");
				GM.Levels[GM.CurrentLevel - 1].transform.FindChild("EndPoint").gameObject.SetActive(true);
			}

			if(GM.CurrentLevel == 1){

				GM.HintPanel.SetActive(true);
				GM.HintText.text = "Follow Green Circle!" ; 

				UIM.TurnOnOffCanvas(false);
			}
			if(GM.CurrentLevel == 2){

				if(GM.Levels[GM.CurrentLevel - 1].transform.FindChild("SPoint")){
					GM.Levels[GM.CurrentLevel - 1].transform.FindChild("SPoint").gameObject.SetActive(false);
				}
				GM.HintPanel.SetActive(true);
				GM.HintText.text = "You're Awsome! Follow Green Circle Now" ; 

				UIM.TurnOnOffCanvas(false);
			}

			if(GM.CurrentLevel == 3){

				GM.HintPanel.SetActive(true);
				GM.HintText.text = "Enter into Enemies Hide-Out, Follow Green Circle!" ; 	
				UIM.TurnOnOffCanvas(false);
			}

			if(GM.CurrentLevel == 4){

				GM.HintPanel.SetActive(true);
				GM.HintText.text = "Follow Green Circle!" ; 	
				UIM.TurnOnOffCanvas(false);
			}

			// Levels 5, 7 and 10 skip the hint and show success after 2.5 s. Levels 1–4, 6, 8 and
			// 9 show a hint and hide the canvas. Any other level gets only the EndPoint.
			if(GM.CurrentLevel == 5){

				StartCoroutine(ShowSuccess());
			}

			if(GM.CurrentLevel == 6){

				GM.HintPanel.SetActive(true);
				GM.HintText.text = "Awesome! Escape on bike, Follow Green Circle!" ; 	
				UIM.TurnOnOffCanvas(false);
			}

			if(GM.CurrentLevel == 7){

				StartCoroutine(ShowSuccess());
			
			}

			if(GM.CurrentLevel == 8){

				GM.HintPanel.SetActive(true);
				GM.HintText.text = "You're Insane!, Follow Green Circle!" ; 	
				UIM.TurnOnOffCanvas(false);
			}

			if(GM.CurrentLevel == 9){

				GM.HintPanel.SetActive(true);
				GM.HintText.text = "Ride to Safe-House!" ; 	
				UIM.TurnOnOffCanvas(false);
			}

			if(GM.CurrentLevel == 10){

				StartCoroutine(ShowSuccess());
				
			}
			
		}

		print ("EnemyKillCount called");

	}

	IEnumerator StopTime(){
		yield return new WaitForSeconds(2.5f);
	}
	
	void Start () {

		levelNumber = GM.CurrentLevel;
		
		StartCoroutine(SetEnemyCount());
	}

	IEnumerator SetEnemyCount(){

		yield return new WaitForSeconds(0);
		
		PrisPos = GameObject.FindGameObjectsWithTag("EnemyHand");
		MenPos = GameObject.FindGameObjectsWithTag("EnemyPolice");
		FemalePos = GameObject.FindGameObjectsWithTag("EnemyGangster");

		// The total counts markers tagged EnemyPolice, EnemyGangster and EnemyHand, before any
		// spawn. For example, 2 + 1 + 4 markers give a target of 7 kills.
		TotalEnemies = MenPos.Length + FemalePos.Length + PrisPos.Length;
		print ("Total number of enemies :" + TotalEnemies);
		prisonersCount = TotalEnemies;
		
		EnemyCounterText.text = DeadCount + "/" + prisonersCount;
		print (prisonersCount + "/" + DeadCount);

		// Each list's coroutine starts only when the list has markers, because the spawn step
		// indexes element 0 without a check.
		if(PrisPos.Length >0)
		{
			print (PrisPos + "/ Prispos");
			StartCoroutine(AssignPos(0));
		}

		if(MenPos.Length >0)
		{
			print (MenPos + " / Men Positions");
			StartCoroutine(AssignMenPosition(0));
		}
		
		if(FemalePos.Length >0)
		{
			print (FemalePos + " / BOss Positions");
			StartCoroutine(AssignFemalePosition(0));
		}
	}

	/// <summary>
	/// Spawns one EnemyHand at marker i's position and rotation, then starts a new coroutine for
	/// i+1 until the list ends. Each spawn comes after its own yield.
	/// </summary>
	IEnumerator AssignPos(int i){
		
		yield return new WaitForSeconds(0f);

		prisoner = EnemyHand;
		GameObject obj = Instantiate(prisoner, PrisPos[i].transform.position, PrisPos[i].transform.rotation);
		
		i++;
		if(i < PrisPos.Length){
			
			StartCoroutine(AssignPos(i));
			
		}
	}

	/// <summary>
	/// Uses the same chaining as AssignPos, with EnemyPolice prefabs on the MenPos markers.
	/// </summary>
	IEnumerator AssignMenPosition(int i){
		
		yield return new WaitForSeconds(0f);

		MaleM = EnemyPolice;
		
		GameObject obj = Instantiate(MaleM, MenPos[i].transform.position, MenPos[i].transform.rotation);
		
		
		i++;
		if(i < MenPos.Length){
			
			StartCoroutine(AssignMenPosition(i));
			
		}
	}
	
	/// <summary>
	/// Uses the same chaining, placing EnemyGangster prefabs on the FemalePos markers.
	/// </summary>
	IEnumerator AssignFemalePosition(int i){

		yield return new WaitForSeconds(0f);
		
		FemaleM = EnemyGangster;
		
		GameObject obj = Instantiate(FemaleM, FemalePos[i].transform.position, FemalePos[i].transform.rotation);
		
		
		
		i++;
		if(i < FemalePos.Length){
			
			StartCoroutine(AssignFemalePosition(i));
			
		}
	}



}
