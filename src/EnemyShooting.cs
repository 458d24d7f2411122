/*
 * Runs an armed AI unit that picks a target, fires at it when it is in range, takes hits and dies.
 * Start schedules SetPlayer, which makes non-friendly units pick a Player or Partner target, while
 * friendly units retarget to an Enemy every frame in Update. Update stays idle until ApplyDamage
 * has set attacked. From then on, while the target is within range and the unit is not running,
 * Update calls Shoot and counts down the shared timers. Shoot raycasts, drives the animator,
 * spawns muzzle flashes and bullets, and deals hitscan damage through SendMessage. Die runs once
 * and schedules the object's destruction after checking the ScriptManager kill counts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyShooting : MonoBehaviour {

	public bool Friend;
	public  Transform target;
	public Transform origin;
	public Transform muzzlePoint;
	public GameObject muzzle;
	public GameObject healthBar;
	public GameObject GameManager;
	public GameObject bullet;
	public GameObject cutCam;
	public GameObject bloodObj;
	public GameObject incomingEffect;
	private bool playerDie;
	private Animator anim;
	public AudioClip shootSound;
	public AudioClip dieSound;
	public float range = 30f;
	public float force = 1f;
	private float health = 100f;
	[HideInInspector]
	public bool enemySpotted;
	[HideInInspector]
	public bool die;
	public bool attacked;
	private bool shoot = true;
	private float time = 2.5f;
	private float r;
	private float muzzleTime   = 0.2f;
	private float bloodTime    = 1f;
	private float bulletTime   = 1.1f;
	[HideInInspector]
	public float ShootTime = 10f;
	public bool canRoll;

	//instantiate anim
	void Start()
	{
		anim = GetComponent<Animator>();
		// SetPlayer runs first after 1 s and then every 5 s, so a non-friendly unit can switch
		// between Player and Partner over time.
		InvokeRepeating ("SetPlayer",1f,5f);
	}

	public void SetPlayer(){
		if (!Friend) {
			// The integer overload of Random.Range excludes the upper bound, so ran is 0 or 1.
			// That gives a 50% chance of preferring an existing Partner, with the Player as the
			// fallback.
			int ran = Random.Range (0, 2);
			if(ran==1 && GameObject.FindGameObjectWithTag  ("Partner"))
				target = GameObject.FindGameObjectWithTag ("Partner").transform;
			else if(GameObject.FindGameObjectWithTag ("Player"))
				target = GameObject.FindGameObjectWithTag ("Player").transform;
			GetComponent<ArmedEnemyShootingPoint> ().target = target;
		
		}
	}
	//set animation state
	void Update()
	{
		if (Friend) {
			if (GameObject.FindGameObjectWithTag ("Enemy")) {
				target = GameObject.FindGameObjectWithTag ("Enemy").transform;
				GetComponent<ArmedEnemyShootingPoint> ().target = target;
			}
		}
		if (!target) {
			return;
		} else if (!attacked) {
			return;
		}
		if (attacked && GetComponent<ArmedEnemyShootingPoint> ()) {
			GetComponent<ArmedEnemyShootingPoint> ().enabled = true;
		}
		// The HealthManager is the source of truth: this overwrites the local value each frame,
		// including what ApplyDamage subtracted.
		health = GetComponent<HealthManager>().health;
		if (CheckTarget()&& !die){
			if (!GetComponent<Animator> ().GetBool ("run")) {
				// This is the fire cycle. When time drops to zero or below, it resets to 2.3 and
				// shoot turns true. The next frame calls Shoot while shoot is still true, which
				// deals one hitscan hit, and then clears shoot. The result is about one damage
				// call every 2.3 s, plus one on the very first call because shoot starts true.
				if (time > 0f) {
					Shoot ();
					shoot = false;
				} else {
					time = 2.3f;
					shoot = true;
				}
				// All of these countdowns advance only while the target is in range and the unit
				// is not running, so the cycle pauses at other times.
				time -= Time.deltaTime;
				muzzleTime -= Time.deltaTime;
				bloodTime -= Time.deltaTime;
				bulletTime -= Time.deltaTime;
			}
		}
		//stop shooting
		else {
			anim.SetBool("shoot",false);
			GetComponent<AudioSource>().Stop();
		}
		//if health bar exist, set its local scale to health amount
		if (healthBar)
		{
			if (health <= 0f)
			{
				health = 0f;
			}
			// The bar's x scale is health as a fraction of 100, so 45 health gives 0.45.
			healthBar.transform.localScale = new Vector3(health/100f, 1, 1.52f);
		}
		
	}
	
	//check if player is in the range
	private bool CheckTarget()
	{
		// enemySpotted is set once the target is in range and is never cleared here.
		if (Vector3.Distance(transform.position, target.position) > range)
		{
			return false;
		}
		else
		{
			enemySpotted = true;
			return true;
		}
	}
	
	//hit the player when in range line of sight is clear
	public void Shoot ()
	{
		Vector3 targetDir = target.position - transform.position;
		Vector3 rayStart = origin.position;
		//face to the player
		transform.LookAt(target);
		RaycastHit hit;
		// The ray length is fixed at 30, separate from range, and everything below runs only when
		// the ray hits some collider.
		if (Physics.Raycast(rayStart, targetDir, out hit, 30f))
		{
			Debug.DrawRay (rayStart, targetDir);
			//play shooting animation
			anim.SetBool("shoot",true);
			//check if shoot animation method is playing
			if (anim.GetCurrentAnimatorStateInfo(0).IsName("shooting"))
			{
				//these methods are triggering in certain times
				if (muzzleTime <= 0f)
				{
					CreateMuzzle();
					muzzleTime   = 0.2f;
				}
				// The looping shot sound plays only during the last second of each fire cycle.
				if (time < 1f)
				{
					SetSound(shootSound, true, 0.3f);
				}
				else
				{
					GetComponent<AudioSource>().Stop();
				}
			}
			else
			{
				GetComponent<AudioSource>().Stop();
			}
			//enemy is shooting
			if(shoot)
			{
				//if the method is playing, hit the player
				if (anim.GetCurrentAnimatorStateInfo(0).IsName("shooting"))
				{
					// Hitscan damage uses integer ranges: Player or Partner hits take 1 to 4, and
					// Enemy hits take 4 to 9.
					if(hit.transform.tag.Equals("Player") || hit.transform.tag.Equals("Partner"))
					{
						hit.collider.SendMessage("ApplyDamage", Random.Range (1,5), SendMessageOptions.DontRequireReceiver);
					}
					else if(hit.transform.tag.Equals("Enemy"))
					{
						hit.collider.SendMessage("ApplyDamage", Random.Range (4,10), SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			//if not
			else
			{
				if (anim.GetCurrentAnimatorStateInfo(0).IsName("shooting"))
				{
					// Mathf.Floor(bulletTime) > 0 holds only while bulletTime is at least 1, so
					// bullets spawn every frame between 1.1 and 1.0. Between 1.0 and 0 nothing
					// spawns, and once bulletTime reaches 0 it resets to 1.1. For example, 1.05
					// spawns a bullet while 0.5 does nothing.
					if (Mathf.Floor(bulletTime) > 0f)
					{
						CreateBullet(targetDir);
					}
					else if (bulletTime <= 0f)
					{
						bulletTime = 1.1f;
					}
				}
			}
			
			// ShootTime counts down per Shoot call that hits something. At zero, Reload is set for
			// that one call and a new integer interval from 15 to 29 is drawn.
			ShootTime = ShootTime - Time.deltaTime;
			if (ShootTime <= 0)
			{
				GetComponent<Animator>().SetBool("Reload", true);
				r = Random.Range(15, 30);
				ShootTime = r;
			}
			else
				GetComponent<Animator>().SetBool("Reload", false);
		}
	}
	
	void ApplyDamage(float damage)
	{
		// Die is reached only when a hit arrives after health is already at or below zero.
		if(health <= 0f)
			Die();
		else if (health >= 0f)
		{
			if (bloodTime <= 0f)
			{
				BloodEffect();
				// Blood effects are throttled so that at most one appears per 0.75 s.
				bloodTime = 0.75f;
			}
			GetComponent<Animator>().SetTrigger("attacked");
			if (health - damage > 0)
				health = health - damage;
			else
				health = 0f;
		}

		// The first hit wakes the unit, which lets Update proceed and enables aiming.
		if (!attacked) {
			attacked = true;
			GetComponent<ArmedEnemyShootingPoint> ().enabled = true;
		}
	}
	
	private void Die()
	{
		// The die flag makes the death sequence run once even though later hits keep calling Die.
		if (!die)
		{
			die = true;
			muzzle.GetComponent<Renderer>().enabled = false;
			GetComponent<AudioSource>().Stop();
			SetSound(dieSound, false, 1f);
			GetComponent<Animator>().SetBool("shoot", false);
			CheckForCameraChanging();
		}
	}
	
	void CreateMuzzle ()
	{
		//instantiate muzzle
		GameObject tempMuzzle = Instantiate(muzzle, muzzlePoint.position, muzzle.transform.rotation);
		Destroy (tempMuzzle, 0.3f);
	}
	
	void CreateBullet(Vector3 targetDir)
	{
		//instantiate bullet and add for to it with shooting direction
		GameObject tempBullet = Instantiate(bullet, origin.position, muzzle.transform.rotation);
		// VelocityChange ignores mass, and targetDir is not normalized, so bullet speed scales
		// with distance. For example, a target 20 units away with force 1 gives 20 units per
		// second.
		tempBullet.GetComponent<Rigidbody>().AddForce(targetDir * force, ForceMode.VelocityChange);
	}

	void SetSound(AudioClip clip, bool isloop, float vol)
	{
		//shoot sounds
		AudioSource _audioSource = GetComponent<AudioSource>();
		_audioSource.clip = clip;
		_audioSource.loop = isloop;
		_audioSource.volume = vol;
		// Checking isPlaying keeps the clip from restarting every frame while it is already
		// playing.
		if (!_audioSource.isPlaying)
		{
			_audioSource.Play();
		}
	}
	
	void CheckForCameraChanging()
	{
		ScriptManager _scriptManager = GameManager.GetComponent<ScriptManager>();
		// Both branches destroy the unit after 5 s. Only the print depends on the kill counts.
		if (_scriptManager.killCount >= _scriptManager.totalKillCount)
		{
			print("Jeet Gae");
			Destroy(gameObject, 5f);
		}
		else
		{
			Destroy(gameObject, 5f);
		}
	}
	
	IEnumerator WaitForChangingCamera(float time)
	{
		// WaitForSeconds uses scaled time. The first step slows the game to 0.6 and shows
		// incomingEffect, and the second restores normal speed and hides it.
		yield return new WaitForSeconds(0.5f);
		LastKilledEffect(0.6f, true, transform);
		yield return new WaitForSeconds(time);
		LastKilledEffect(1f, false, target);
		Destroy(gameObject, 2f);
	}
	
	void LastKilledEffect(float scale, bool active, Transform currentTar)
	{
		Time.timeScale = scale;
		incomingEffect.SetActive(active);
	}
	
	void BloodEffect()
	{
		// The blood effect spawns 0.8 units above the pivot and is removed after 2 s.
		GameObject tempBlood = Instantiate(bloodObj, transform.position + new Vector3(0,0.8f,0),transform.rotation);
		Destroy (tempBlood, 2f);
	}
}
