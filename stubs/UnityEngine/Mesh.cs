// Stand-in for the Unity engine, which can't be had here: a mesh's vertices, uv and triangles per submesh.
// As in Unity, the getters hand out copies; `triangles` reads all submeshes and its setter leaves one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Mesh : Object {
		Vector3[] _vertices = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		List<int[]> _submeshes = new List<int[]> { new int[0] };

		public Bounds bounds;
		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return _submeshes.SelectMany(t => t).ToArray(); } set { _submeshes = new List<int[]> { (int[])value.Clone() }; } }
		public int subMeshCount {
			get { return _submeshes.Count; }
			set {
				while (_submeshes.Count < value) { _submeshes.Add(new int[0]); }
				_submeshes.RemoveRange(value, _submeshes.Count - value);
			}
		}

		public int[] GetTriangles(int submesh) { return (int[])_submeshes[submesh].Clone(); }
		public void SetTriangles(int[] triangles, int submesh) { _submeshes[submesh] = (int[])triangles.Clone(); }
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
		// normals are the renderer's business, which is not stood in for
		public void RecalculateNormals() {}
		public void RecalculateBounds() {
			Vector3 min = _vertices.Length > 0 ? _vertices[0] : Vector3.zero, max = min;
			foreach (Vector3 v in _vertices) {
				min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
				max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
			}
			bounds = new Bounds { center = new Vector3((min.x + max.x) / 2, (min.y + max.y) / 2, (min.z + max.z) / 2), size = new Vector3(max.x - min.x, max.y - min.y, max.z - min.z) };
		}
	}
}
