using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Player
{
	/// <summary>Plays the host's part: the scene table, the frame loop and the typed commands.
	/// The console program and the tests both drive the game through it.</summary>
	public class Host
	{
		// Scene methods: static methods marked [Scene("Name")] anywhere in the player.
		static readonly Dictionary<string, MethodInfo> scenes = typeof(Host).Assembly.GetTypes()
			.SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(m => m.GetCustomAttribute<SceneAttribute>() != null)
			.ToDictionary(m => m.GetCustomAttribute<SceneAttribute>().Name);
		static readonly string[] managers = { "GUIMANAGER", "GAMEMANAGER", "EDITORMANAGER" };
		static GameServer.Server server;

		/// <summary>Where board cell X,Y shows on the screen, for a scene whose board camera moves (set by the scene
		/// when it is built; otherwise cell X,Y is at (X*64+32, Y*64+32)).</summary>
		public static Func<float, float, Vector2> CellOnScreen;

		/// <summary>Cell X,Y on the screen where the camera's corner is at (BasePosX, BasePosY), zoomed out by 4/3 or 2
		/// (the editor and the RPG and rogue boards: cells centred on (64X, 64Y)).</summary>
		public static Vector2 ThroughBasePos(float x, float y) => Through(new Vector3(GlobalData.BasePosX, GlobalData.BasePosY, 0), x, y);

		/// <summary>Board point (64X, 64Y) on the screen where the camera's corner is at CORNER, zoomed out by 4/3 or 2.</summary>
		public static Vector2 Through(Vector3 corner, float x, float y)
		{
			float zoom = new[] { 1f, 1.333f, 2f }[GlobalData.zoomState];
			return new Vector2((x * 64 - corner.x) / zoom, (y * 64 - corner.y) / zoom);
		}

		/// <summary>Frames run after each command, so that presses, messages and scene loads take effect.</summary>
		const int FramesPerCommand = 2;

		/// <summary>Starts the stand-in game server, loads the saved profile and the first scene.</summary>
		public void Start(string scene)
		{
			server?.Stop();
			server = new GameServer.Server();
			server.Start();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
			StandIn.SceneBuilder = Build;
			LoadLevelo.LoadPlayerPrefs();
			Application.LoadLevel(scene);
			Frames(1 + FramesPerCommand);
		}

		static void Frames(int n)
		{
			for (int i = 0; i < n; i++) StandIn.Frame();
		}

		static void Build(string name)
		{
			scenes.TryGetValue(name, out var m);
			if (m == null) StandIn.Print("(scene " + name + " is not in the player: an empty scene)");
			CellOnScreen = null;
			StandIn.Build(name, m == null ? null : () => m.Invoke(null, null));
		}

		/// <summary>Runs one command line; false when it was "quit".</summary>
		public bool Run(string line)
		{
			var a = Split(line);
			if (a.Count == 0) return true;
			string Rest(int i) => string.Join(" ", a.Skip(i));
			float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
			int frames = FramesPerCommand;
			try
			{
				switch (a[0])
				{
					case "send":
						var target = a.Count > 2 ? GameObject.Find(a[1]) : null;
						int at = target == null ? 1 : 2;
						(target ?? Manager())?.SendMessage(a[at], a.Count > at + 1 ? Rest(at + 1) : null);
						StandIn.LoadDueLevel();
						break;
					case "key": Input.Tap(Key(a[1])); break;
					case "hold": Input.Press(Key(a[1])); break;
					case "release": Input.Release(Key(a[1])); break;
					case "click": case "rclick":
						Vector2 cell = CellOnScreen?.Invoke(F(1), F(2)) ?? new Vector2(F(1) * 64 + 32, F(2) * 64 + 32);
						Input.MoveMouse(cell.x, cell.y);
						Input.Tap(a[0] == "click" ? "mouse0" : "mouse1");
						break;
					case "scroll": Input.Scroll(F(1)); break;
					// a text mesh is typed into as the label of its input
					case "type": Set(a[1], "Text", Rest(2), typeof(tk2dUITextInput), typeof(tk2dTextMesh)); break;
					case "toggle": Set(a[1], "IsOn", a[2] == "on", typeof(tk2dUIToggleButton), typeof(tk2dUIToggleControl)); break;
					case "slide": Set(a[1], "Value", F(2), typeof(tk2dUIScrollbar)); break;
					case "gui": GUI.Press(Rest(1)); break;
					case "field": GUI.Type(a[1], Rest(2)); break;
					case "wait": frames = (int)Math.Ceiling(F(1) * 30); break;
					case "frames": frames = int.Parse(a[1]); break;
					case "load": Application.LoadLevel(a[1]); break;
					case "show": Show(); frames = 0; break;
					case "quit": return false;
					default: StandIn.Print("unknown command: " + a[0]); frames = 0; break;
				}
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is NullReferenceException || e is InvalidCastException)
			{
				StandIn.Print("bad command: " + line + " (" + e.Message + ")");
			}
			Frames(frames);
			return true;
		}

		// Words split at spaces; "double quotes" keep spaces in one word.
		static List<string> Split(string line)
		{
			var words = new List<string>();
			var w = new StringBuilder();
			bool quoted = false, any = false;
			foreach (var ch in line.Trim() + " ")
			{
				if (ch == '"') { quoted = !quoted; any = true; }
				else if (ch == ' ' && !quoted) { if (any || w.Length > 0) words.Add(w.ToString()); w.Clear(); any = false; }
				else w.Append(ch);
			}
			return words;
		}

		// A KeyCode name (Escape, UpArrow, F1) or the key's string name (1, space, [0]).
		static string Key(string name) =>
			!name.All(char.IsDigit) && Enum.TryParse<KeyCode>(name, true, out var k) ? Input.Name(k) : name.ToLowerInvariant();

		static IEnumerable<GameObject> AllActive() => StandIn.Objects.Where(g => g.activeInHierarchy);

		static bool IsGame(Component c) => c is MonoBehaviour && c.GetType().Assembly == typeof(LoadLevelo).Assembly;

		static GameObject Manager() =>
			managers.Select(GameObject.Find).FirstOrDefault(g => g != null)
			?? AllActive().FirstOrDefault(g => g.name.ToUpperInvariant().Contains("MANAGER") && g.GetComponents<Component>().Any(IsGame))
			?? AllActive().FirstOrDefault(g => g.GetComponents<Component>().Any(IsGame));

		// Sets MEMBER (property, else field; a text mesh's is "text") of the object's first component of one of TYPES.
		static void Set(string objectName, string member, object value, params Type[] types)
		{
			var c = GameObject.Find(objectName)?.GetComponents<Component>().FirstOrDefault(x => types.Contains(x.GetType()));
			if (c == null) { StandIn.Print("no " + types[0].Name + " on " + objectName); return; }
			var t = c.GetType();
			var p = t.GetProperty(member) ?? t.GetProperty(member.ToLowerInvariant());
			if (p != null) p.SetValue(c, value); else t.GetField(member).SetValue(c, value);
		}

		// A texture the game drew (a map's thumbnail): its pixels counted by colour; nothing for a blank one.
		static string Drawn(Texture2D t)
		{
			if (t == null) return null;
			var pixels = Enumerable.Range(0, t.width * t.height).Select(i => t.GetPixel(i % t.width, i / t.width)).ToList();
			var colours = new[] { ("grey", Color.grey), ("red", Color.red), ("blue", Color.blue), ("white", Color.white) };
			return pixels.Any(p => p.a > 0) ? "texture: " + string.Join(", ", colours.Select(k => pixels.Count(p => p.Equals(k.Item2)) + " " + k.Item1)) : null;
		}

		void Show()
		{
			StandIn.Print("current scene: " + Application.loadedLevelName);
			foreach (var g in AllActive())
				foreach (var c in g.GetComponents<Component>())
				{
					var s = c is tk2dTextMesh m ? m.text : c is Renderer r ? Drawn(r.material.mainTexture as Texture2D) : (c as tk2dUITextInput)?.Text;
					if (s?.Length > 0) StandIn.Print("  " + g.name + ": " + s.Replace("\n", "\\n"));
				}
			foreach (var l in GUI.Shown) StandIn.Print("  gui " + l);
			if (Camera.main != null) StandIn.Print("camera: fieldOfView " + Camera.main.fieldOfView);
			static bool IsObject(string o) => o != null && o.Length > 0 && o[0] != '0';
			if (LevelData.dataTilesLayer is bool[,] tiles && LevelData.dataObjectsLayer is string[,] objs && LevelData.dataDarksLayer is bool[,] darks
				&& (tiles.Cast<bool>().Any(b => b) || objs.Cast<string>().Any(IsObject)))
			{
				StandIn.Print("board (# wall, . floor, first letter of an object; lower case or , in the dark):");
				for (int y = GlobalData.ROWS - 1; y >= 0; y--)
				{
					var row = new StringBuilder();
					for (int x = 0; x < GlobalData.COLUMNS; x++)
					{
						char ch = tiles[x, y] ? '#' : IsObject(objs[x, y]) ? objs[x, y][0] : '.';
						row.Append(darks[x, y] ? (ch == '.' ? ',' : char.ToLowerInvariant(ch)) : ch);
					}
					StandIn.Print(y.ToString().PadLeft(3) + " " + row);
				}
			}
			StandIn.Print("stats: LIFE " + GlobalData.PLAYER_LIFE + " LIFEMAX " + GlobalData.PLAYER_LIFEMAX + " MANA " + GlobalData.PLAYER_MANA + " GOLD " + GlobalData.PLAYER_GOLD
				+ " XP " + GlobalData.PLAYER_XP + " LEVEL " + GlobalData.PLAYER_LEVEL + " GameState " + GlobalData.GameState + " DUNGEON_MODE " + GlobalData.DUNGEON_MODE);
		}
	}
}
