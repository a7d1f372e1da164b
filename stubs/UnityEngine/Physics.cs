// Stand-in for Unity's 2D physics, plainly: Rigidbody2D velocity moves its object, overlapping BoxCollider2Ds send OnTriggerEnter2D/Exit2D, layers and the collision matrix.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		[NonSerialized] internal bool lost;   // switched off since the last step: its contacts end
		internal virtual Vector2 Extents => Vector2.zero;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 Extents => size;
	}

	public struct LayerMask
	{
		internal static string[] names = new string[32];
		static LayerMask() { Physics2D.ResetLayers(); }
		public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
		/// <summary>Stand-in only: names a layer, as the project's layer settings would.</summary>
		public static void SetLayerName(int layer, string name) { names[layer] = name; }
	}

	public static class Physics2D
	{
		static readonly bool[,] ignored = new bool[32, 32];

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { ignored[layer1, layer2] = ignored[layer2, layer1] = ignore; }

		internal static void ResetLayers()
		{
			Array.Clear(ignored, 0, ignored.Length);
			LayerMask.names = new string[32];
			LayerMask.names[0] = "Default"; LayerMask.names[1] = "TransparentFX"; LayerMask.names[2] = "Ignore Raycast";
			LayerMask.names[4] = "Water"; LayerMask.names[5] = "UI";
		}

		// One physics step: bodies move by their velocity, then trigger overlaps are compared with the last step's.
		internal static void Step(float dt, List<Component> bodies, HashSet<(Collider2D, Collider2D)> contacts)
		{
			var live = new List<Collider2D>();
			foreach (Component c in bodies.ToArray())
			{
				if (!c.gameObject.running) continue;
				if (c is Rigidbody2D rb) c.transform.position += (Vector3)(rb.velocity * dt);
				else if (c is Collider2D col && col.enabledRaw) live.Add(col);
			}

			// Axis-aligned boxes: centre from position + offset, size times the world scale.
			var box = new (Vector3 c, float hx, float hy)[live.Count];
			for (int i = 0; i < live.Count; i++)
			{
				Transform t = live[i].transform;
				Vector3 s = t.lossyScale;
				box[i] = (t.position + Vector3.Scale(s, live[i].offset), Math.Abs(live[i].Extents.x * s.x) / 2, Math.Abs(live[i].Extents.y * s.y) / 2);
			}
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider2D a = live[i], b = live[j];
					if (Math.Abs(box[i].c.x - box[j].c.x) >= box[i].hx + box[j].hx || Math.Abs(box[i].c.y - box[j].c.y) >= box[i].hy + box[j].hy) continue;
					if (a.gameObject == (object)b.gameObject || ignored[a.gameObject.layer, b.gameObject.layer]) continue;
					now.Add(a.id < b.id ? (a, b) : (b, a));
				}

			var exited = contacts.Where(p => !now.Contains(p) || p.Item1.lost || p.Item2.lost).ToList();
			contacts.ExceptWith(exited);
			var entered = now.Where(p => !contacts.Contains(p)).ToList();
			foreach (Collider2D c in live) c.lost = false;
			contacts.Clear();
			contacts.UnionWith(now);
			foreach (var p in exited) { Send(p.Item1, p.Item2, "OnTriggerExit2D"); Send(p.Item2, p.Item1, "OnTriggerExit2D"); }
			foreach (var p in entered) { Send(p.Item1, p.Item2, "OnTriggerEnter2D"); Send(p.Item2, p.Item1, "OnTriggerEnter2D"); }
		}

		// Messages go to the scripts of a receiver that is still active; the other collider may have been switched off meanwhile.
		static void Send(Collider2D to, Collider2D other, string message)
		{
			GameObject go = to.gameObject;
			if (go == null || !go.running) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) StandIn.CallMessage(mb, message, other);
		}
	}
}
