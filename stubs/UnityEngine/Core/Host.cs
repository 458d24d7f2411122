// Not engine API: the host's part (what the engine and its scene files do), for the example and the tests to drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// These are plain writable fields that Frame and Reset advance and reset, while Unity's
		/// time, deltaTime and frameCount are read-only properties.
		/// </summary>
		public static float time, deltaTime;
		public static float fixedDeltaTime = 0.02f, timeScale = 1f;
		public static int frameCount;
	}

	public class YieldInstruction
	{
		protected internal virtual bool KeepWaiting { get { return false; } }
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal float resumeAt;
		internal int yieldedFrame;
		internal bool done;
		protected internal override bool KeepWaiting { get { return !done; } }
	}

	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static bool building;
		internal static int? pendingScene;
		static float fixedTime;
		internal class Invocation { public MonoBehaviour owner; public string methodName; public float at, repeat; }

		public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
		public static NetworkReachability InternetReachability = NetworkReachability.NotReachable;
		public static string ResourcesPath = "Resources";
		public static int ScreenWidth = 1280, ScreenHeight = 720;
		public static readonly List<(Rect rect, Texture texture)> GuiDraws = new List<(Rect, Texture)>();

		// Input state: held keys and buttons, and what went down this frame.
		internal static readonly HashSet<object> held = new HashSet<object>(), taps = new HashSet<object>();
		internal static HashSet<object> down = new HashSet<object>(), frameTaps = new HashSet<object>(), wasHeld = new HashSet<object>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 MousePosition;
		public static void Hold(KeyCode key, bool on) { Set(key, on); }
		public static void Press(KeyCode key) { taps.Add(key); }
		public static void SetButton(string name, bool on) { Set(name, on); }
		public static void PressButton(string name) { taps.Add(name); }
		public static void SetMouseButton(int button, bool on) { Set(button, on); }
		public static void PressMouseButton(int button) { taps.Add(button); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		static void Set(object input, bool on) { if (on) held.Add(input); else held.Remove(input); }
		internal static bool IsHeld(object input) { return held.Contains(input) || frameTaps.Contains(input); }

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); loads.Clear();
			held.Clear(); taps.Clear(); down.Clear(); frameTaps.Clear(); wasHeld.Clear(); axes.Clear(); GuiDraws.Clear();
			pendingScene = null; building = false; fixedTime = 0;
			MousePosition = Vector3.zero;
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f; Time.frameCount = 0;
		}

		// Builds objects the way a scene file would: Awake comes once every field is set.
		public static void Build(Action builder)
		{
			bool was = building;
			building = true;
			try { builder(); }
			finally { building = was; }
			if (!building) foreach (GameObject go in objects.ToArray()) Awaken(go, false);
		}
		public static void MakePrefab(GameObject go) { go.isPrefab = true; go.transform.SetParent(null, true); }
		public static void LoadScene(int index) { pendingScene = index; }
		public static void Load(int index)
		{
			pendingScene = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.isPrefab && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			Application.loadedLevel = index;
			if (!Scenes.TryGetValue(index, out Action builder)) throw new ArgumentException("Scene " + index + " has no builder");
			Build(builder);
		}

		public static void Run(float seconds, float dt = 1f / 60f)
		{
			for (float t = 0; t < seconds - 1e-5f; t += dt) Frame(dt);
		}

		public static void Frame(float dt = 1f / 60f)
		{
			Time.frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			frameTaps = new HashSet<object>(taps);
			taps.Clear();
			down = new HashSet<object>(frameTaps.Concat(held).Where(i => !wasHeld.Contains(i)));

			RunStarts();
			fixedTime += Time.deltaTime;
			// This catch-up loop has no cap, so a long frame runs every fixed step it owes; Unity
			// limits the catch-up with Time.maximumDeltaTime.
			while (fixedTime >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedTime -= Time.fixedDeltaTime;
				float frameDelta = Time.deltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each(mb => mb.started, "FixedUpdate", c => c.EngineFixedUpdate(Time.fixedDeltaTime));
				Physics.Simulate(Time.fixedDeltaTime);
				Time.deltaTime = frameDelta;
			}
			Each(mb => mb.started, "Update", c => c.EngineUpdate(Time.deltaTime));
			RunCoroutines();
			Each(mb => mb.started, "LateUpdate", null);
			GuiDraws.Clear();
			// This stub calls OnGUI once per frame, while Unity calls it once per GUI event, which
			// means at least a layout pass and a repaint pass each frame.
			Each(mb => mb.started, "OnGUI", null);

			foreach (var d in destroyQueue.ToArray())
				if (d.at <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.obj); }
			foreach (AsyncOperation op in loads.ToArray())
				if (op.allowSceneActivation) { loads.Remove(op); pendingScene = op.sceneIndex; op.isDone = true; }
			if (pendingScene.HasValue) Load(pendingScene.Value);
			wasHeld = new HashSet<object>(held.Concat(frameTaps));
		}

		internal static IEnumerable<GameObject> ActiveObjects() { return objects.Where(g => g.activeInHierarchy).ToArray(); }

		static void Each(Func<MonoBehaviour, bool> ready, string message, Action<Component> engine)
		{
			foreach (GameObject go in ActiveObjects())
				foreach (Component c in go.components.ToArray())
				{
					if (c.destroyed || !go.activeInHierarchy || (c is Behaviour b && !b.enabled)) continue;
					if (c is MonoBehaviour mb) { if (ready(mb)) Call(mb, message, null, false); }
					else engine?.Invoke(c);
				}
		}

		static void RunStarts()
		{
			foreach (GameObject go in ActiveObjects())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && !mb.started && mb.enabled && !mb.destroyed && go.activeInHierarchy)
					{
						mb.started = true;
						Call(mb, "Start", null, false);
					}
		}

		internal static void Awaken(GameObject go, bool enabling)
		{
			if (building || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !go.activeInHierarchy) continue;
				bool first = !c.awoken;
				c.awoken = true;
				if (first) c.EngineAwake();
				if (!(c is MonoBehaviour mb)) continue;
				if (first) Call(mb, "Awake", null, false);
				if ((first || enabling) && mb.enabled && !mb.destroyed) Call(mb, "OnEnable", null, false);
			}
			foreach (Transform child in go.transform.children.ToArray()) Awaken(child.gameObject, enabling);
		}

		internal static void Deactivated(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken)
				{
					StopCoroutines(r => r.owner == mb);
					if (mb.enabled) Call(mb, "OnDisable", null, false);
				}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivated(child.gameObject);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				go.transform.SetParent(null, true);
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform on its own is silently ignored in this stub, while Unity
				// logs an error telling the caller to destroy the GameObject instead.
				if (c is Transform) return;
				if (c is MonoBehaviour mb)
				{
					StopCoroutines(r => r.owner == mb);
					invokes.RemoveAll(i => i.owner == mb);
					// This stub sends only OnDestroy, while Unity first sends OnDisable to an
					// enabled script on an active object and then sends OnDestroy.
					if (mb.awoken) Call(mb, "OnDestroy", null, false);
				}
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		// Messages are found by name whatever their access, on the script's class or its bases.
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		internal static MethodInfo Find(Type type, string name, bool withArgument)
		{
			if (methods.TryGetValue((type, name, withArgument), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= (withArgument ? 1 : 0)).ToArray();
				found = candidates.OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
			}
			return methods[(type, name, withArgument)] = found;
		}

		internal static bool Call(MonoBehaviour mb, string name, object value, bool sendMessage)
		{
			MethodInfo m = Find(mb.GetType(), name, sendMessage);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type p = ps[0].ParameterType;
				object arg = value;
				if (arg == null) arg = p.IsValueType ? Activator.CreateInstance(p) : null;
				else if (!p.IsInstanceOfType(arg) && arg is IConvertible) arg = p.IsEnum ? Enum.ToObject(p, arg) : Convert.ChangeType(arg, p);
				args = new[] { arg };
			}
			try
			{
				object result = m.Invoke(mb, args);
				if (result is IEnumerator routine) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
			}
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}
		internal static void StopCoroutines(Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines.Where(c => which(c)).ToArray()) { c.done = true; coroutines.Remove(c); }
		}

		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
					moved = false;
					c.stack.Clear();
				}
				if (!moved)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); }
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitingOn = yielded;
				c.yieldedFrame = Time.frameCount;
				if (yielded is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				return;
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
				bool ready = c.waitingOn is WaitForSeconds ? Time.time >= c.resumeAt - 1e-5f
					: c.waitingOn is YieldInstruction y ? !y.KeepWaiting
					: Time.frameCount > c.yieldedFrame;
				if (ready) Step(c);
			}
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.at > Time.time + 1e-5f || !invokes.Contains(i)) continue;
				if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
				if (!i.owner.destroyed) Call(i.owner, i.methodName, null, false);
			}
		}
	}
}
