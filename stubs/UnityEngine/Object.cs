// Stand-in for Unity's UnityEngine.Object: name, Instantiate (a hierarchy copy with references redirected), Destroy, and the rule that a destroyed object equals null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal readonly int id = ++nextId;
		internal bool destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }
		public override string ToString() => name + " (" + GetType().FullName + ")";

		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b)
		{
			bool la = Alive(a), lb = Alive(b);
			if (!la || !lb) return la == lb;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);

		// ---- Destroy ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!ReferenceEquals(obj, null)) StandIn.ScheduleDestroy(obj, t); }

		// ---- Find (components of active scene objects) ----
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var l = new List<T>();
			foreach (GameObject go in StandIn.objects.ToArray())
				if (go.running)
				{
					if (go is T g) l.Add(g);
					foreach (Component c in go.components) if (c is T t) l.Add(t);
				}
			return l.ToArray();
		}

		// ---- Instantiate ----
		public static Object Instantiate(Object original) => Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// An asset (sprite, text, sound): a plain copy.
				Object asset = (Object)original.MemberwiseClone();
				typeof(Object).GetField("id", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(asset, ++nextId);
				asset.name = original.name + "(Clone)";
				return asset;
			}

			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyObject(src, map);
			foreach (var pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);
			root.name = src.name + "(Clone)";

			Transform t = root.transform;
			if (position.HasValue)
			{
				t.position = position.Value;
				t.rotation = rotation.Value;
			}
			else
			{
				t.position = src.transform.position;
				t.rotation = src.transform.rotation;
			}
			StandIn.Activate(root);
			return original is Component ? (Object)map[original] : root;
		}

		static GameObject CopyObject(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, false);
			map[src] = go;
			map[src.transform] = go.transform;
			go.tag = src.tag;
			go.layerRaw = src.layer;
			go.activeRaw = src.activeSelf;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = go;
				if (c is Behaviour b) ((Behaviour)copy).enabledRaw = b.enabled;
				go.components.Add(copy);
				StandIn.Register(copy);
				map[c] = copy;
			}
			for (int i = 0; i < src.transform.childCount; i++)
				CopyObject(src.transform.GetChild(i).gameObject, map).transform.SetParentRaw(go.transform);
			return go;
		}

		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Every instance field the component's own classes declare is copied; the engine's base classes are not.
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (t.Namespace == "UnityEngine" && f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					object v = f.GetValue(from);
					if (KeepOwn(v)) continue;
					f.SetValue(to, CopyValue(v, map));
				}
		}

		// Values Unity never copies (dictionaries, sets, delegates, plain non-serialisable objects): the copy keeps its own initial value.
		static bool KeepOwn(object v)
		{
			if (v == null || v is string || v is Object || v is Array || v.GetType().IsValueType) return false;
			if (IsList(v.GetType())) return false;
			return !IsSerializableClass(v.GetType());
		}

		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		static bool IsSerializableClass(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out object mapped)) return mapped;
			if (v is Object || v is string || v.GetType().IsValueType) return v;
			if (v is Array md && md.Rank > 1)
			{
				// Unity does not serialise multi-dimensional arrays: the copy gets a fresh one.
				int[] lengths = new int[md.Rank];
				for (int r = 0; r < md.Rank; r++) lengths[r] = md.GetLength(r);
				return Array.CreateInstance(md.GetType().GetElementType(), lengths);
			}
			if (v is Array a)
			{
				var na = (Array)a.Clone();
				map[v] = na;
				Type et = a.GetType().GetElementType();
				if (!et.IsValueType && et != typeof(string))
					for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (IsList(v.GetType()))
			{
				var nl = (IList)Activator.CreateInstance(v.GetType());
				map[v] = nl;
				foreach (object item in (IList)v) nl.Add(CopyValue(item, map));
				return nl;
			}
			if (IsSerializableClass(v.GetType()))
			{
				object c = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
				// Through the map, a list or class object reached from two fields comes out as one
				// shared copy, and a null field stays null. Unity's serialiser, without
				// SerializeReference, gives each field its own copy and fills a null
				// serialisable-class field with a new instance.
				map[v] = c;
				for (Type t = v.GetType(); t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Fields))
						if (!f.FieldType.IsValueType) f.SetValue(c, CopyValue(f.GetValue(v), map));
				return c;
			}
			return v;
		}
	}
}
