/*
 * Moves a NavMeshAgent either to the point clicked with the mouse or, when police is set, toward
 * FollowObject every frame, and drives the Animator's Walking and AxisY values from the result.
 * Once the agent has stopped within its stopping distance of FollowObject, it turns to face the
 * target and calls Attack on its AIEnemyHit, repeating this on each frame it stays there.
 */
using UnityEngine;

public class NavAgentMove : MonoBehaviour {
	private NavMeshAgent agent;
	public GameObject FollowObject;
	public bool police;
	private Animator anim;
	private AIEnemyHit AIEnemH;
  public GameObject[] Wheels;
	// Use this for initialization
	void Start () {
		agent = GetComponent<NavMeshAgent>();
		anim = GetComponent<Animator>();
		AIEnemH = GetComponent<AIEnemyHit>();
	}
	
	// Update is called once per frame
	void Update () {
    if (!police)
    {
      
      if (Input.GetMouseButtonDown(0))
      {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit))
        {
          agent.SetDestination(hit.point);

        }
      }
    }
    else if (FollowObject)
    {
		agent.SetDestination (FollowObject.transform.position);
    }

		if (FollowObject) {
			// Both checks must hold, so an agent standing still but farther than the stopping
			// distance keeps the walking animation.
			if (agent.velocity.magnitude <= 0f && Vector3.Distance(FollowObject.transform.position,gameObject.transform.position) <=agent.stoppingDistance) {
        if (FollowObject)
        {
          transform.LookAt(FollowObject.transform);

        }
        if (FollowObject.name == "Gangster")
        {
          print("IT IS GANGSTER");
        }
				anim.SetBool("Walking", false);
				anim.SetFloat ("AxisY",0f);
				AIEnemH.Attack();
			}
			else
			{
				anim.SetBool("Walking", true);
				anim.SetFloat ("AxisY",1f);
			}
		}
	
	}
	
}
