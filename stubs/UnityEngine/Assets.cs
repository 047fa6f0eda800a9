// Stand-in for the Unity engine: rendering, audio and animation components (they only hold values),
// textures, Resources (blank placeholders; text files from src/Resources) and PlayerPrefs (a key=value file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }

	public enum TextureFormat { ARGB32 }

	public sealed class Texture2D : Texture
	{
		public int width { get; }
		public int height { get; }
		readonly Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
		public Color GetPixel(int x, int y) => x >= 0 && y >= 0 && x < width && y < height ? pixels[y * width + x] : Color.clear;
		public void Apply() { }
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);
		public Color color { get; set; } = Color.white;
		internal Material Copy() => (Material)MemberwiseClone();
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; } = new Material();
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60;
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
	}

	public sealed class AudioSource : Behaviour
	{
		public float pitch { get; set; } = 1;
	}

	public sealed class Animation : Behaviour
	{
		public bool Play(string animation) => true;
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	public sealed class Resources
	{
		/// <summary>A text file under Resources/ (copied from src/Resources) is a TextAsset; a "Textures/" path
		/// is a blank texture; anything else is a prefab placeholder named after the path's last part.</summary>
		public static Object Load(string path)
		{
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file != null) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			if (path.StartsWith("Textures/")) return new Texture2D(64, 64) { name = Path.GetFileName(path) };
			var prefab = new GameObject(path.Split('/').Last(), true);
			StandIn.Prefab(path, prefab);
			return prefab;
		}
		public static void UnloadAsset(Object assetToUnload) { }
	}

	public sealed class PlayerPrefs
	{
		// Read from the data folder at first use (StandIn.Reset drops them, so a new folder is read afresh).
		internal static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					var f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
					values = new Dictionary<string, string>();
					if (File.Exists(f))
						foreach (var line in File.ReadAllLines(f))
						{
							int i = line.IndexOf('=');
							if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1).Replace("\\n", "\n").Replace("\\\\", "\\");
						}
				}
				return values;
			}
		}

		public static void Save() => File.WriteAllLines(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"),
			Values.Select(p => p.Key + "=" + p.Value.Replace("\\", "\\\\").Replace("\n", "\\n")));
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
		public static string GetString(string key) => Values.TryGetValue(key, out var v) ? v : "";
	}
}

// Named by one `using` in the game; nothing in it is used (a type keeps the namespace in the assembly).
namespace UnityEngine.SceneManagement { internal static class Unused { } }
