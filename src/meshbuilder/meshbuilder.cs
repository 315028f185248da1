using System;
using UnityEngine;

//
// METHODEN VOOR  C#
// 
// triStrip(vertices3D: Vector3[] = null, vertices2D: Vector2[] = null, map: int[] = null, closed: boolean = false, vDisplace: Vector3 = Vector3.zero, weld:boolean = false, flip:boolean = false, subMesh:int = -1):Mesh

// Onderstaande methodes zijn gecheckt, en werken naar behoren. Helaas is de volgorde van de loft-outlines niet gegarandeerd, en daarom wordt
// helaas niet gegarandeerd dat het werkt (gewoon draaien), althans niet altijd. 

// Extrude(vertices2D: Vector2[] = null, vertices3D: Vector3[] = null, vExtrude: Vector3 = Vector3.zero, closed: boolean = false, vDisplace: Vector3 = Vector3.zero, weld: boolean = true, flip: boolean = false, subMesh:int = -1):Mesh
// Loft(vertices2D_0: Vector2[] = null, vertices2D_1: Vector2[] = null, vertices3D_0: Vector3[] = null, vertices3D_1: Vector3[] = null, closed: boolean = false, vDisplace: Vector3 = Vector3.zero, weld: boolean = true, flip: boolean = false, subMesh:int = -1):Mesh

// Getest zonder problemen. Nog niet geintegreerd in de builder.
// offsetPline(pl: Vector2[], t: float):Vector2[]

// Vector3[] arrv2v3(v2: Vector2[]):Vector3[]
// Vector3[] arrv3add(arrv3: Vector3[], v: Vector3):Vector3[]
// Mesh flipnormals(msh: Mesh):Mesh
// Mesh unifynormals(msh: Mesh):Mesh
// Vector2 perp(dir: Vector2, _flip: bool = false):Vector2
// Vector2 mid(dir1: Vector2, dir2: Vector2):Vector2
// Vector2 translatePt(pt: Vector2, dir: Vector2, dist: float):Vector2
// float area3pt(pt0: Vector3, pt1: Vector3, pt2: Vector3):float).
// float meshArea(msh: Mesh):float)
// Vector3 v3subtract(v1: Vector3, v2: Vector3):Vector3
// Vector2 v2subtract(v1: Vector2, v2: Vector2):Vector2
// Vector3 v3add(v1: Vector3, v2: Vector3):Vector3
// Vector3 v3multiply(v1: Vector3, d: float):Vector3
// Vector2 offsetPoint(pt0_2: Vector2, pt1_2: Vector2, pt2_2: Vector2, offset: float):Vector2
// Mesh unweld(msh: Mesh):Mesh

// EXPERIMENTELE METHODES 2012/11/19
// addToMainMesh(msh1: Mesh, subMesh: int = 0)
// arr3Debug(vertices3D: Vector3[])
// arr2Debug(vertices2D: Vector2[])
// clearMesh()
// addObject():GameObject

public class meshBuilder {
	private Mesh _msh;
	private Material[] _materials;
	private Material[] _varMaterials;
	/// <summary>
	/// A GameObject is created in the scene as soon as a meshBuilder is constructed, even if
	/// addObject is never called.
	/// </summary>
	private GameObject _object = new GameObject();
	
	public meshBuilder() {}
	
	public Mesh mainMesh {
		get { return _msh; }
	}
	
	public GameObject mainObject {
		get { return _object; }
	}

	public Material[] materials {
		get { return _materials; }
		set { _materials = value; }
	}
	
	public Material[] varMaterials {
		get { return _varMaterials; }
		set { _varMaterials = value; }
	}
	
	
	//
	// Mesh methodes
	
	public Mesh triStrip(Vector3[] vertices3D = null, Vector2[] vertices2D = null, int[] map = null, bool closed = false, Vector3 vDisplace = default(Vector3), bool weld = false, bool flip = false, int subMesh = -1) {
		int i;
		int[] mapNew;
		Vector3[] vertices3Dclosed = new Vector3[1];
		Vector3[] vertices3Draw = new Vector3[1];
		int[] triangles;
		Vector2[] UVs;
		Mesh mesh = new Mesh();
		
		// als er 2D vertices zijn meegegeven, worden deze eerst gebruikt om 3D vertices te creeeren
		if (vertices2D != null && vertices3D != null){ Debug.Log("triStrip got 2d and 3d outlines, 3d takes precedence"); }
		if (vertices2D != null){ vertices3Draw = arrv2v3(vertices2D); }
		// als er 3d vertices zijn meegegeven, worden deze overschreven
		if (vertices3D != null){ vertices3Draw = vertices3D; }
		
		// Closing repeats the first two map entries at the end, so the last two triangles wrap
		// back to the start.
		if (map != null) {
			if (closed == true) {
				mapNew = new int[map.Length + 2];
				for (i = 0; i < map.Length; i++) { mapNew[i] = map[i];}
				mapNew[map.Length] = map[0];
				mapNew[map.Length + 1] = map[1];
				map = mapNew;
			}
		}
		
		// Example: 4 closed vertices become 6, giving 4 triangles instead of 2. A closed strip
		// needs at least two vertices, or reading index 1 fails.
		if (closed == true) {
			vertices3Dclosed = new Vector3[vertices3Draw.Length + 2];
			for (i = 0; i < vertices3Draw.Length; i++) { vertices3Dclosed[i] = vertices3Draw[i];}
			vertices3Dclosed[vertices3Draw.Length] = vertices3Dclosed[0];
			vertices3Dclosed[vertices3Draw.Length + 1] = vertices3Dclosed[1];

			vertices3Draw = vertices3Dclosed;
		}

		// de map wordt gecreeerd om aan te geven hoe Unity de mesh moet lezen: als een array van triangles
		if (map != null) {
			triangles = new int[3 * (map.Length - 2)];
			for (i = 0; i < map.Length - 2; i++) {
				triangles[i * 3] = map[i];
				triangles[i * 3 + 1] = map[i + 1];
				triangles[i * 3 + 2] = map[i + 2];
			}	
		} else {
			triangles = new int[3 * (vertices3Draw.Length - 2)];
			for (i = 0; i < vertices3Draw.Length - 2; i++) {
				triangles[i * 3] = i;
				triangles[i * 3 + 1] = i + 1;
				triangles[i * 3 + 2] = i + 2;
			}	
		}
		
		float tDist = 1f / 3f;
		
		int flag = UnityEngine.Random.Range(0,2);

		// Even vertices lie on v = 0 and odd vertices on v = 1/3. u grows along the even vertices
		// by their spacing divided by the width between vertex 0 and 1, then scaled by 1/3.
		// Example: width 2 and even spacing 3 give a u step of 3 / 2 * 1/3 = 0.5.
		UVs = new Vector2[vertices3Draw.Length];
		for (i = 0; i < UVs.Length; i++) {
			if (i % 2 == 0) {					// als even
				if (i == 0) {UVs[i] = new Vector2(0,0);}
				else {UVs[i] = new Vector2(UVs[i-2].x + v3Dist(vertices3Draw[i], vertices3Draw[i-2]) / v3Dist(vertices3Draw[0], vertices3Draw[1])* tDist, 0);}
			}
			else {					
				UVs[i] = new Vector2(UVs[i - 1].x, tDist);				// als oneven
			}
		}
		
		
		if (vDisplace.magnitude > 0) {
			vertices3Draw = arrv3add(vertices3Draw, vDisplace);
		}		
		
		mesh.vertices = vertices3Draw;
		mesh.triangles = triangles;
		mesh.uv = UVs;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		
		// Consecutive strip triangles have opposite winding, so the winding is made uniform first.
		// Flipping afterwards then reverses all of them together.
		unifynormals(mesh);
		if (flip == true) { 
			flipnormals(mesh);
		}
		
		// Unwelding runs last because it rewrites the index list as 0..n-1, which the winding
		// passes above would otherwise act on.
		if (weld == false) {
			unweld(mesh);
		}
		
		if (subMesh > -1) {
			addToMainMesh(mesh, subMesh);
		}
		
		return mesh;
	}
	

	public Mesh Extrude(Vector2[] vertices2D = null, Vector3[] vertices3D = null, Vector3 vExtrude = default(Vector3), bool closed = false, Vector3 vDisplace = default(Vector3), bool weld = true, bool flip = false, int subMesh = -1) {
		Vector3[] vertices3Draw = new Vector3[1];
		Vector3[] vertices3Draw2 = new Vector3[1];
		Mesh mesh = new Mesh();

		// als er 2D vertices zijn meegegeven, worden deze eerst gebruikt om 3D vertices te creeeren
		if (vertices2D != null && vertices3D != null){ Debug.Log("triStrip got 2d and 3d outlines, 3d takes precedence"); }
		if (vertices2D != null){ vertices3Draw = arrv2v3(vertices2D); }
		// als er 3d vertices zijn meegegeven, worden deze overschreven
		if (vertices3D != null){ vertices3Draw = vertices3D; }
		
		if (closed == true) {
			// Base and extruded points are interleaved, so each pair forms one rung of the strip.
			// Example: 3 closed points give 8 vertices and 6 triangles.
			vertices3Draw2 = new Vector3[vertices3Draw.Length * 2 + 2];
		} else {
			vertices3Draw2 = new Vector3[vertices3Draw.Length * 2];
		}
		
		int i;
		for (i = 0; i < vertices3Draw.Length; i++) {
			vertices3Draw2[2 * i] = vertices3Draw[i];
			vertices3Draw2[2 * i + 1] = v3add(vertices3Draw[i], vExtrude);
		}
		
		if (closed == true) {
			vertices3Draw2[vertices3Draw.Length * 2] = vertices3Draw2[0];
			vertices3Draw2[vertices3Draw.Length * 2 + 1] = vertices3Draw2[1];
		}
		
		// closed is passed as false because the first pair has already been appended here.
		mesh = triStrip(vertices3Draw2, null, null, false, vDisplace, weld, flip, subMesh);
		return mesh;
	}



	public Mesh Loft(Vector2[] vertices2D_0 = null, Vector2[] vertices2D_1 = null, Vector3[] vertices3D_0 = null, Vector3[] vertices3D_1 = null, bool closed = false, Vector3 vDisplace = default(Vector3), bool weld = true, bool flip = false, int subMesh = -1) {
		Vector3[] vertices3Draw_0 = new Vector3[1];
		Vector3[] vertices3Draw_1 = new Vector3[1];
		Vector3[] vertices3Draw2 = new Vector3[1];
		Mesh mesh = new Mesh();

		// als er 2D vertices zijn meegegeven, worden deze eerst gebruikt om 3D vertices te creeeren
		if (vertices2D_0 != null && vertices3D_0 != null){ Debug.Log("triStrip got 2d and 3d outlines, 3d takes precedence"); }
		if (vertices2D_0 != null){ vertices3Draw_0 = arrv2v3(vertices2D_0); }
		if (vertices2D_1 != null){ vertices3Draw_1 = arrv2v3(vertices2D_1); }
		// als er 3d vertices zijn meegegeven, worden deze overschreven
		if (vertices3D_0 != null){ vertices3Draw_0 = vertices3D_0; }
		if (vertices3D_1 != null){ vertices3Draw_1 = vertices3D_1; }
		
		if (closed == true) {
			vertices3Draw2 = new Vector3[vertices3Draw_0.Length * 2 + 2];
		} else {
			vertices3Draw2 = new Vector3[vertices3Draw_0.Length * 2];
		}
		
		int i;
		// Only the first outline's length drives the loop, so the second outline needs at least as
		// many points.
		for (i = 0; i < vertices3Draw_0.Length; i++) {
			vertices3Draw2[2 * i] = vertices3Draw_0[i];
			vertices3Draw2[2 * i + 1] = vertices3Draw_1[i];
		}
		
		if (closed == true) {
			vertices3Draw2[vertices3Draw_0.Length * 2] = vertices3Draw2[0];
			vertices3Draw2[vertices3Draw_0.Length * 2 + 1] = vertices3Draw2[1];
		}
		
		mesh = triStrip(vertices3Draw2, null, null, false, vDisplace, weld, flip, subMesh);
		return mesh;		
	}




	//
	// Vectormath methodes
	
	public Vector3[] arrv2v3(Vector2[] v2) {
		Vector3[] vNew = new Vector3[v2.Length];
		int i = 0;
		// The 2D y becomes Z, placing outlines in the XZ plane at Y = 0.
		for (i = 0; i < v2.Length; i++) {vNew[i] = new Vector3(v2[i].x, 0, v2[i].y);}
		
		return vNew;
	}


	public Vector3[] arrv3add(Vector3[] arrv3, Vector3 v) {
		Vector3[] vNew = new Vector3[arrv3.Length];
		int i = 0;
		for (i = 0; i < arrv3.Length; i++) {vNew[i] = new Vector3(arrv3[i].x + v.x, arrv3[i].y + v.y, arrv3[i].z + v.z);}
		
		return vNew;
	}
	
	
	//
	// Mesh-manipulation methodes

	public Mesh flipnormals(Mesh msh) {
		int[] trianglesNew = new int[msh.triangles.Length];

		// Swapping the last two indices of each triangle reverses its winding and so its normal.
		for (int i = 0; i < msh.triangles.Length; i += 3) { 
			trianglesNew[i] = msh.triangles[i];
			trianglesNew[i + 1] = msh.triangles[i + 2];
			trianglesNew[i + 2] = msh.triangles[i + 1];
		}
		
		msh.SetTriangles(trianglesNew, 0);
		msh.RecalculateNormals();

		return msh;
	}
	
	
	public Mesh unifynormals(Mesh msh) {
		int[] trianglesNew = new int[msh.triangles.Length];	
		for (int i = 0; i < msh.triangles.Length; i += 3) {
			// Only even triangles are swapped, which undoes the alternating winding of a strip.
			if (Mathf.Floor(i / 3) % 2 == 0) {
				trianglesNew[i] = msh.triangles[i];
				trianglesNew[i + 1] = msh.triangles[i + 2];
				trianglesNew[i + 2] = msh.triangles[i + 1];	
			} else {
				trianglesNew[i] = msh.triangles[i];
				trianglesNew[i + 1] = msh.triangles[i + 1];
				trianglesNew[i + 2] = msh.triangles[i + 2];	
			}
		}
		
		msh.SetTriangles(trianglesNew, 0);
		msh.RecalculateNormals();
		
		return msh;
	}
	

	
	public Vector2 perp(Vector2 dir, bool _flip = false) {
		Vector3 perpflag;
		if (_flip != true){
			 perpflag = new Vector3(0, 0, -1);
		} else {
			perpflag = new Vector3(0, 0, 1);
		}
		
		Vector3 dir2 = new Vector3(dir.x, dir.y, 0);
		dir2.Normalize();
		// Crossing with -Z turns the unit direction 90 degrees counterclockwise, e.g. (1,0) gives
		// (0,1). With _flip it turns clockwise instead. A zero direction gives zero.
		Vector3 perpv = Vector3.Cross(dir2, perpflag);
		
		return new Vector2(perpv.x, perpv.y);
	}
	
	
	public Vector2 mid(Vector2 dir1, Vector2 dir2) {
		return new Vector2((dir1.x + dir2.x) / 2, (dir1.y + dir2.y) / 2);
	}
	
	
	public Vector2 translatePt(Vector2 pt, Vector2 dir, float dist) {
		return new Vector2(pt.x + dir.x * dist, pt.y + dir.y * dist);
	}
	
	public float area3pt(Vector3 pt0, Vector3 pt1, Vector3 pt2) {
		Vector3 v0 = v3subtract(pt1, pt0);
		Vector3 v1 = v3subtract(pt2, pt0);
		Vector3 perpv = Vector3.Cross(v0, v1);
		
		// Half the cross product's length is the triangle area, e.g. (0,0,0), (1,0,0), (0,1,0)
		// gives 0.5.
		return 0.5f * perpv.magnitude;			
	}
	
	public float meshArea(Mesh msh) {
		Vector3 pt0;
		Vector3 pt1;
		Vector3 pt2;
		float area = 0;
		
		// mesh.triangles holds the indices of all submeshes, so every submesh is summed.
		for (int i = 0; i < msh.triangles.Length; i += 3) {
			pt0 = msh.vertices[msh.triangles[i]];
			pt1 = msh.vertices[msh.triangles[i+1]];
			pt2 = msh.vertices[msh.triangles[i+2]];
			
			area += area3pt(pt0, pt1, pt2);
		}
		
		return area;
	}
	
	public Vector3 v3subtract(Vector3 v1, Vector3 v2) {
		return new Vector3(v1.x - v2.x, v1.y - v2.y, v1.z - v2.z);
	}
	
	public Vector2 v2subtract(Vector2 v1, Vector2 v2) {
		return new Vector2(v1.x - v2.x, v1.y - v2.y);
	}
	
	public Vector3 v3add(Vector3 v1, Vector3 v2) {
		return new Vector3(v1.x + v2.x, v1.y + v2.y, v1.z + v2.z);
	}
	
	public Vector3 v3multiply(Vector3 v1, float d) {
		return new Vector3(v1.x * d, v1.y * d, v1.z * d);
	}

	public Vector2 offsetPoint(Vector2 pt0_2, Vector2 pt1_2, Vector2 pt2_2, float offset) {
		float halfplane;
		Vector3 pt0 = new Vector3(pt0_2.x, pt0_2.y, 0);
		Vector3 pt1 = new Vector3(pt1_2.x, pt1_2.y, 0);
		Vector3 pt2 = new Vector3(pt2_2.x, pt2_2.y, 0);
			
		Vector3 u;
		Vector3 v;
		Vector3 vcross0;
		Vector3 vcross1;
		Vector3 upOff;
		Vector3 vperp0 = new Vector3(0, 0, 1);							// altijd up omdat toch naar y-projectie gaat, als ik y projecteer
		Vector3 vperp1 = new Vector3(0, 0, -1);												// up en fout (op dit moment) 
		
		u = v3subtract(pt1, pt0);
		v = v3subtract(pt2, pt0);
		u.Normalize();
		v.Normalize();
		
		vcross0 = Vector3.Cross(u, vperp1);				// minus omdat toch naar y-projectie wordt gebruikt
		vcross1 = Vector3.Cross(v, vperp0);						// idem
		
		// The sum of the two edge normals points along the corner bisector.
		upOff = new Vector3(vcross0.x + vcross1.x, vcross0.y + vcross1.y, vcross0.z + vcross1.z);
		upOff.Normalize();
		
		halfplane = Mathf.Acos(vcross0.x * vcross1.x + vcross0.y * vcross1.y + vcross0.z * vcross1.z);
		
		// Dividing by the cosine of half the angle between the normals keeps both offset edges at
		// distance offset. Example: a right angle gives cos 45° ≈ 0.707, so the point moves about
		// 1.414 * offset.
		Vector3 pt3 = v3add(pt0, v3multiply(upOff, offset / Mathf.Cos(halfplane / 2)));
		
		return new Vector2(pt3.x, pt3.y);
	}

	public Vector2[] offsetPline(Vector2[] pl, float t) {
		Vector2[] trans = new Vector2[pl.Length];
		int i;
		// The polyline is treated as closed: the first and last points use each other as
		// neighbours. At least two points are needed.
		for (i=0; i<pl.Length; i++) {
			Vector2 pt0;
			Vector2 pt1;
			Vector2 pt2;
			if (i == 0) {
				pt0 = pl[i];
				pt1 = pl[pl.Length - 1];
				pt2 = pl[i + 1];
			} else if (i == pl.Length - 1) {
				pt0 = pl[i];
				pt1 = pl[i - 1];
				pt2 = pl[0];			
			} else {
				pt0 = pl[i];
				pt1 = pl[i - 1];
				pt2 = pl[i + 1];
			}
			
			Vector2 pt3 = offsetPoint(pt0, pt1, pt2, t);
			trans[i] = pt3;		
		}
		
		return trans;	
	}


	private void addToMainMesh(Mesh msh1, int subMesh = 0) {
		if (_msh == null) {
			_msh = new Mesh();
		}
	
		int i = 0;
		int jj = 0;
		
		// eerst alle vertices in een tijdelijke array
		Vector3[] verticesNew = new Vector3[_msh.vertices.Length + msh1.vertices.Length];												// vertices arrays bestaan bijvoorbaat al
		Vector2[] UVsNew = new Vector2[verticesNew.Length];
		// The main mesh's vertices come first, so its existing indices stay valid.
		for (i = 0; i < _msh.vertices.Length; i++) {
			verticesNew[jj] = _msh.vertices[i];
			UVsNew[jj] = _msh.uv[jj];
			jj++;
		}
		for (i = 0; i < msh1.vertices.Length; i++) {
			verticesNew[jj] = msh1.vertices[i];
			UVsNew[jj] = msh1.uv[i];
			jj++;
		}		
		
		// submeshcount opvoeren, als nodig
		if (subMesh > _msh.subMeshCount - 1) {
			_msh.subMeshCount = subMesh + 1;
		}
		
		
		// dan alle submeshes
	 	jj = 0;
		int[] trianglesMainTmp = _msh.GetTriangles(subMesh);
		int[] trianglesNew = new int[msh1.triangles.Length + trianglesMainTmp.Length];		
		for (i = 0; i < trianglesMainTmp.Length; i++) {
			trianglesNew[jj] = trianglesMainTmp[i];
			jj++;
		}
		for (i = 0; i < msh1.triangles.Length; i++) {
			// New indices are shifted by the old vertex count, e.g. index 0 of msh1 becomes 10
			// when the main mesh had 10 vertices. This reads _msh.vertices before they are
			// replaced below, which the shift depends on.
			trianglesNew[jj] = msh1.triangles[i] + _msh.vertices.Length;
			jj++;
		}
		
		_msh.vertices = verticesNew;
		_msh.SetTriangles(trianglesNew, subMesh);
		_msh.uv = UVsNew;
		_msh.RecalculateNormals();
		_msh.RecalculateBounds();
	}
	
	
	
	public Mesh unweld(Mesh msh) {
		int i = 0;
		Vector3[] vert2;
		Vector2[] uv2;
		
		// Every triangle corner gets its own vertex, so the vertex count becomes the index count
		// and faces share no normals.
		vert2 = new Vector3[msh.triangles.Length];
		uv2 = new Vector2[vert2.Length];
		int[] tri2 = new int[msh.triangles.Length];

		for (i = 0; i < msh.triangles.Length; i++) {
			vert2[i] = msh.vertices[msh.triangles[i]];
			uv2[i] = msh.uv[msh.triangles[i]];
			tri2[i] = i;
		}
		
		msh.vertices = vert2;
		msh.triangles = tri2;
		msh.uv = uv2;
		
		return msh;
	}
	
	private void arr3Debug(Vector3[] vertices3D) {
		for (int i = 0; i < vertices3D.Length; i++) {
			Debug.Log("array item #" + i + " = " + vertices3D[i]);
		}
	}

	private void arr2Debug(Vector2[] vertices2D) {
		for (int i = 0; i < vertices2D.Length; i++) {
			Debug.Log("array item #" + i + " = " + vertices2D[i]);
		}
	}

	public void clearMesh() {
		if (_msh != null) {
			// The Mesh object is kept and emptied, so a MeshFilter holding it stays linked.
			_msh.Clear();
		}
	}

	public GameObject addObject() {
		MeshFilter meshFilter;

		// Each call adds another pair of components.
		_object.AddComponent(typeof(MeshRenderer));
		_object.AddComponent(typeof(MeshFilter));
		// Unity throws if the "Unit" tag is not defined in the project.
		_object.tag = "Unit";

		meshFilter = _object.GetComponent(typeof(MeshFilter)) as MeshFilter;
		if (_materials == null) {
			meshFilter.renderer.material.color = Color.red;
		} else {
			meshFilter.renderer.sharedMaterials = _materials;
		}
		meshFilter.mesh = _msh;

		return _object;
	}

	public float v2Dist(Vector2 v0, Vector2 v1) {
		return Mathf.Abs(v2subtract(v1, v0).magnitude);
	}

	public float v3Dist(Vector3 v0, Vector3 v1) {
		return Mathf.Abs(v3subtract(v1, v0).magnitude);
	}

}
