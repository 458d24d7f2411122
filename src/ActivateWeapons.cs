/*
 * Disables this object's box collider when a Player-tagged collider enters its trigger.
 */
using UnityEngine;


public class ActivateWeapons : MonoBehaviour {
    public MyGameManager GM;

    void Start () 
	{
    }


    void OnTriggerEnter(Collider col)
	{	


         if(col.tag == "Player")
		{
         GetComponent<BoxCollider>().enabled = false;
       
		}
    }
}
