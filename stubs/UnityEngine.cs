// Stand-in for the Unity engine: objects, components and the hierarchy of a scene.
// Not Unity's code: written from what the project's scripts call; PlayerLoop runs it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// As in Unity, a destroyed object compares equal to null and is false.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aLive = a, bLive = b;
			return aLive && bLive ? ReferenceEquals(a, b) : aLive == bLive;
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { PlayerLoop.Destroy(obj); }

		/// <summary>
		/// Only a GameObject can be cloned here: passing a component throws an
		/// InvalidCastException, whereas Unity clones the component's GameObject and returns the
		/// matching component of the copy.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object { return (T)(Object)PlayerLoop.Clone((GameObject)(Object)original); }

		public static T FindObjectOfType<T>() where T : Object { return PlayerLoop.Find<T>(); }
	}

	public class Component : Object
	{
		// Lifecycle state kept by PlayerLoop.
		internal bool awoken, started, on;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal virtual bool isEnabled { get { return true; } }
		internal virtual void Tick() { }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t; t = t.parent) {
				T found = t.gameObject.activeInHierarchy ? t.GetComponent<T>() : default(T);
				if (found != null) return found;
			}
			return default(T);
		}
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled {
			get { return _enabled; }
			set { _enabled = value; PlayerLoop.Refresh(this); }
		}

		internal override bool isEnabled { get { return _enabled; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var method = PlayerLoop.Method(GetType(), methodName);
			object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
			return StartCoroutine((IEnumerator)method.Invoke(this, args));
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double due;
		internal int frame;
		internal bool done;
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool _active = true;

		/// <summary>
		/// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error
		/// otherwise.
		/// </summary>
		public int layer { get; set; }
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			PlayerLoop.Register(this);
		}

		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			_active = value;
			PlayerLoop.RefreshTree(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			var c = (T)Activator.CreateInstance(typeof(T));
			PlayerLoop.Serialize(c);
			Attach(c);
			PlayerLoop.Refresh(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) {
				if (c is T found) return found;
			}
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		private void Collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) {
				if (c is T found) list.Add(found);
			}
			foreach (Transform child in transform) child.gameObject.Collect(list, includeInactive);
		}
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		private Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get { return _parent; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 position {
			get { return _parent ? _parent.TransformPoint(localPosition) : localPosition; }
			set { localPosition = _parent ? _parent.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation {
			get { return _parent ? _parent.rotation * localRotation : localRotation; }
			set { localRotation = _parent ? Quaternion.Inverse(_parent.rotation) * value : value; }
		}

		internal Vector3 lossyScale { get { return _parent ? Vector3.Scale(_parent.lossyScale, localScale) : localScale; } }

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 r = localPosition + localRotation * Vector3.Scale(localScale, p);
			return _parent ? _parent.TransformPoint(r) : r;
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if (_parent) p = _parent.InverseTransformPoint(p);
			return Vector3.Divide(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
		}

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (_parent) _parent.children.Remove(this);
			_parent = parent;
			if (parent) parent.children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				localScale = parent ? Vector3.Divide(scale, parent.lossyScale) : scale;
			}
			PlayerLoop.RefreshTree(gameObject);
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.World) rotation = Quaternion.Euler(eulers) * rotation;
			else localRotation = localRotation * Quaternion.Euler(eulers);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 forward = worldPosition - position;
			if (forward.magnitude > 1e-6f) rotation = Quaternion.LookRotation(forward, Vector3.up);
		}
	}
}
