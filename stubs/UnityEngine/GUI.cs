// Stand-in for the Unity engine, which can't be had here: the immediate-mode GUI and the screen.
// One input event a frame, handed in by the host: a click at a point, or text typed into the focused field.
// Each control answers it and prints one line: its kind, rect, then its text or value. That printout is the screen.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class GUI {
		static Vector2? _click;
		static string _typed, _nextName;
		static int _id, _focus = -1;
		static readonly Dictionary<string, int> _names = new Dictionary<string, int>();

		// the host's part: a new frame with its one event
		public static void Frame(Vector2? click, string typed) { _click = click; _typed = typed; _id = 0; }

		static int Control() {
			if (_nextName != null) { _names[_nextName] = _id; }
			_nextName = null;
			return _id++;
		}
		static bool Hit(Rect r) { return _click.HasValue && r.Contains(_click.Value); }
		static void Show(string kind, Rect r, object shown) { Console.WriteLine(kind + " " + r + " " + shown); }

		public static void SetNextControlName(string name) { _nextName = name; }
		public static void FocusControl(string name) { _focus = _names.TryGetValue(name, out int id) ? id : -1; }

		public static void DrawTexture(Rect position, Texture image) { Show("DrawTexture", position, image.name); }
		public static void Label(Rect position, string text, GUIStyle style = null) { Show("Label", position, text); }
		public static bool Button(Rect position, string text) { Control(); Show("Button", position, text); return Hit(position); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { Control(); Show("Button", position, image.name); return Hit(position); }
		public static bool Toggle(Rect position, bool value, string text) {
			Control();
			if (Hit(position)) { value = !value; }
			Show("Toggle", position, text + " " + value);
			return value;
		}
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) {
			Control();
			if (Hit(position)) { value = leftValue + (_click.Value.x - position.x) / position.width * (rightValue - leftValue); }
			Show("HorizontalSlider", position, value);
			return value;
		}
		public static string TextField(Rect position, string text) {
			int id = Control();
			if (Hit(position)) { _focus = id; }
			if (_focus == id && _typed != null) { text = _typed; }
			Show("TextField", position, text);
			return text;
		}
	}

	public class GUIStyle {}

	public static class Screen {
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}
}
