// Stand-in for the Unity engine, which can't be had here: vector math and the small helpers the scripts call.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		/// <summary>
		/// Prints full floats, while Unity rounds each component to a few decimals.
		/// </summary>
		public override string ToString() { return "(" + x + ", " + y + ")"; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		// as in Unity, a vector too short to normalize becomes zero
		public void Normalize() { float m = magnitude; this = m > 1e-5f ? new Vector3(x / m, y / m, z / m) : zero; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion {
		/// <summary>
		/// Here this is a default value with no fields, while Unity's identity has w set to 1.
		/// </summary>
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Bounds {
		public Vector3 center, size;
		public override string ToString() { return "center " + center + " size " + size; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public override string ToString() { return "(" + x + "," + y + "," + width + "," + height + ")"; }
	}

	public static class Mathf {
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Acos(float f) { return (float)Math.Acos(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
	}

	public static class Random {
		static readonly System.Random _random = new System.Random();
		public static int Range(int min, int max) { return _random.Next(min, max); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
