/*
 * Logs the name of every object that collides with this one.
 */
using UnityEngine;

public class TriggerEnterCheck : MonoBehaviour {

	void Start () 
	{
	}

	
	void Update ()
	{

	}
	
	void OnCollisionEnter(Collision col)
	{
		print(col.gameObject.name);
	}
}
