/*
 * Runs an enemy helicopter that fires bullets at the player and takes damage until it is
 * destroyed. Each frame it casts a ray toward Target, and while that ray hits the Player it counts
 * down to each shot and deals damage. Incoming damage lowers health and shrinks the health bar; at
 * zero, Die pauses the spline path, lets the body fall under gravity and starts HeliDestroy.
 * HeliDestroy uses GP, which Start looks up, and after six seconds removes the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SWS;

public class Shooting : MonoBehaviour
{
    public bool die;
    public bool isHit;
    public GameObject healthBar;
    public float shootingTime = 3f;
    private float shootingtimer = 3f;
    public GameObject DestroyParticle;

    public Transform origin;//to access transform of the origin object

    public Transform Target; // To access the transform of target object or player.

    private float health = 100f;

    public float shootingRange;

    public float bulletForce;

    public MyGameManager GM;

    private Generate_Prisoner GP;

    public GameObject muzzle;

    public GameObject Bullet;

    public GameObject muzzlePoint;
    // Use this for initialization
    void Start()
    {
        GP = GameObject.Find("EnemyGenerator").GetComponent<Generate_Prisoner>();
    }

    // Update is called once per frame
    void Update()
    {
        HeliCopterShooting();
    }

    public void HeliCopterShooting()
    {
        Vector3 origpos = origin.position; //Setting took start from this object position;
        // The ray starts at origin but the direction is measured from this transform, and it is
        // not normalized. The raycast is still capped at shootingRange.
        Vector3 targetDir = Target.position - transform.position;

        Debug.DrawRay(origin.position, targetDir, Color.red);

        RaycastHit hit; // To store ray cast results

        if (Physics.Raycast(origpos, targetDir, out hit, shootingRange))
        {
            print("Hit Transform name " + hit.transform.name);
            if (hit.transform.CompareTag("Player") && !die)
            {

                StartShooting(targetDir);

                // Damage is applied on every frame the player is in sight, separately from the
                // shot timer.
                hit.transform.GetComponent<PlayerHealth>().TakeDamage(1.0f);
            }
        }
    }

    void InstantiatePrefab(GameObject prefab, Transform origins, Vector3 direction)
    {

        GameObject newPrefab = Instantiate(prefab, origins.position, Quaternion.identity);

        if (newPrefab.GetComponent<Rigidbody>())
        {
            // The impulse grows with the unnormalized direction: a target 10 units away with
            // bulletForce 2 gives an impulse of magnitude 20.
            newPrefab.GetComponent<Rigidbody>().AddForce(direction * bulletForce, ForceMode.Impulse);
        }
    }





    private void StartShooting(Vector3 targetDir)
    {
        // The timer only counts down on frames that see the player, and the frame that fires
        // resets it without subtracting time.
        if (shootingtimer <= 0f)
        {
            InstantiatePrefab(Bullet, muzzlePoint.transform, targetDir);
            shootingtimer = shootingTime;
        }
        else
        {
            shootingtimer -= Time.deltaTime;
        }
    }

    // The hero's weapons reach the helicopter as ReceiveDamage.
    void ReceiveDamage(TPSA_Damage dmg)
    {
        EnemyDamage(dmg.Damage);
    }

    public void EnemyDamage(float Damage)
    {
        print("Helicopter ko hit hua");
        if (health > 0f)
        {
            // The check subtracts 20, not Damage. At 30 health, a hit of 5 leaves 25; at 20 or
            // below, any hit sets health to zero.
            if (health - 20f > 0f)
            {
                health -= Damage;
            }
            else
            {
                health = 0f;
            }

            // The bar's height is health / 100, so 50 health gives 0.5.
            healthBar.transform.localScale = new Vector3(1f, health / 100f, 1.52f);

            print("in civil damage");


        }
        // The die flag stops Die from running again on later hits.
        if (health <= 0f && !die)
        {
            Die();
        }
    }

    private void Die()
    {
        if (!die && GetComponent<bl_MiniMapItem>())
        {
            GetComponent<bl_MiniMapItem>().DestroyItem(true);
            print("Destroyed minimap item civillian");
        }

        die = true;

        DestroyParticle.SetActive(true);
        StartCoroutine(HeliDestroy());

        // The splineMove on the grandparent object drives the flight path, so pausing it lets the
        // physics below take over.
        transform.parent.gameObject.transform.parent.gameObject.GetComponent<splineMove>().Pause();
        transform.FindChild("BlastSound").GetComponent<AudioSource>().enabled = true;

        gameObject.GetComponent<Rigidbody>().isKinematic = false;
        gameObject.GetComponent<Rigidbody>().useGravity = true;






        print("Blast");

    }

    IEnumerator HeliDestroy()
    {
        yield return new WaitForSeconds(5f);

        print("HeliDestroyed");
        transform.FindChild("HelicopterIdle").GetComponent<AudioSource>().enabled = false;
        print("DeadCount" + GP.DeadCount + "Prisoner: " + GP.prisonersCount);
        if (GM.CurrentLevel == 10 && GP.DeadCount == GP.prisonersCount)
        {
            // Levels is zero-based, so level 10 is Levels[9].
            if (GM.Levels[GM.CurrentLevel - 1].transform.FindChild("EndPoint"))
            {
                GM.Levels[GM.CurrentLevel - 1].transform.FindChild("EndPoint").gameObject.SetActive(true);
            }
            print("You win by HelipCopter");
        }
        yield return new WaitForSeconds(1.0f);
        Destroy(gameObject);

    }
}
