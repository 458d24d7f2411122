/*
 * Drives an enemy each frame with a NavMeshAgent: it chases the target while it is between
 * playerRange and maxRange, halts once within playerRange, and sets the Animator's run flag to
 * match.
 */
using UnityEngine;

public class ArmedEnemyShootingPoint : MonoBehaviour
{

    //  how far we wan to stop them away from player and shoot
    public Transform target;
    private NavMeshAgent agent;
    private Animator anim;
    public float playerRange = 4f;

    // max distance to sea player
    public float maxRange = 15f;

    void Start()
    {
        playerRange = GetRandomeRange();
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        if (target)
        {

            // Reload or crouch states on layer 0 skip all movement decisions, so the agent keeps
            // whatever it was doing.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("reload") || anim.GetCurrentAnimatorStateInfo(0).IsName("crouch"))
            {
                return;
            }
            agent = GetComponent<NavMeshAgent>();
            float distance = Vector3.Distance(target.position, transform.position);
            if ((distance > playerRange) && (distance < maxRange))
            {

                agent.SetDestination(target.position);
                agent.Resume();
                GetComponent<Animator>().SetBool("run", true);
            }
            else
            {
                // At maxRange or beyond, neither branch runs, so the agent and run flag keep their
                // last state.
                if (distance <= playerRange)
                {
                    agent.Stop();
                    GetComponent<Animator>().SetBool("run", false);
                }
            }
        }
    }

    float GetRandomeRange()
    {
        return playerRange;
    }


}
