// Stand-in for Unity's player loop (stand-in-only API): steps frames, runs the lifecycle by reflection, Invoke, coroutines, delayed Destroy, 2D triggers; holds the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class StandIn
	{
		public const float FrameTime = 1f / 30f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Component> bodies = new List<Component>();   // Rigidbody2Ds and Collider2Ds
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
		internal static double time;
		internal static int frame;

		/// <summary>Exceptions thrown by game code the stand-in called (logged, as Unity does, and kept here).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>The scene's root objects.</summary>
		public static IEnumerable<GameObject> Roots => objects.Where(g => g.transform.parent == null && g.inScene).ToArray();

		/// <summary>A root object that is not in the scene: a prefab. Its scripts never run.</summary>
		public static GameObject NewPrefab(string name) => new GameObject(name, false);

		/// <summary>Puts prefab roots into the scene as a scene load would: Awake of every active component first, then OnEnable.</summary>
		public static void LoadScene(params GameObject[] roots)
		{
			var list = new List<GameObject>();
			foreach (GameObject r in roots) { r.scene = true; Subtree(r, list); }
			foreach (GameObject go in list)
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.awoken && go.running) { mb.awoken = true; Call(mb, "Awake"); }
			foreach (GameObject go in list) RefreshOne(go);
		}

		/// <summary>Input.GetKeyUp(k) is true during the next Step only.</summary>
		public static void PressKeyUp(KeyCode k) => Input.pending.Add(k);

		/// <summary>From the next Step on, the primary button (a touch) is held or not, at that screen point.</summary>
		public static void Touch(Vector3 screenPoint, bool held) { Input.pendingPosition = screenPoint; Input.pendingHeld = held; }

		/// <summary>Sends OnApplicationPause(paused) to every script in the scene, as going to/back from the background does.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in Behaviours()) CallMessage(mb, "OnApplicationPause", paused);
		}

		/// <summary>Steps frames for that many seconds of (unscaled) frame time.</summary>
		public static void Wait(float seconds)
		{
			int n = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < n; i++) Step();
		}

		/// <summary>One frame.</summary>
		public static void Step()
		{
			frame++;
			time += FrameTime * Time.timeScale;
			Input.up = Input.pending;
			Input.pending = new HashSet<KeyCode>();
			Input.wasHeld = Input.held;
			Input.held = Input.pendingHeld;
			Input.mousePosition = Input.pendingPosition;
			RunDestroys();

			foreach (MonoBehaviour mb in Behaviours())
				if (mb.onEnabled && !mb.started && !mb.destroyed) { mb.started = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.onEnabled && mb.started && !mb.destroyed) Call(mb, "Update");
			RunInvokes();
			RunCoroutines();
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.onEnabled && mb.started && !mb.destroyed) Call(mb, "LateUpdate");
			Physics2D.Step(Time.deltaTime, bodies, contacts);
			RunDestroys();
			Input.up.Clear();
		}

		/// <summary>Destroys every object, the prefabs too (a new scene builds its own), and clears timers, coroutines, Time, input, the layer matrix and the Resources registry; PlayerPrefs reload from their file; the system language is the machine's again.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
			invokes.Clear(); coroutines.Clear(); destroys.Clear(); contacts.Clear(); Exceptions.Clear();
			time = 0; frame = 0;
			Time.timeScale = 1f;
			Input.pending.Clear(); Input.up.Clear();
			Input.held = Input.wasHeld = Input.pendingHeld = false;
			Physics2D.ResetLayers();
			Resources.Clear();
			PlayerPrefs.Reload();
			Application.quitRequested = false;
			Application.systemLanguage = Application.MachineLanguage();
			AudioListener.volume = 1f;
			WWW.requested.Clear();
		}

		// ---------------- lifecycle ----------------
		// Scripts of active scene objects; onEnabled is kept up to date by every state change.
		internal static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.onEnabled || (mb.awoken && !mb.destroyed && mb.gameObject.running)) yield return mb;
		}

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			else if (c is Rigidbody2D || c is Collider2D) bodies.Add(c);
		}

		static void Subtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform c in go.transform.children.ToArray()) Subtree(c.gameObject, list);
		}

		/// <summary>After an active-state, parent or scene change: Awake/OnEnable/OnDisable where the state changed.</summary>
		internal static void Refresh(GameObject root)
		{
			var list = new List<GameObject>();
			Subtree(root, list);
			foreach (GameObject go in list) RefreshOne(go);
		}

		/// <summary>A copy made by Instantiate goes into the scene.</summary>
		internal static void Activate(GameObject root)
		{
			var list = new List<GameObject>();
			Subtree(root, list);
			foreach (GameObject go in list) go.scene = true;
			foreach (GameObject go in list) RefreshOne(go);
		}

		static void RefreshOne(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb) UpdateState(mb);
			if (go.running) return;
			StopCoroutines(go);
			foreach (Component c in go.components) if (c is Collider2D col) col.lost = true;
		}

		internal static void UpdateState(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			if (!mb.awoken && mb.gameObject.running) { mb.awoken = true; Call(mb, "Awake"); }
			bool on = mb.awoken && mb.enabledRaw && mb.gameObject.running && !mb.destroyed;
			if (on == mb.onEnabled) return;
			mb.onEnabled = on;
			Call(mb, on ? "OnEnable" : "OnDisable");
		}

		// ---------------- destroy ----------------
		internal static void ScheduleDestroy(Object obj, float t) => destroys.Add(new KeyValuePair<Object, double>(obj, time + t));

		static void RunDestroys()
		{
			foreach (var d in destroys.ToArray())
				if (d.Value <= time + 1e-6) { destroys.Remove(d); DestroyNow(d.Key); }
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				var list = new List<GameObject>();
				Subtree(go, list);
				foreach (GameObject g in list)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
				foreach (GameObject g in list)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
				foreach (GameObject g in list)
				{
					g.destroyed = true;
					foreach (Component c in g.components) Forget(c);
					objects.Remove(g);
				}
				go.transform.SetParentRaw(null);
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component comp)
			{
				if (comp is MonoBehaviour mb)
				{
					if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
					if (mb.awoken) Call(mb, "OnDestroy");
				}
				Forget(comp);
				comp.gameObject.components.Remove(comp);
			}
			else obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				behaviours.Remove(mb);
				invokes.RemoveAll(i => i.owner == (object)mb);
				StopCoroutines(mb);
			}
			else bodies.Remove(c);
		}

		// ---------------- reflection calls ----------------
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		// Methods of that name, any access, from the most derived class up to (not including) MonoBehaviour.
		static MethodInfo[] Methods(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			var l = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition) l.Add(m);
			return methods[(type, name)] = l.ToArray();
		}

		static object Run(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException ?? e;
				Exceptions.Add(inner);
				Debug.LogError(inner.GetType().Name + ": " + inner.Message + " (" + mb.GetType().Name + "." + m.Name + ")\n" + inner.StackTrace);
				return null;
			}
		}

		/// <summary>Calls a parameterless method by name (lifecycle, Invoke).</summary>
		static readonly Dictionary<(Type, string), MethodInfo> noArg = new Dictionary<(Type, string), MethodInfo>();
		static MethodInfo NoArg(Type type, string name)
		{
			if (!noArg.TryGetValue((type, name), out MethodInfo m))
				noArg[(type, name)] = m = Methods(type, name).FirstOrDefault(x => x.GetParameters().Length == 0);
			return m;
		}

		internal static bool Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = NoArg(mb.GetType(), name);
			if (m == null) return false;
			Run(mb, m, null);
			return true;
		}

		static bool Fits(MethodInfo m, object value)
		{
			Type p = m.GetParameters()[0].ParameterType;
			return value == null ? !p.IsValueType || Nullable.GetUnderlyingType(p) != null : p.IsInstanceOfType(value);
		}

		/// <summary>SendMessage to one script: the method with a fitting argument, else a parameterless one.</summary>
		internal static bool CallMessage(MonoBehaviour mb, string name, object value)
		{
			MethodInfo[] ms = Methods(mb.GetType(), name);
			if (ms.Length == 0) return false;
			foreach (MethodInfo m in ms)
				if (m.GetParameters().Length == 1 && Fits(m, value)) { Run(mb, m, new[] { value }); return true; }
			foreach (MethodInfo m in ms)
				if (m.GetParameters().Length == 0) { Run(mb, m, null); return true; }
			Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + " with argument " + (value == null ? "null" : value.GetType().Name));
			return true;
		}

		// ---------------- Invoke ----------------
		class InvokeEntry { public MonoBehaviour owner; public string method; public double due; public float rate; }

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float rate)
		{
			if (NoArg(mb.GetType(), method) == null)
			{
				Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + method + " couldn't be called.");
				return;
			}
			invokes.Add(new InvokeEntry { owner = mb, method = method, due = time + delay, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string method) => invokes.RemoveAll(i => i.owner == (object)mb && (method == null || i.method == method));

		// Invokes keep running on disabled scripts and inactive objects, as in Unity; destroying the script ends them.
		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.OrderBy(i => i.due).ToArray())
			{
				if (!invokes.Contains(e) || e.due > time + 1e-6) continue;
				if (e.rate < 0) invokes.Remove(e);
				else e.due += e.rate;
				Call(e.owner, e.method);
			}
		}

		// ---------------- coroutines ----------------
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (!mb.gameObject.running)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == (object)mb) { c.done = true; coroutines.Remove(c); }
		}

		static void StopCoroutines(GameObject go)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner.gameObject == (object)go) { c.done = true; coroutines.Remove(c); }
		}

		static void Advance(Coroutine co)
		{
			co.lastFrame = frame;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Exceptions.Add(e);
					Debug.LogError(e.GetType().Name + ": " + e.Message + " (coroutine of " + co.owner.GetType().Name + ")\n" + e.StackTrace);
					more = false;
					co.stack.Clear();
				}
				if (!more)
				{
					if (co.stack.Count > 0) co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				return; // null or WWW (done at once): resume next frame
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.lastFrame == frame) continue;
				Advance(co);
			}
		}
	}
}
