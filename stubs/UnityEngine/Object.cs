// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform, RectTransform): only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static void Destroy(Object obj, float t = 0)
		{
			if (obj != null) PlayerLoop.destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeDouble + t));
		}

		public static void DestroyObject(Object obj, float t = 0) { Destroy(obj, t); }

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, map);
			copy.transform.localPosition = source.transform.position;
			foreach (var pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			if (copy.activeInHierarchy) PlayerLoop.Activate(copy);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			copy.tag = source.tag;
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			Transform from = source.transform, to = copy.transform;
			map[from] = to;
			to.localPosition = from.localPosition;
			to.rotation = from.rotation;
			to.localScale = from.localScale;
			if (from is RectTransform) ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
			foreach (var c in source.components)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType());
				nc.gameObject = copy;
				copy.components.Add(nc);
				if (c is Behaviour) ((Behaviour)nc).enabled = ((Behaviour)c).enabled;
				map[c] = nc;
			}
			foreach (Transform child in from)
			{
				CloneTree(child.gameObject, map).transform.SetParentRaw(to);
			}
			return copy;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object && map.ContainsKey((Object)value)) return map[(Object)value];
			if (value is Array)
			{
				var array = (Array)((Array)value).Clone();
				for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), map), i);
				return array;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				var list = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in (IList)value) list.Add(Remap(item, map));
				return list;
			}
			// Other references, such as plain class instances, are shared with the original here,
			// whereas Unity gives the copy its own serialized copy.
			return value;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var go in PlayerLoop.objects)
			{
				if (!go.activeInHierarchy) continue;
				T found = go.GetComponent<T>();
				if (found != null) return found;
			}
			return null;
		}

		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; }
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			activeSelf = true;
			transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			transform.gameObject = this;
			this.components.Add(transform);
			PlayerLoop.objects.Add(this);
			foreach (var t in components)
			{
				if (t != typeof(RectTransform)) AddComponent(t);
			}
		}

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bool before = activeInHierarchy;
			activeSelf = value;
			if (!before && activeInHierarchy) PlayerLoop.Activate(this);
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
			{
				if (c is T) return (T)(object)c;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (var c in components.ToArray())
			{
				if (c is T) list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (!PlayerLoop.loading && activeInHierarchy) PlayerLoop.Wake(c);
			return c;
		}

		public static GameObject Find(string name)
		{
			foreach (var go in PlayerLoop.objects)
			{
				if (go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			PlayerLoop.Step(c);
			if (!c.done) PlayerLoop.coroutines.Add(c);
			return c;
		}

		public void Invoke(string methodName, float time)
		{
			PlayerLoop.invokes.Add(new KeyValuePair<Coroutine, double>(new Coroutine { owner = this, method = methodName }, Time.timeDouble + time));
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal Func<bool> ready;
		internal bool done;
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		public Transform parent { get; private set; }

		public Vector3 position
		{
			// Parent rotation and scale are ignored here, so world position is just the sum of
			// local offsets, unlike Unity.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

		public void SetParent(Transform p)
		{
			Vector3 world = position;
			SetParentRaw(p);
			position = world;
		}

		internal void SetParentRaw(Transform p)
		{
			if (parent != null) parent.children.Remove(this);
			parent = p;
			if (p != null) p.children.Add(this);
		}

		public void DetachChildren()
		{
			foreach (var child in children.ToArray()) child.SetParent(null);
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}
}
