// Stand-in for the engine's Component, Behaviour and MonoBehaviour (not the engine): scripts, coroutines, Invoke.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken;
		public override string name { get { return gameObject != null ? gameObject.name : base.name; } set { if (gameObject != null) gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		/// <summary>
		/// Component.tag has only a getter in this stub, while Unity's Component.tag can also be
		/// set.
		/// </summary>
		public string tag { get { return gameObject.tag; } }

		// Hooks for the engine's own components; the Host calls them.
		protected internal virtual void EngineAwake() { }
		protected internal virtual void EngineUpdate(float deltaTime) { }
		protected internal virtual void EngineFixedUpdate(float fixedDeltaTime) { }
		protected internal virtual void OnEngineCloned() { }

		public bool CompareTag(string tag) { return gameObject.tag == tag; }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { gameObject.SendMessageUpwards(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;
		public virtual bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (this is MonoBehaviour mb && awoken && gameObject.activeInHierarchy) Host.Call(mb, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>
		/// This stub does not check whether the object is active, so the routine runs up to its
		/// first yield even on an inactive object; Unity refuses with an error and does not start
		/// it.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var routine = Host.Find(GetType(), methodName, value != null)?.Invoke(this, value != null ? new[] { value } : null) as IEnumerator;
			if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Host.StartCoroutine(this, routine);
		}
		public void StopAllCoroutines() { Host.StopCoroutines(c => c.owner == this); }

		public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Invocation { owner = this, methodName = methodName, at = Time.time + time }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.invokes.Add(new Host.Invocation { owner = this, methodName = methodName, at = Time.time + time, repeat = repeatRate }); }

		public static void print(object message) { Debug.Log(message); }
	}
}
