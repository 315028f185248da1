// Stand-in for the Unity engine, which can't be had here: the scene, its GameObjects and their components.
// Every new GameObject joins the scene; Object.Destroy takes it out at once.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		static readonly List<GameObject> _scene = new List<GameObject>();
		public string name;

		internal static void Join(GameObject g) { _scene.Add(g); }
		/// <summary>
		/// Only GameObjects are removed, and at once, while Unity also destroys components and
		/// waits until the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) { _scene.Remove(obj as GameObject); }
		public static Object[] FindObjectsOfType(Type type) { return _scene.Where(type.IsInstanceOfType).ToArray<Object>(); }

		// copies a GameObject with its tag and components; a MeshFilter keeps the same Mesh
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject g = (GameObject)original;
			GameObject copy = new GameObject(g.name + "(Clone)");
			copy.tag = g.tag;
			copy.transform.position = position;
			foreach (Component c in g.components) { copy.components.Add(c.CopyTo(copy)); }
			return copy;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform = new Transform();

		public GameObject() : this("New Game Object") {}
		public GameObject(string name) { this.name = name; Join(this); }

		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, while Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.tag == tag).ToArray(); }
	}

	public class Transform {
		public Vector3 position;
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Renderer renderer { get { return gameObject.renderer; } }
		internal Component CopyTo(GameObject owner) { Component c = (Component)MemberwiseClone(); c.gameObject = owner; return c; }
	}

	public class MonoBehaviour : Component {}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class Renderer : Component {
		Material[] _materials = new Material[0];
		// as in Unity, the getter hands out a copy of the array
		public Material[] sharedMaterials { get { return (Material[])_materials.Clone(); } set { _materials = (Material[])value.Clone(); } }
		/// <summary>
		/// Returns the first shared material itself, while Unity hands out a copy for this
		/// renderer.
		/// </summary>
		public Material material {
			get {
				if (_materials.Length == 0) { _materials = new Material[] { new Material() }; }
				return _materials[0];
			}
		}
	}

	public class MeshRenderer : Renderer {}

	public class Material : Object {
		public Color color;
		public Texture mainTexture;
		public void SetTexture(string propertyName, Texture texture) { if (propertyName == "_MainTex") { mainTexture = texture; } }
	}

	public class Texture : Object {}
}
