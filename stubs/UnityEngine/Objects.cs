// Stand-in for the Unity engine (not Unity): objects, components and their lifecycle, only as far as
// the scripts in src/, Game/ and tests/ call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
		internal bool destroyed;

		// As in Unity, a destroyed Object compares equal to null.
		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : (object)a == b;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Destruction takes effect at once in this stub and calls neither OnDisable nor OnDestroy,
		/// while Unity delays it to the end of the frame and calls OnDestroy.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject g)
				g.Kill();
			else
				o.destroyed = true;
		}

		/// <summary>
		/// The cast throws for a component in this stub, while Unity also accepts a component and
		/// keeps its root object.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;

		/// <summary>Enabled components of the given type on active objects of the loaded scenes.</summary>
		public static Object[] FindObjectsOfType(Type type) => GameObject.all.Where(g => g.activeInHierarchy)
			.SelectMany(g => g.GetComponents<Component>()).Where(c => type.IsInstanceOfType(c) && (c as Behaviour)?.enabled != false).ToArray();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static List<GameObject> building;
		internal bool loaded, kept, on;
		readonly List<Component> components = new List<Component>();

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => loaded && !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
			if (building != null)
				building.Add(this);
			else
				loaded = true;
			components.Add(transform = new Transform { gameObject = this, name = name });
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			Refresh();
		}

		/// <summary>
		/// Brings the callbacks down the tree in line with activeInHierarchy: an object that has become
		/// active gives each enabled behaviour Awake once, then OnEnable.
		/// </summary>
		internal void Refresh()
		{
			bool now = activeInHierarchy;
			if (now && !on)
			{
				on = true;
				foreach (var b in GetComponents<Behaviour>().Where(b => b.enabled))
				{
					if (!b.awoke)
					{
						b.awoke = true;
						Engine.Call(b, "Awake");
					}
					if (!activeInHierarchy)
						break;
					Engine.Call(b, "OnEnable");
				}
			}
			on = now && activeInHierarchy;
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Refresh();
		}

		internal void Kill()
		{
			destroyed = true;
			all.Remove(this);
			foreach (var c in components)
				c.destroyed = true;
			foreach (Transform child in transform)
				child.gameObject.Kill();
		}

		/// <summary>
		/// Awake and OnEnable come only when the object next turns active, as at the end of a scene
		/// build, while Unity calls Awake at once on an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this, name = name };
			// A RectTransform takes the place of the Transform, as in Unity.
			if (c is Transform t)
			{
				t.parent = transform.parent;
				transform.parent = null;
				components.Remove(transform);
				transform = t;
			}
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
		internal bool awoke, started;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;

		public Vector3 position { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

		public Transform parent
		{
			get => _parent;
			set
			{
				_parent?.children.Remove(this);
				_parent = value;
				value?.children.Add(this);
			}
		}

		public Transform Find(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);
		public IEnumerator GetEnumerator() => children.GetEnumerator();
	}

	public class RectTransform : Transform
	{
	}
}
