// Plays the engine's part for the two scenes, UnitTester and meshBuilderTester: it builds the scene in code as the
// scene file would, calls Start(), then runs one frame for each line of standard input:
//   click X Y    a click at that point of the 1024 x 768 screen
//   type TEXT    TEXT typed into the focused text field
//   (empty)      a frame with no event
//   scene        prints every scene object instead of a frame
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program {
	public static void Main(string[] args) {
		if (args.Length != 1) { Console.WriteLine("usage: example UnitTester|meshBuilderTester"); return; }
		MonoBehaviour script = Load(args[0]);
		string line;
		while ((line = Console.In.ReadLine()) != null) {
			if (line == "scene") { PrintScene(); } else { Frame(script, line); }
		}
	}

	// an empty scene with a GameObject holding the script, its public fields filled with blank placeholders
	// named after the field (three to an array), then Start()
	public static MonoBehaviour Load(string scriptName) {
		foreach (Object o in Object.FindObjectsOfType(typeof(GameObject))) { Object.Destroy(o); }
		GUI.FocusControl("");
		MonoBehaviour script = (MonoBehaviour)new GameObject(scriptName).AddComponent(Type.GetType(scriptName + ", Assembly-CSharp"));
		foreach (FieldInfo field in script.GetType().GetFields()) {
			Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
			if (type.Namespace != "UnityEngine") { continue; }
			if (!field.FieldType.IsArray) { field.SetValue(script, Blank(type, field.Name)); continue; }
			Array blanks = Array.CreateInstance(type, 3);
			for (int i = 0; i < blanks.Length; i++) { blanks.SetValue(Blank(type, field.Name + i), i); }
			field.SetValue(script, blanks);
		}
		Call(script, "Start");
		return script;
	}

	static object Blank(Type type, string name) {
		object blank = Activator.CreateInstance(type);
		if (blank is Object o) { o.name = name; }
		return blank;
	}

	static void Call(MonoBehaviour script, string method) {
		script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(script, null);
	}

	// one frame: the line's event goes to GUI, then OnGUI() draws the screen
	public static void Frame(MonoBehaviour script, string line) {
		string[] words = line.Split(' ');
		Vector2? click = null;
		if (words[0] == "click") { click = new Vector2(float.Parse(words[1]), float.Parse(words[2])); }
		Console.WriteLine("-- frame: " + line);
		GUI.Frame(click, line.StartsWith("type ") ? line.Substring(5) : null);
		Call(script, "OnGUI");
	}

	public static void PrintScene() {
		foreach (GameObject g in Object.FindObjectsOfType(typeof(GameObject))) {
			string line = g.name + " tag " + g.tag + " at " + g.transform.position;
			MeshFilter filter = g.GetComponent(typeof(MeshFilter)) as MeshFilter;
			if (filter != null && filter.mesh != null) {
				Mesh mesh = filter.mesh;
				line += " vertices " + mesh.vertices.Length + " triangles per submesh";
				for (int i = 0; i < mesh.subMeshCount; i++) { line += " " + mesh.GetTriangles(i).Length / 3; }
				line += " bounds " + mesh.bounds;
			}
			if (g.renderer != null) {
				line += " materials " + string.Join(", ", g.renderer.sharedMaterials.Select(m => m.name + (m.mainTexture != null ? " (" + m.mainTexture.name + ")" : "")));
			}
			Console.WriteLine(line);
		}
	}
}
