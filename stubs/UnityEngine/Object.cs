// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Objects keep Unity's rule that a destroyed object compares equal to null and tests false.
	/// Each GameObject made outside asset loading joins the engine's scene list, which Find and tag
	/// lookup search.
	/// </summary>
	public class Object
	{
		string _name;
		internal bool destroyed;
		// A component's name is its GameObject's.
		public string name
		{
			get => this is Component c && c.gameObject != null ? c.gameObject.name : _name;
			set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else _name = value; }
		}

		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null ? b.destroyed : b is null ? a.destroyed : false);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public override string ToString() => name;

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (!(obj is null)) Engine.destroyQueue.Add((obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}
		public static Object Instantiate(Object original) => Engine.Clone(original, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, t => { t.position = position; t.rotation = rotation; });
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep, placeholder, active = true, isAsset;
		public Transform transform { get; }
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			placeholder = asset || StandIn.Building;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			if (!asset) Engine.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			// Only Awake runs on activation in this stub; Unity also sends OnEnable here, and
			// OnDisable when an object is deactivated.
			if (value) Engine.AwakeTree(this);
		}
		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (!StandIn.Building && !isAsset && activeInHierarchy) Engine.Awake(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			var c = components.FirstOrDefault(x => type.IsInstanceOfType(x) && !x.destroyed);
			if (c == null && placeholder && type.Assembly == typeof(GameObject).Assembly && !type.IsAbstract && typeof(Component).IsAssignableFrom(type))
				c = AddComponent(type);
			return c;
		}
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public T GetComponentInChildren<T>() where T : Component
		{
			foreach (var g in Engine.Tree(this)) if (g.activeInHierarchy) { var c = g.components.OfType<T>().FirstOrDefault(x => !x.destroyed); if (c != null) return c; }
			return GetComponent<T>();
		}
		public T[] GetComponentsInChildren<T>() where T : Component =>
			Engine.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(x => !x.destroyed).ToArray();
		public T[] GetComponents<T>() where T : Component => components.OfType<T>().Where(x => !x.destroyed).ToArray();

		public void SendMessage(string methodName) => SendMessage(methodName, null);
		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy) return;
			bool any = false;
			foreach (var c in components.OfType<MonoBehaviour>().ToList())
			{
				var m = Engine.FindMethod(c.GetType(), methodName);
				if (m == null) continue;
				any = true;
				var ps = m.GetParameters();
				// Unlike Unity, a string argument is converted to a non-string parameter's type,
				// for example "3" to an int parameter.
				object[] args = ps.Length == 0 ? null : new[] { value is string s && ps[0].ParameterType != typeof(string) ? Convert.ChangeType(s, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) : value };
				Engine.Call(c, m, args);
			}
			if (!any) StandIn.Print("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			var parts = name.Trim('/').Split('/');
			return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && !g.destroyed && Engine.PathIs(g.transform, parts, parts.Length - 1));
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy && !g.destroyed).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken, started;
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public AudioSource audio => gameObject.audio;
		public Animation animation => gameObject.animation;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Time.time + time });
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);

		public Coroutine StartCoroutine(System.Collections.IEnumerator routine) => Engine.Start(this, routine);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMethod(GetType(), methodName);
			return StartCoroutine((System.Collections.IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
		}
	}
}
