// Stand-in for the Unity engine: immediate-mode GUI. Nothing is drawn; labels, fields, buttons and windows are
// recorded for the player's `show`, and the player presses buttons and types into fields by label.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUI
	{
		static readonly List<string> lines = new List<string>();
		static string pressed, pressNow, lastLabel;
		static readonly Dictionary<string, string> typed = new Dictionary<string, string>();
		static int fieldIndex;
		static GUISkin _skin;

		/// <summary>What the last frame's OnGUI calls showed (player hook).</summary>
		public static List<string> Shown { get; private set; } = new List<string>();
		/// <summary>Player hook: the button with this label returns true in the next frame.</summary>
		public static void Press(string label) => pressed = label;
		/// <summary>Player hook: the field after the label (or the field number "#n") returns this text once.</summary>
		public static void Type(string label, string text) => typed[label] = text;

		internal static void Reset() { Shown = new List<string>(); lines.Clear(); pressed = pressNow = upNow = upNext = lastRow = null; typed.Clear(); _skin = null; }
		internal static void BeginFrame()
		{
			lines.Clear(); pressNow = pressed; pressed = null; fieldIndex = 0; lastLabel = null;
			upNow = upNext; upNext = null; Event.current = new Event(); GUILayoutUtility.row = 0;
		}
		internal static void EndFrame() { Shown = new List<string>(lines); pressNow = null; }
		internal static void Record(string line) => lines.Add(line);

		// A pressed row of a list gets the mouse down in that frame and up in the next; pressed twice within
		// half a second, it is a double click.
		static string upNow, upNext, lastRow;
		static float lastPress;
		static int clicks;
		internal static void Row(string text, Rect r)
		{
			if (pressNow == text)
			{
				clicks = text == lastRow && Time.time - lastPress < 0.5f ? 2 : 1;
				lastRow = text; lastPress = Time.time; upNext = text;
			}
			else if (upNow != text) return;
			Event.current = new Event { type = pressNow == text ? EventType.MouseDown : EventType.MouseUp, mousePosition = new Vector2(r.x + 1, r.y + 1), clickCount = clicks };
		}

		public static GUISkin skin { get => _skin ??= new GUISkin(); set => _skin = value; }

		public static void Label(Rect position, string text) { Record("label: " + text); lastLabel = text; }
		public static void Label(Rect position, string text, GUIStyle style) => Label(position, text);
		public static bool Button(Rect position, string text) { Record("button: " + text); return pressNow == text; }
		public static string TextField(Rect position, string text, int maxLength)
		{
			var key = lastLabel ?? "#" + fieldIndex;
			fieldIndex++;
			if (typed.Remove(key, out var t) || typed.Remove("#" + (fieldIndex - 1), out t)) text = t.Length > maxLength ? t.Substring(0, maxLength) : t;
			Record("field " + key + ": " + text);
			return text;
		}
	}

	public class GUILayout
	{
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) => GUI.Record("window: " + text);
		public static void EndArea() { }
	}

	public class GUILayoutUtility
	{
		internal static int row;
		// Rows stack 20 pixels apart; each is recorded, and pressed by its text.
		public static Rect GetRect(GUIContent content, GUIStyle style)
		{
			var r = new Rect(0, 20 * row++, 300, 20);
			GUI.Record("row: " + content.text);
			GUI.Row(content.text, r);
			return r;
		}
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.white;
	}

	public class GUIStyle
	{
		public string name;
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public static implicit operator GUIStyle(string str) => new GUIStyle { name = str };
		public void Draw(Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { }
		public void Draw(Rect position, string text, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { }
	}

	public sealed class GUISkin : Object
	{
		public GUIStyle window { get; set; } = new GUIStyle();
	}

	public enum EventType { MouseDown, MouseUp, Repaint, Layout }

	public sealed class Event
	{
		public static Event current { get; set; } = new Event();
		public EventType type { get; set; } = EventType.Repaint;
		public Vector2 mousePosition { get; set; }
		public int clickCount { get; set; }
		public void Use() { }
	}
}
