/*
 * While NavAgentMove is disabled, switches to a random one of four RandomIdle animator bools at
 * intervals; once movement is enabled it clears all four and turns this script off.
 */
using System;
using UnityEngine;

public class RandomIdleAnim : MonoBehaviour
{
	private int lastIndex = 1;

	private float currentTime = 5f;

	private void Start()
	{
	}

	private void FixedUpdate()
	{
		if (!gameObject.GetComponent<NavAgentMove>().enabled)
		{
			// currentTime starts at 5, so the first swap comes after about 5 seconds and later
			// ones about 10 seconds apart.
			if (currentTime <= 10f)
			{
				currentTime += Time.fixedDeltaTime;
			}
			else
			{
				currentTime = 0f;
				gameObject.GetComponent<Animator>().SetBool("RandomIdle" + lastIndex, false);
				// Integer Range excludes the upper bound, giving 1 to 4; the same index may
				// repeat.
				lastIndex = UnityEngine.Random.Range(1, 5);
				gameObject.GetComponent<Animator>().SetBool("RandomIdle" + lastIndex, true);
			}
		}
		else
		{
			gameObject.GetComponent<Animator>().SetBool("RandomIdle1", false);
			gameObject.GetComponent<Animator>().SetBool("RandomIdle2", false);
			gameObject.GetComponent<Animator>().SetBool("RandomIdle3", false);
			gameObject.GetComponent<Animator>().SetBool("RandomIdle4", false);
			this.enabled = false;
		}
	}
}
