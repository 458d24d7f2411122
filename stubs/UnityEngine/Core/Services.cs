// Stand-in for the engine's Input, PlayerPrefs, Debug, Screen and Application (not the engine); state comes from the Host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum KeyCode
	{
		Space = 32,
		Alpha1 = 49, Alpha2,
		C = 99, E = 101, G = 103, R = 114, S, W = 119, X,
		LeftShift = 304
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Host.IsHeld(key); }
		public static bool GetKeyDown(KeyCode key) { return Host.down.Contains(key); }
		public static bool GetMouseButton(int button) { return Host.IsHeld(button); }
		public static bool GetMouseButtonDown(int button) { return Host.down.Contains(button); }
		public static bool GetButton(string buttonName) { return Host.IsHeld(buttonName); }
		/// <summary>
		/// An axis the host does not list reads 0 here, where Unity throws an ArgumentException for
		/// an axis not set up in its input settings.
		/// </summary>
		public static float GetAxis(string axisName) { return Host.axes.TryGetValue(axisName, out float v) ? v : 0f; }
		public static Vector3 mousePosition { get { return Host.MousePosition; } }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// The values are kept only in memory for this process, unlike Unity, which saves
		/// PlayerPrefs to disk between runs.
		/// </summary>
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static T Get<T>(string key, T defaultValue) { return values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		/// <summary>
		/// Both overloads draw nothing, unlike Unity, which draws the ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Screen
	{
		public static int width { get { return Host.ScreenWidth; } }
		public static int height { get { return Host.ScreenHeight; } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int sceneIndex;
		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
		protected internal override bool KeepWaiting { get { return !isDone; } }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static NetworkReachability internetReachability { get { return Host.InternetReachability; } }
		public static void LoadLevel(int index) { Host.LoadScene(index); }
		public static AsyncOperation LoadLevelAsync(int index)
		{
			var op = new AsyncOperation { sceneIndex = index };
			Host.loads.Add(op);
			return op;
		}
	}
}
