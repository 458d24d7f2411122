// Stand-in for the engine's Object (not the engine): names, destroyed-equals-null, Instantiate, Destroy, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string nameValue = "";
		public virtual string name { get { return nameValue; } set { nameValue = value; } }
		internal bool destroyed;

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// This stub shows the bare type name, as in "Cube (GameObject)", while Unity's ToString
		/// shows the namespace-qualified name, as in "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Host.destroyQueue.Add((obj, Time.time + t));
		}

		/// <summary>
		/// This stub marks any object without a warning, while Unity logs that this works only for
		/// root objects; since Load spares only marked roots, a marked child still goes with its
		/// parent.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Found(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = Found(type).ToList();
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}
		static IEnumerable<Object> Found(Type type)
		{
			foreach (GameObject go in Host.ActiveObjects())
			{
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToArray())
					if (type.IsInstanceOfType(c) && !c.destroyed && (!(c is Behaviour b) || b.enabled)) yield return c;
			}
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation); }

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			bool building = Host.building;
			Host.building = true;
			GameObject root = CopyHierarchy(source, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = rotation ?? source.transform.rotation;
			var copied = new Dictionary<object, object>();
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map, copied);
			foreach (var pair in map)
				if (pair.Value is Component c) c.OnEngineCloned();
			Host.building = building;
			Host.Awaken(root, false);
			return map[original];
		}

		static GameObject CopyHierarchy(GameObject from, Dictionary<Object, Object> map)
		{
			var go = new GameObject(from.name) { tag = from.tag, layer = from.layer };
			go.activeSelfValue = from.activeSelfValue;
			map[from] = go;
			map[from.transform] = go.transform;
			go.transform.localPosition = from.transform.localPosition;
			go.transform.localRotation = from.transform.localRotation;
			go.transform.localScale = from.transform.localScale;
			foreach (Component c in from.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				copy.name = go.name;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in from.transform.children)
				CopyHierarchy(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		// Scripts keep what the engine serializes (public fields); the engine's own
		// components keep all their state.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map, Dictionary<object, object> copied)
		{
			bool engine = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					// For scripts this stub also skips private fields marked [SerializeField],
					// while Unity copies them on Instantiate.
					if (!engine && !f.IsPublic) continue;
					if (t == typeof(MonoBehaviour) || t == typeof(Behaviour)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, copied, engine));
				}
			}
			if (from is Behaviour fb) ((Behaviour)to).enabledValue = fb.enabledValue;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, Dictionary<object, object> copied, bool engine)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			// In this stub, references shared by several fields stay shared in the clone, while
			// Unity's serializer stores plain serializable objects by value, so two fields
			// pointing at one object get two separate copies.
			if (copied.TryGetValue(value, out object done)) return done;
			Type type = value.GetType();
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				copied[value] = copy;
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, copied, engine), i);
				return copy;
			}
			if (value is IList list && type.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(type);
				copied[value] = copy;
				foreach (object item in list) copy.Add(CopyValue(item, map, copied, engine));
				return copy;
			}
			if (value is IDictionary dict && type.IsGenericType)
			{
				var copy = (IDictionary)Activator.CreateInstance(type);
				copied[value] = copy;
				foreach (DictionaryEntry e in dict) copy[e.Key] = CopyValue(e.Value, map, copied, engine);
				return copy;
			}
			if (type.IsSerializable)
			{
				object copy = Activator.CreateInstance(type, true);
				copied[value] = copy;
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsNotSerialized) f.SetValue(copy, CopyValue(f.GetValue(value), map, copied, engine));
				return copy;
			}
			return value;
		}
	}
}
