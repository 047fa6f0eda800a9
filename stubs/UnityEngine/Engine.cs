// Stand-in for the Unity engine: the runtime behind the object model (frame loop, lifecycle, Invoke,
// coroutines, destruction, cloning, scene loading) and StandIn, the hooks the player drives it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Hooks for the player and the tests (not part of Unity).</summary>
	public static class StandIn
	{
		/// <summary>Where printed lines go (console by default; the tests capture them).</summary>
		public static Action<string> Sink = Console.WriteLine;
		public static void Print(string line) => Sink(line);

		/// <summary>Builds a scene by name (set by the player); called when a level load falls due.</summary>
		public static Action<string> SceneBuilder = name => { };

		/// <summary>Gives a prefab placeholder just loaded from PATH the parts its callers find in it (set by a scene).</summary>
		public static Action<string, GameObject> Prefab = (path, prefab) => { };

		/// <summary>A part (child) named NAME of the prefab placeholder PREFAB.</summary>
		public static GameObject Part(GameObject prefab, string name)
		{
			var g = new GameObject(name, true);
			g.transform.parent = prefab.transform;
			return g;
		}

		/// <summary>True while the player builds a scene: objects made are placeholders and Awake waits.</summary>
		internal static bool Building;

		/// <summary>Every object of the scene (active or not), in the order they were made.</summary>
		public static IEnumerable<GameObject> Objects => Engine.objects.ToList();

		/// <summary>Runs one frame.</summary>
		public static void Frame() => Engine.Frame();

		/// <summary>Ends the frame now if a level load is due: a button press is handled during a frame and the
		/// load it asks for comes at that frame's end, before any other Update.</summary>
		public static void LoadDueLevel() { if (Engine.pendingLevel != null) Engine.LoadLevel(); }

		/// <summary>Drops every object, timer, key and setting of the engine (a fresh start).</summary>
		public static void Reset()
		{
			Engine.objects.Clear(); Engine.destroyQueue.Clear(); Engine.invokes.Clear(); Engine.coroutines.Clear();
			Engine.pendingLevel = null; Application.loadedLevelName = null;
			Time.time = 0;
			Screen.width = 1366; Screen.height = 768; Screen.showCursor = true; Screen.sleepTimeout = 0;
			Event.current = new Event();
			Input.Reset(); GUI.Reset(); PlayerPrefs.values = null;
			Random.rng = Random.Make();
			Physics.gravity = new Vector3(0, -9.81f, 0);
		}

		/// <summary>Builds scene NAME with BUILD: the whole scene is made first (with a main camera), then the
		/// still-empty public Unity-object fields get placeholders named after the field, then Awake runs.</summary>
		public static void Build(string name, Action build)
		{
			Application.loadedLevelName = name;
			Building = true;
			try
			{
				var cam = new GameObject("Main Camera") { tag = "MainCamera" };
				cam.AddComponent<Camera>();
				cam.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, -10);
				build?.Invoke();
				foreach (var c in Engine.objects.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(c => c.GetType().Assembly != typeof(StandIn).Assembly).ToList())
					FillFields(c);
			}
			finally { Building = false; }
			foreach (var g in Engine.objects.ToList()) Engine.AwakeTree(g);
		}

		static void FillFields(MonoBehaviour c)
		{
			foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				var t = f.FieldType;
				var et = t.IsSZArray ? t.GetElementType() : t;
				if ((et != typeof(GameObject) && !typeof(Component).IsAssignableFrom(et)) || et.IsAbstract) continue;
				var v = f.GetValue(c);
				if (t.IsSZArray)
				{
					var arr = (Array)v;
					if (arr != null && arr.Length > 0) continue;
					arr = Array.CreateInstance(et, 1);
					arr.SetValue(Placeholder(f.Name, et), 0);
					f.SetValue(c, arr);
				}
				else if (v == null) f.SetValue(c, Placeholder(f.Name, et));
			}
		}

		static object Placeholder(string name, Type t)
		{
			var g = new GameObject(name);
			return t == typeof(GameObject) ? g : (object)g.GetComponent(t);
		}
	}

	static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static string pendingLevel;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal class Invocation { public MonoBehaviour target; public string method; public float due; }

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = m;
		}

		internal static object Call(object target, MethodInfo m, object[] args = null)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
		}

		internal static void Report(Exception e)
		{
			var at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
			StandIn.Print("exception: " + e.GetType().Name + ": " + e.Message + (at == null ? "" : " " + at));
		}

		static object Message(Component c, string name)
		{
			var m = FindMethod(c.GetType(), name);
			return m == null || m.GetParameters().Length > 0 ? null : Call(c, m);
		}

		internal static void Awake(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			if (c is MonoBehaviour) Message(c, "Awake");
		}

		internal static void AwakeTree(GameObject go)
		{
			if (StandIn.Building) return;
			foreach (var g in Tree(go).ToList())
				if (g.activeInHierarchy) foreach (var c in g.components.ToList()) Awake(c);
		}

		internal static IEnumerable<GameObject> Tree(GameObject go) =>
			new[] { go }.Concat(go.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));

		internal static bool PathIs(Transform t, string[] parts, int i) =>
			t.gameObject.name == parts[i] && (i == 0 || (t.parent != null && PathIs(t.parent, parts, i - 1)));

		static bool Live(MonoBehaviour b) => !b.destroyed && !b.gameObject.destroyed && b.gameObject.activeInHierarchy;

		internal static void Frame()
		{
			Input.BeginFrame();
			var all = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled && b.awoken).ToList();
			foreach (var b in all.Where(b => !b.started))
			{
				b.started = true;
				if (Live(b) && Message(b, "Start") is IEnumerator e) Start(b, e);
			}
			foreach (var b in all) if (Live(b) && b.enabled) Message(b, "Update");
			foreach (var i in invokes.Where(i => i.due <= Time.time + 1e-4f).ToList())
			{
				invokes.Remove(i);
				if (Live(i.target)) { var m = FindMethod(i.target.GetType(), i.method); if (m != null) Call(i.target, m); }
			}
			foreach (var c in coroutines.ToList()) if (Live(c.owner)) Step(c); else coroutines.Remove(c);
			foreach (var r in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToList()) r.Tick();
			GUI.BeginFrame();
			foreach (var b in all) if (Live(b) && b.enabled) Message(b, "OnGUI");
			GUI.EndFrame();
			foreach (var d in destroyQueue.Where(d => d.due <= Time.time + 1e-4f).ToList()) { destroyQueue.Remove(d); DestroyNow(d.obj); }
			Time.time += Time.deltaTime;
			if (pendingLevel != null) LoadLevel();
		}

		internal static void LoadLevel()
		{
			var name = pendingLevel;
			pendingLevel = null;
			foreach (var g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
			destroyQueue.Clear();
			GUI.Reset();
			StandIn.Print("scene: " + name);
			StandIn.SceneBuilder(name);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (var g in Tree(go).ToList())
				{
					g.destroyed = true;
					foreach (var c in g.components) c.destroyed = true;
					objects.Remove(g);
				}
				go.transform.parent?.children.Remove(go.transform);
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else
			{
				obj.destroyed = true;
				if (obj is Component c) c.gameObject.components.Remove(c);
			}
		}

		// Coroutines run to their first yield at once, then resume each frame after Update.
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			if (c.wait != null && !c.wait()) return;
			c.wait = null;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more) { c.done = true; coroutines.Remove(c); return; }
			switch (c.routine.Current)
			{
				case WaitForSeconds w: var due = Time.time + w.seconds - 1e-4f; c.wait = () => Time.time >= due; break;
				// frames run faster than real time: the frame after a request (a WWW, or a stand-in's task) waits for the reply
				case WWW w: c.wait = Reply(w.task); break;
				case System.Threading.Tasks.Task t: c.wait = Reply(t); break;
				case Coroutine inner: c.wait = () => inner.done; break;
				case IEnumerator e: var n = Start(c.owner, e); c.wait = () => n.done; break;
			}
		}

		static Func<bool> Reply(System.Threading.Tasks.Task t) => () => System.Threading.SpinWait.SpinUntil(() => t.IsCompleted, 15000) || true;

		// Instantiate: copies the object's tree with its components; references inside the tree point to the copies.
		internal static Object Clone(Object original, Action<Transform> place)
		{
			if (!(original is GameObject) && !(original is Component)) return (Object)original.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
			var src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			var copy = CloneTree(src, map);
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList()) CopyFields(pair.Key, pair.Value, map);
			copy.name = src.name + "(Clone)";
			place?.Invoke(copy.transform);
			AwakeTree(copy);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name, false) { tag = src.tag, active = src.active, placeholder = src.placeholder };
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (var c in src.components.Where(c => !(c is Transform)))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (var t in src.transform.children)
			{
				var child = CloneTree(t.gameObject, map).transform;
				child.parent = g.transform;
				child.localPosition = t.localPosition; child.localRotation = t.localRotation; child.localScale = t.localScale;
			}
			return g;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			switch (v)
			{
				case null: return null;
				case Material m: return m.Copy();
				case Array a when !a.GetType().GetElementType().IsValueType && a.Rank == 1:
					var na = (Array)a.Clone();
					for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
					return na;
				case Object o: return map.TryGetValue(o, out var n) ? n : o;
				default: return v;
			}
		}
	}
}
