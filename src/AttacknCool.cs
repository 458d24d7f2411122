/*
 * Enemy-side trigger that toggles the root EnemyBaseFight's follow-and-attack state as the player
 * enters and leaves, widening the agent's stopping distance on entry and restoring it on exit;
 * canAttack pairs each exit with an earlier entry.
 */
using UnityEngine;

public class AttacknCool : MonoBehaviour
{


	
    EnemyBaseFight EBF;   
    int Cooltime = 15;   
    bool  canAttack = true;

    void FixedUpdate()
    {
    }

    // Use this for initialization
    void Start()
    {
        EBF = transform.root.GetComponent<EnemyBaseFight>();

    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "MyPlayer" && canAttack)
        {

            EBF.FollowNAttack();
            // Integer Random.Range excludes the upper bound, so this picks a stopping distance
            // from 6 to 9.
            EBF.nma.stoppingDistance = Random.Range(6,10);
            canAttack = false;
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.tag == "MyPlayer" && !canAttack)
        {

            EBF.FollowNAttack();
            EBF.nma.stoppingDistance = 1.5f;
            canAttack = true;
        }
    }

}
