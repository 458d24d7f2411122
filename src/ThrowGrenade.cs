using UnityEngine;
using System.Collections;

public class ThrowGrenade : MonoBehaviour {

	public  Transform target;
	public  GameObject grenade;//Where is our grenade?
	public  GameObject weaponIndicator;
	private  Animator anim;
	public float speed = 10;//The force that's applied to the grenade.
	private bool canThrow = true;

	//We are instantiating componets.
	void Start(){
		anim = GetComponent<Animator>();
	}

	//we are going to cast some functions here
	void Update(){
		Throw();
	}

	void LookAtTarget(){
		transform.LookAt(target);
	}

	void Throw(){
		//instantiate health component
		HealthManager _health = target.GetComponent<HealthManager>();

		// While not running, the enemy faces the target and keeps the throw animation on; running
		// cancels it.
		if(!anim.GetBool("run")){
			LookAtTarget();
			UpdateAnimation(true);

			// canThrow allows one grenade per throw animation and is re-armed once the idle_crouch
			// state plays.
			if(anim.GetCurrentAnimatorStateInfo(0).IsName("throw_grenade")&& canThrow){
				//If it is the right time in the animtion to produce the grenade,
				//Run the "GenerateBomb" function and make a new one.
				weaponIndicator.SetActive(true);
				// The grenade appears 1.55 s into the throw animation.
				StartCoroutine(WaitForGenerate(1.55f));
				canThrow = false;
			}else if(anim.GetCurrentAnimatorStateInfo(0).IsName("idle_crouch")){
				canThrow = true;
			}
		}else{
			//Stop Throwing If Running.
			UpdateAnimation(false);
		}
	}

	void UpdateAnimation(bool toggle){
		anim.SetBool("throw", toggle);
	}

	//Make a new grenade, at the right time in the animation.
	void GenerateBomb(){
		
		Vector3 obj = GameObject.FindGameObjectWithTag ("RightHandHold").transform.position;
		
		// The spawn offset is in world axes, so it does not rotate with the body.
		GameObject grenadeN = Instantiate(
			/*Which grenadeDown object*/grenade, 
			/*Where it instantiates*/transform.position+new Vector3(0.5f,2.2f,0), 
			/*With what rotation*/Quaternion.identity);

		grenadeN.SetActive (true);

		float distance = Vector3.Distance (transform.position, target.position);

		float throwSpeed = speed;
		// Within 11 units the force is halved, e.g. speed 10 becomes 5.
		if (distance < 11f)
			throwSpeed /= 2;

		//Add a force to the newly generated grenade object.
		grenadeN.GetComponent<Rigidbody>().AddForce(transform.TransformDirection(Vector3.forward)*throwSpeed);
		//Destroy the grenadeDown after 3 seconds.
		Destroy(grenadeN, 3f);
		//Hide the weapon indicator.
		weaponIndicator.SetActive(false);	
	}

	IEnumerator WaitForGenerate(float time)
	{
		yield return new WaitForSeconds(time);
		GenerateBomb();
	}
}
