// Stand-in for Unity's GameObject: name, tag, layer, active state (a parent's counts), components, SendMessage, and Find over the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool scene;        // for a root: whether its hierarchy is in the scene (false for prefabs)
		internal bool activeRaw = true;
		internal int layerRaw;
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, whose tag setter throws a
		/// UnityException for a tag that is not defined.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool scene)
		{
			this.name = name;
			this.scene = scene;
			transform = new Transform();
			transform.go = this;
			components.Add(transform);
			StandIn.objects.Add(this);
		}

		public int layer
		{
			get { return layerRaw; }
			set { if (value < 0 || value > 31) Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]"); else layerRaw = value; }
		}
		public bool activeSelf => activeRaw;
		public bool activeInHierarchy => activeRaw && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool inScene { get { Transform t = transform; while (t.parent != null) t = t.parent; return t.gameObject.scene && !destroyed; } }
		internal bool running => !destroyed && activeInHierarchy && inScene;

		public void SetActive(bool value)
		{
			if (activeRaw == value) return;
			activeRaw = value;
			StandIn.Refresh(this);
		}

		public bool CompareTag(string t) => tag == t;

		// ---- components ----
		public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default; }
		public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in components) if (c is T t) l.Add(t); return l.ToArray(); }
		// The first T on an active object of this hierarchy, depth first.
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default;
			foreach (Component c in components) if (c is T t) return t;
			for (int i = 0; i < transform.childCount; i++)
			{
				T found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			StandIn.Register(c);
			if (c is MonoBehaviour mb) StandIn.UpdateState(mb);
			return c;
		}

		// ---- messages ----
		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			// A destroyed object only logs an error and returns here, unlike Unity, which throws a
			// MissingReferenceException.
			if (destroyed) { Debug.LogError("SendMessage " + methodName + " to a destroyed object"); return; }
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && StandIn.CallMessage(mb, methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		// ---- finding ----
		public static GameObject Find(string name)
		{
			bool absolute = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in StandIn.objects.ToArray())
			{
				if (go.name != parts[parts.Length - 1] || !go.running) continue;
				Transform t = go.transform;
				int i = parts.Length - 2;
				for (; i >= 0; i--)
				{
					t = t.parent;
					if (t == null || t.name != parts[i]) break;
				}
				if (i >= 0 || (absolute && t.parent != null)) continue;
				return go;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, unlike Unity, which throws a
		/// UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var l = new List<GameObject>();
			foreach (GameObject go in StandIn.objects) if (go.tag == tag && go.running) l.Add(go);
			return l.ToArray();
		}
	}
}
