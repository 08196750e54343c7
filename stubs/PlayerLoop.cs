// Stand-in for the Unity engine's player loop: the host (the example or a test) calls it to run
// frames of game time. It calls the scripts' messages by name as Unity does (Awake, OnEnable,
// Start, FixedUpdate, Update, coroutines, OnDisable, OnApplicationPause), clones prefabs and
// destroys objects at the end of the frame. A frame lasts Time.fixedDeltaTime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		private static readonly List<GameObject> scene = new List<GameObject>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<Object> destroyed = new List<Object>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		private static int frame;
		private static double now;

		/// <summary>Empties the scene and sets game time back to zero.</summary>
		public static void Reset()
		{
			foreach (GameObject go in scene) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			scene.Clear();
			coroutines.Clear();
			destroyed.Clear();
			frame = 0;
			now = 0;
			Time.time = 0f;
		}

		/// <summary>Runs one frame: Start where due, FixedUpdate, Update, coroutines, then destroys.</summary>
		public static void Frame()
		{
			frame++;
			now += Time.fixedDeltaTime;
			Time.time = (float)now;
			Time.deltaTime = Time.fixedDeltaTime;
			for (bool due = true; due; ) {
				due = false;
				foreach (Component c in Live()) {
					if (c.on && !c.started) {
						c.started = due = true;
						Send(c, "Start");
					}
				}
			}
			foreach (Component c in Live()) {
				if (c.on && c.started) Send(c, "FixedUpdate");
			}
			foreach (Component c in Live()) {
				if (c.on && c.started) {
					c.Tick();
					Send(c, "Update");
				}
			}
			foreach (Coroutine co in coroutines.ToArray()) {
				if (!co.done && co.frame < frame && now + 1e-4 >= co.due) Advance(co);
			}
			coroutines.RemoveAll(co => co.done);
			foreach (Object o in destroyed.ToArray()) Remove(o);
			destroyed.Clear();
		}

		/// <summary>Runs the frames of the given seconds of game time.</summary>
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / Time.fixedDeltaTime); n > 0; n--) Frame();
		}

		/// <summary>The host pausing or resuming the application.</summary>
		public static void ApplicationPause(bool pause)
		{
			foreach (Component c in Live()) {
				if (c.on) Send(c, "OnApplicationPause", pause);
			}
		}

		internal static void Register(GameObject go) { scene.Add(go); }

		private static IEnumerable<Component> Live()
		{
			return scene.ToArray().SelectMany(go => go.components.ToArray()).Where(c => !c.destroyed);
		}

		internal static IEnumerable<T> All<T>()
		{
			return Live().Where(c => c is T && c.gameObject.activeInHierarchy).Cast<T>();
		}

		internal static T Find<T>() where T : Object { return All<T>().FirstOrDefault(); }

		internal static MethodInfo Method(Type type, string name)
		{
			MethodInfo method;
			if (!methods.TryGetValue((type, name), out method)) {
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				for (Type t = type; method == null && t != null; t = t.BaseType) method = t.GetMethod(name, flags | BindingFlags.DeclaredOnly);
				methods[(type, name)] = method;
			}
			return method;
		}

		// Calls a message if the script has it; as in Unity, an exception is logged and the loop goes on.
		private static void Send(Component c, string message, params object[] args)
		{
			MethodInfo method = Method(c.GetType(), message);
			if (method == null) return;
			try {
				method.Invoke(c, method.GetParameters().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
			}
		}

		/// <summary>Awake on first activation, then OnEnable or OnDisable as the component turns on or off.</summary>
		internal static void Refresh(Component c)
		{
			if (c.destroyed || c.gameObject == null) return;
			bool active = c.gameObject.activeInHierarchy;
			if (active && !c.awoken) {
				c.awoken = true;
				Send(c, "Awake");
			}
			bool on = active && c.isEnabled;
			if (!active) StopCoroutines(c);
			if (on == c.on) return;
			c.on = on;
			Send(c, on ? "OnEnable" : "OnDisable");
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Refresh(c);
			foreach (Transform child in go.transform) RefreshTree(child.gameObject);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		// Runs the coroutine to its next yield: null waits a frame, WaitForSeconds its game time.
		private static void Advance(Coroutine co)
		{
			try {
				co.done = !co.routine.MoveNext();
			} catch (Exception e) {
				Console.Error.WriteLine(e);
				co.done = true;
			}
			co.frame = frame;
			var wait = co.done ? null : co.routine.Current as WaitForSeconds;
			co.due = wait == null ? 0 : now + wait.seconds;
		}

		private static void StopCoroutines(Component c)
		{
			foreach (Coroutine co in coroutines) {
				if (co.owner == c) co.done = true;
			}
		}

		internal static void Destroy(Object o)
		{
			if (o) destroyed.Add(o);
		}

		private static void Remove(Object o)
		{
			if (!o) return;
			var go = o as GameObject;
			if (go == null) {
				var c = (Component)o;
				Kill(c);
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform) Remove(child.gameObject);
			foreach (Component c in go.components.ToArray()) Kill(c);
			if (go.transform.parent) go.transform.parent.children.Remove(go.transform);
			scene.Remove(go);
			go.destroyed = true;
		}

		private static void Kill(Component c)
		{
			if (c.on) {
				c.on = false;
				Send(c, "OnDisable");
			}
			StopCoroutines(c);
			c.destroyed = true;
		}

		// As Unity's serializer leaves them, a new script's public arrays, lists, strings and curves are empty.
		internal static void Serialize(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				Type t = f.FieldType;
				if (f.GetValue(c) != null) continue;
				if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t == typeof(string)) f.SetValue(c, string.Empty);
				else if (t == typeof(AnimationCurve) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		/// <summary>
		/// Instantiate: copies the hierarchy and its components' fields; references into the original
		/// hierarchy point at the copy. A copy of an inactive prefab stays inactive until SetActive(true).
		/// </summary>
		internal static GameObject Clone(GameObject original)
		{
			var map = new Dictionary<object, object>();
			GameObject copy = CloneTree(original, null, map);
			foreach (var pair in map) {
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			}
			RefreshTree(copy);
			return copy;
		}

		private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(parent ? original.name : original.name + "(Clone)") { layer = original.layer };
			go._active = original.activeSelf;
			map[original] = go;
			map[original.transform] = go.transform;
			if (parent) go.transform.SetParent(parent, false);
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localRotation = original.transform.localRotation;
			go.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components) {
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType());
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in original.transform) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		// The engine's own components are copied whole; scripts, by their public fields as Unity serializes them.
		private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsPublic || t.Assembly == typeof(Object).Assembly) f.SetValue(to, Map(f.GetValue(from), map));
				}
			}
		}

		private static object Map(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value == null) return null;
			if (map.TryGetValue(value, out mapped)) return mapped;
			if (value is Array array) {
				var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Map(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType) {
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Map(item, map));
				return copy;
			}
			return value;
		}
	}
}
