// Stand-in for the Unity engine's 2D physics (box triggers and a point raycast) and touch input,
// whose touches the host sets for each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		/// <summary>The box in the world: its centre and half sizes, scaled by localScale.</summary>
		void Box(out float cx, out float cy, out float hx, out float hy)
		{
			Vector3 p = transform.position, s = transform.localScale;
			cx = p.x + offset.x * s.x;
			cy = p.y + offset.y * s.y;
			hx = System.Math.Abs(size.x * s.x) / 2;
			hy = System.Math.Abs(size.y * s.y) / 2;
		}

		internal bool Holds(float x, float y)
		{
			float cx, cy, hx, hy;
			Box(out cx, out cy, out hx, out hy);
			return x >= cx - hx && x <= cx + hx && y >= cy - hy && y <= cy + hy;
		}

		internal bool Overlaps(BoxCollider2D other)
		{
			float cx, cy, hx, hy, ox, oy, ohx, ohy;
			Box(out cx, out cy, out hx, out hy);
			other.Box(out ox, out oy, out ohx, out ohy);
			return cx - hx < ox + ohx && ox - ohx < cx + hx && cy - hy < oy + ohy && oy - ohy < cy + hy;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics2D
	{
		internal static HashSet<KeyValuePair<BoxCollider2D, BoxCollider2D>> contacts = new HashSet<KeyValuePair<BoxCollider2D, BoxCollider2D>>();

		static List<BoxCollider2D> Colliders()
		{
			var list = new List<BoxCollider2D>();
			foreach (var go in PlayerLoop.objects)
			{
				foreach (var c in go.components)
				{
					if (c is BoxCollider2D && PlayerLoop.Running((Behaviour)c)) list.Add((BoxCollider2D)c);
				}
			}
			return list;
		}

		/// <summary>The first collider, in creation order, whose box holds the point.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			foreach (var c in Colliders())
			{
				if (c.Holds(origin.x, origin.y)) return new RaycastHit2D { collider = c };
			}
			return new RaycastHit2D();
		}

		/// <summary>Sends OnTriggerEnter2D, OnTriggerStay2D and OnTriggerExit2D to both objects of each pair.</summary>
		internal static void Simulate()
		{
			var list = Colliders();
			var now = new HashSet<KeyValuePair<BoxCollider2D, BoxCollider2D>>();
			for (int i = 0; i < list.Count; i++)
			{
				for (int j = i + 1; j < list.Count; j++)
				{
					if (list[i].gameObject != list[j].gameObject && list[i].Overlaps(list[j])) now.Add(new KeyValuePair<BoxCollider2D, BoxCollider2D>(list[i], list[j]));
				}
			}
			foreach (var pair in now) Notify(pair, contacts.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var pair in contacts)
			{
				if (!now.Contains(pair) && PlayerLoop.Running(pair.Key) && PlayerLoop.Running(pair.Value)) Notify(pair, "OnTriggerExit2D");
			}
			contacts = now;
		}

		static void Notify(KeyValuePair<BoxCollider2D, BoxCollider2D> pair, string message)
		{
			Notify(pair.Key.gameObject, message, pair.Value);
			Notify(pair.Value.gameObject, message, pair.Key);
		}

		static void Notify(GameObject target, string message, Collider2D other)
		{
			foreach (var c in target.components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed) PlayerLoop.Send(c, message, other);
			}
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
	}
}
