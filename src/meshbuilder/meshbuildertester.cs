/*
 * Builds a test mesh at startup from hard-coded outlines. One meshBuilder is given a triangle
 * strip and then an extrusion, both with the vector (0, 3, 0), and is then given the material list
 * before addObject is called. The resulting submesh and vertex counts of mainMesh are logged. A
 * GUI slider keeps a depth value in a field, and a helper turns text into a float.
 */
using System;
using UnityEngine;

public class meshBuilderTester : MonoBehaviour {

	public Material gboMat;
	public Material floorMat;
	public Material gangMat;
	public Material balkonMat;
	public Material wallMat;

	private MeshFilter _filter;
	private string guiGangbreedte = "1";
	private float guiDiepte = 0.15f;

	private unit room;

	public int toolbarInt = 0;
	public string[] toolbarStrings = new string[] {"Toolbar1","Toolbar2","Toolbar3"};



	private void Start () {
		Mesh msh = new Mesh();
		Vector2[] outline1 = new Vector2[] {new Vector2(0,0), new Vector2(0, 5), new Vector2(5, 0), new Vector2(5, 5)};

	
		int[] triangles = new int[] {0, 1, 3, 2};

		Vector3[] pt = new Vector3[] {new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(0, 10, 10), new Vector3(10, 10, 10), new Vector3(0, 0, 20), new Vector3(10, 0, 20)};
		Vector2[] outline2 = new Vector2[] {new Vector2(0, 0), new Vector2(10, 0), new Vector2(10, 10), new Vector2(0, 10)};
		Vector2[] outline2off = new Vector2[] {new Vector2(-1, -1), new Vector2(11, -1), new Vector2(11, 11), new Vector2(-1, 11)};
		Vector2[] outline4 = new Vector2[] {new Vector2(11, 0), new Vector2(21, 0), new Vector2(11, 10), new Vector2(21, 10), new Vector2(11, 20), new Vector2(21, 20)};
	
		Material[] mat = new Material[] {gboMat, floorMat, gangMat, balkonMat, wallMat, gboMat};

	
		meshBuilder mb1 = new meshBuilder();
	
		Vector3 dv3 = new Vector3(0, 3, 0);

		mb1.triStrip(null, outline1, null, false, dv3, false, true, 0);
		mb1.Extrude(outline2, null, dv3, true, Vector3.zero, false, true, 1);
	
		mb1.materials = mat;
		mb1.addObject();
	
		Debug.Log("submeshcount: " + mb1.mainMesh.subMeshCount);
		Debug.Log("vertexcount: " + mb1.mainMesh.vertices.Length);
	}


	private void OnGUI() {
		// Runs on every GUI event, and feeding the result back into guiDiepte keeps the slider
		// position between frames, clamped to the range 0.1 to 0.3.
		guiDiepte = GUI.HorizontalSlider(new Rect(25, 70, 100, 30), guiDiepte, 0.1f, 0.3f);
	}


	/// <summary>
	/// Any text that float.Parse rejects, including null, comes back as 0. For example, "abc" gives
	/// 0, while "2.5" gives 2.5 under a culture that uses a dot as decimal separator.
	/// </summary>
	private float MyParseFloat(string inputValue) {
	   try {
	      return float.Parse(inputValue);
	   }
	   catch (Exception) {
	      return 0;
	   }
	}
}
