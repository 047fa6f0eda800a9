// Stand-in for the Unity engine: Time, Screen, Input, Application, Debug, Cursor, Network, Physics, Rigidbody.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// deltaTime is fixed at a thirtieth of a second here, unlike Unity, where it is the
		/// measured length of the last frame.
		/// </summary>
		public static float deltaTime => 1f / 30f;
	}

	public sealed class Screen
	{
		public static int width { get; set; } = 1366;
		public static int height { get; set; } = 768;
		public static bool showCursor { get; set; } = true;
		public static int sleepTimeout { get; set; }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum KeyCode { None, Escape, F1, F5, F6, Home, UpArrow, DownArrow, LeftArrow, RightArrow }

	public sealed class Input
	{
		static readonly HashSet<string> down = new HashSet<string>(), held = new HashSet<string>(), up = new HashSet<string>(),
			pressNext = new HashSet<string>(), releaseNext = new HashSet<string>();
		static float scroll, scrollNext;
		public static Vector3 mousePosition { get; private set; }

		/// <summary>Unity's string name of a key code ("escape", "up", ...).</summary>
		public static string Name(KeyCode key) => key switch
		{
			KeyCode.UpArrow => "up", KeyCode.DownArrow => "down", KeyCode.LeftArrow => "left", KeyCode.RightArrow => "right",
			_ => key.ToString().ToLowerInvariant()
		};

		/// <summary>Player hooks: a key or mouse button ("mouse0", "mouse1") goes down next frame / up the frame after Release.</summary>
		public static void Press(string name) => pressNext.Add(name);
		public static void Release(string name) => releaseNext.Add(name);
		public static void Tap(string name) { Press(name); Release(name); }
		public static void MoveMouse(float x, float y) => mousePosition = new Vector3(x, y, 0);
		public static void Scroll(float amount) => scrollNext = amount;

		internal static void Reset()
		{
			down.Clear(); held.Clear(); up.Clear(); pressNext.Clear(); releaseNext.Clear();
			scroll = scrollNext = 0; mousePosition = Vector3.zero;
		}

		// A tap is down (and held) for one frame, then up in the next.
		internal static void BeginFrame()
		{
			down.Clear(); up.Clear();
			foreach (var k in releaseNext) if (held.Contains(k) && !pressNext.Contains(k)) { held.Remove(k); up.Add(k); }
			releaseNext.RemoveWhere(k => up.Contains(k));
			foreach (var k in pressNext) { down.Add(k); held.Add(k); }
			pressNext.Clear();
			scroll = scrollNext; scrollNext = 0;
		}

		public static bool GetKey(KeyCode key) => held.Contains(Name(key));
		public static bool GetKey(string name) => held.Contains(name);
		public static bool GetKeyDown(KeyCode key) => down.Contains(Name(key));
		public static bool GetKeyUp(string name) => up.Contains(name);
		public static bool GetMouseButtonDown(int button) => down.Contains("mouse" + button);
		public static bool GetMouseButton(int button) => held.Contains("mouse" + button);
		public static bool GetMouseButtonUp(int button) => up.Contains("mouse" + button);
		public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scroll : 0;
	}

	public sealed class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static bool isPlaying => true;
		public static string persistentDataPath
		{
			get
			{
				var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dungeon-game");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static void LoadLevel(string name) => Engine.pendingLevel = name;
		/// <summary>
		/// Quit and OpenURL only print a line here, whereas Unity quits the player and opens the
		/// address.
		/// </summary>
		public static void Quit() => StandIn.Print("quit");
		public static void OpenURL(string url) => StandIn.Print("open url: " + url);
	}

	public sealed class Debug
	{
		public static void Log(object message) => StandIn.Print("log: " + message);
		public static void LogError(object message) => StandIn.Print("error: " + message);
	}

	public enum CursorMode { Auto }

	public sealed class Cursor
	{
		/// <summary>
		/// SetCursor does nothing here, while Unity changes the cursor to the texture.
		/// </summary>
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
	}

	public struct NetworkPlayer
	{
		public string ipAddress => "127.0.0.1";
	}

	public sealed class Network
	{
		public static NetworkPlayer player => new NetworkPlayer();
	}

	public class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
	}

	public enum ForceMode { Force, Impulse }

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		Vector3 angularVelocity;
		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
		/// <summary>
		/// Force mode here adds force times deltaTime to velocity without regard to mass, whereas
		/// Unity divides by the body's mass.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) => velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime;
		public void AddTorque(Vector3 torque, ForceMode mode) => angularVelocity += mode == ForceMode.Impulse ? torque : torque * Time.deltaTime;

		// Each frame the motion moves the body, then slows towards rest.
		internal void Tick()
		{
			if (velocity.magnitude < 0.01f && angularVelocity.magnitude < 0.01f) { velocity = angularVelocity = Vector3.zero; return; }
			transform.position += velocity * Time.deltaTime;
			transform.Rotate(angularVelocity * (Time.deltaTime * 57.3f));
			velocity *= 0.9f; angularVelocity *= 0.9f;
		}
	}
}
