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

		internal bool Holds(float x, float y, BoxCollider2D other = null)
		{
			Vector3 p = transform.position, s = transform.localScale;
			float cx = p.x + offset.x * s.x, cy = p.y + offset.y * s.y;
			float hx = System.Math.Abs(size.x * s.x) / 2, hy = System.Math.Abs(size.y * s.y) / 2;
			if (other == null) return x >= cx - hx && x <= cx + hx && y >= cy - hy && y <= cy + hy;
			Vector3 op = other.transform.position, os = other.transform.localScale;
			float ox = op.x + other.offset.x * os.x, oy = op.y + other.offset.y * os.y;
			float ohx = System.Math.Abs(other.size.x * os.x) / 2, ohy = System.Math.Abs(other.size.y * os.y) / 2;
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
					if (list[i].gameObject != list[j].gameObject && list[i].Holds(0, 0, list[j])) now.Add(new KeyValuePair<BoxCollider2D, BoxCollider2D>(list[i], list[j]));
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
			foreach (var c in pair.Key.gameObject.components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed) PlayerLoop.Send(c, message, pair.Value);
			}
			foreach (var c in pair.Value.gameObject.components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed) PlayerLoop.Send(c, message, pair.Key);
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
