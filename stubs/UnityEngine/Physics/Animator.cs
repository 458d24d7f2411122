// Stand-in for the engine (not the engine): animator parameters and per-layer states played by Play/CrossFade (no controller asset runs).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal int hash;
		internal float time;
		// The state's tag is taken to be its name.
		public int tagHash => hash;
		public float normalizedTime => time;
		public bool IsName(string name) => Animator.StringToHash(name) == hash;
	}

	public class Animator : Behaviour
	{
		// Value types only, so a copied Animator gets its own state.
		struct Layer
		{
			public int state, next;
			public float time, nextTime, fadeLeft;
			public bool fading;
		}

		Dictionary<int, bool> bools = new Dictionary<int, bool>();
		Dictionary<int, float> floats = new Dictionary<int, float>();
		Dictionary<int, int> ints = new Dictionary<int, int>();
		Dictionary<int, Layer> layers = new Dictionary<int, Layer>();

		public bool applyRootMotion { get; set; }

		// CRC-32 of the UTF-8 bytes, the same hash for parameters, state names and tags.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return unchecked((int)~crc);
		}

		public void SetBool(string name, bool value) { bools[StringToHash(name)] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { return bools.TryGetValue(id, out bool v) && v; }
		// Triggers are bools that stay set until reset.
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { bools[id] = true; }

		public void SetFloat(string name, float value) { floats[StringToHash(name)] = value; }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(StringToHash(name), value, dampTime, deltaTime); }
		// Moves the value toward its target, reaching it over about dampTime.
		public void SetFloat(int id, float value, float dampTime, float deltaTime)
		{
			float current = GetFloat(id);
			floats[id] = dampTime <= 0f ? value : current + (value - current) * Math.Min(1f, deltaTime / dampTime);
		}
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { return floats.TryGetValue(id, out float v) ? v : 0f; }

		public void SetInteger(string name, int value) { ints[StringToHash(name)] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { return ints.TryGetValue(id, out int v) ? v : 0; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			layers.TryGetValue(layerIndex, out Layer l);
			return new AnimatorStateInfo { hash = l.state, time = l.time };
		}
		public bool IsInTransition(int layerIndex) { return layers.TryGetValue(layerIndex, out Layer l) && l.fading; }

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { Play(StringToHash(stateName), layer, normalizedTime); }
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			int index = Math.Max(0, layer);
			layers[index] = new Layer { state = stateNameHash, time = float.IsInfinity(normalizedTime) || float.IsNaN(normalizedTime) ? 0f : normalizedTime };
		}
		// The current state stays, in transition, for the duration (seconds here, as every state lasts 1 s); then the new one is current.
		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) { CrossFade(StringToHash(stateName), transitionDuration, layer, normalizedTime); }
		public void CrossFade(int stateNameHash, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			int index = Math.Max(0, layer);
			float start = float.IsInfinity(normalizedTime) || float.IsNaN(normalizedTime) ? 0f : normalizedTime;
			if (transitionDuration <= 0f) { Play(stateNameHash, index, start); return; }
			layers.TryGetValue(index, out Layer l);
			l.fading = true; l.next = stateNameHash; l.nextTime = start; l.fadeLeft = transitionDuration;
			layers[index] = l;
		}

		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
		public void SetLookAtPosition(Vector3 lookAtPosition) { }
		public void SetLookAtWeight(float weight) { }

		protected internal override void EngineUpdate(float dt)
		{
			foreach (int index in new List<int>(layers.Keys))
			{
				Layer l = layers[index];
				l.time += dt;
				if (l.fading)
				{
					l.nextTime += dt;
					l.fadeLeft -= dt;
					if (l.fadeLeft <= 0f) l = new Layer { state = l.next, time = l.nextTime };
				}
				layers[index] = l;
			}
		}
	}
}
