// Stand-in for NGUI's TweenPosition component (not the library): a plain tween moving its transform's localPosition between from and to over duration, in game time.
using UnityEngine;

/// <summary>
/// PlayForward moves localPosition towards <see cref="to"/>, PlayReverse back towards <see cref="from"/>,
/// each starting from where the object stands on the way between them and taking <see cref="duration"/>
/// seconds for the whole way. Driven by Update with Time.deltaTime, so it holds while the object is
/// inactive, the component disabled or time scaled to 0.
/// </summary>
public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;

	// 0 at from, 1 at to.
	float factor;
	// +1 playing forward, -1 playing in reverse, 0 still.
	float direction;

	public void PlayForward() { Play(1f); }

	public void PlayReverse() { Play(-1f); }

	void Play(float dir)
	{
		factor = FactorAtCurrentPosition(dir);
		direction = dir;
	}

	// Where the transform stands along from -> to, as 0..1.
	float FactorAtCurrentPosition(float dir)
	{
		Vector3 way = to - from;
		Vector3 gone = transform.localPosition - from;
		float length2 = way.x * way.x + way.y * way.y + way.z * way.z;
		if (length2 <= 0f)
			return dir > 0f ? 0f : 1f;
		return Mathf.Clamp((gone.x * way.x + gone.y * way.y + gone.z * way.z) / length2, 0f, 1f);
	}

	void Update()
	{
		if (direction == 0f)
			return;
		if (duration > 0f)
			factor += direction * Time.deltaTime / duration;
		else
			factor = direction > 0f ? 1f : 0f;
		bool done = direction > 0f ? factor >= 1f : factor <= 0f;
		factor = Mathf.Clamp(factor, 0f, 1f);
		transform.localPosition = Vector3.Lerp(from, to, factor);
		if (done)
			direction = 0f;
	}
}
