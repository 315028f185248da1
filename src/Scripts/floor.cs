/*
 * Builds one storey of dwelling units as four chained rows around a core object, then stacks
 * copies for the upper storeys. `updateObjectCounts` recreates the unit objects from the area
 * lists, and `updateDimensions` positions them and the core; it needs rows that match the current
 * lists. `updateFloorInstances` then clones the core and every ground-floor object once per extra
 * storey and recolours tagged units. `update` runs these in that order.
 */
using UnityEngine;
using System.Collections.Generic;

public class floor  {
	
	Material[] _varMaterials;
	int _floorNum;
	float _dx = 10f;
	float _t = 0.3f;
	float _dy = 10f;
	float _gang = 1.1f;
	float _h = 3f;
	float _bb = 4f;
	float _bd = 1f;
	float _bi = 0.5f;
	float[] _floorAreasX = new float[3]{55,70,55};
	float[] _floorAreasY = new float[2]{55,55};

	/// <summary>
	/// Start point and the two axis directions that all rows are laid out along.
	/// </summary>
	Vector2 _sp = new Vector2 (0f,0f);
	Vector2 _svx = new Vector2(1f,0f);
	Vector2 _svy = new Vector2(0f,1f);
	Material[] _materials;
	GameObject _core;
	Vector3 _midPt;
	unit[] _rowX;
	unit[] _rowY;
	
	Vector3 _coreOffset;
	unit[] _rowXX;
	unit[] _rowYY;
	/// <summary>
	/// `_objects` holds the ground-floor unit objects that get copied; `_instances` holds the
	/// copies made for upper storeys.
	/// </summary>
	List<Object> _instances;
	List<Object> _objects;
	/// <summary>
	/// A null argument keeps the built-in default areas; materials and core are stored as given.
	/// </summary>
	public floor(Material[] materials = null, float[] floorAreasX = null, float[] floorAreasY = null, GameObject core = null){
		_materials = materials;
		_core = core;
		_floorAreasX = floorAreasX ?? _floorAreasX;
		_floorAreasY = floorAreasY ?? _floorAreasY;
		}
    public Material[] varMaterials{
			get { return _varMaterials; }
			set { _varMaterials = value; }
	} 
	public float dx{
			get { return _dx; }
			set { _dx = value; }
	} 
	public float t{
			get { return _t; }
			set { _t = value; }
	} 
	public float dy{
			get { return _dy; }
			set { _dy = value; }
	} 
	public float gang{
			get { return _gang; }
			set { _gang = value; }
	} 
	public float h{
			get { return _h; }
			set { _h = value; }
	} 
	public float bb{
			get { return _bb; }
			set { _bb = value; }
	} 
	public float bd{
			get { return _bd; }
			set { _bd = value; }
	} 
	public float bi{
			get { return _bi; }
			set { _bi = value; }
	} 
	public int floorNum{
			get { return _floorNum; }
			set { _floorNum = value; }
	}
	public float[] floorAreasX{
			get { return _floorAreasX; }
			set { _floorAreasX = value; }
	}
	public float[] floorAreasY{
			get { return _floorAreasY; }
			set { _floorAreasY = value; }
	}
	public Material[] materials{
			get { return _materials; }
			set { _materials = value; }
	}
	public GameObject core{
			get { return _core; }
			set { _core = value; }
	}
	public Vector3 midPt{
			get { return _midPt; }
	}
	
	/// <summary>
	/// Places one copy of every ground-floor object at `v`, with no rotation, and records each copy
	/// for later removal.
	/// </summary>
	void createInstances(Vector3 v){
		for(int i=0; i<_objects.Count; i++){
			_instances.Add(Object.Instantiate(_objects[i],v,Quaternion.identity));
		}
	}
	
	/// <summary>
	/// Searches the whole scene for objects tagged "Unit" and replaces their third material slot,
	/// cycling through the first three variant materials by index.
	/// </summary>
	void randomizeMaterials(){
		GameObject[] _thisObj = GameObject.FindGameObjectsWithTag("Unit");
		Material[] _mats;
		for(int i=0; i<_thisObj.Length; i++){
			_mats = _thisObj[i].renderer.sharedMaterials;
			_mats[2] = _varMaterials[i%3];
			_thisObj[i].renderer.sharedMaterials = _mats;
		}
	}
	
	void destroyInstances(){
		if(_instances != null){
			for(int i=0; i<_instances.Count; i++){
				Object.Destroy(_instances[i]);
		}
		}
	}
	

  	/// <summary>
  	/// Clears old copies, then builds storeys 1 to `floorNum`−1 at height i·`h`, e.g. 4 storeys
  	/// with `h` 3 give copies at 3, 6 and 9; storey 0 is the originals.
  	/// </summary>
  	public void updateFloorInstances(){
		destroyInstances();

		if(_floorNum > 1){
			_instances = new List<Object>();
			for(int i = 1; i < _floorNum; i++){
				Vector3 v = new Vector3(0f, i*h, 0f);

				_instances.Add(Object.Instantiate(_core, v3add(_coreOffset,v), Quaternion.identity));
				createInstances(v );


			}
		}
		
		randomizeMaterials();
	}
	
	/// <summary>
	/// The object counts must be rebuilt before the layout, because `updateDimensions` indexes rows
	/// sized to the current area lists.
	/// </summary>
	public void update(){
		
		updateObjectCounts();
		updateDimensions();	
		
		destroyInstances();		
		updateFloorInstances();
	}
	/// <summary>
	/// Lays out the X row from `_sp`. The other rows start from row ends, pulled back by `_dy`
	/// along X, so the four rows close into a ring.
	/// </summary>
	public void updateDimensions(){
		
		//then we do the x going down
		updateRow(_rowX, _sp, _svx,_floorAreasX,_dx, true, false);
		
		// The first Y row starts `_dy` along X from the start point.
		Vector2 s = v2add(_sp,v2scale(_svx,_dy));		
		// first half
		updateRow(_rowY, s, _svy,_floorAreasY,_dy, false, true);
		
		// second half
		s = _rowY[_floorAreasY.Length-1].ep;
		// The second X row starts where the first Y row ends, shifted back by `_dy`.
		s = v2add(s,v2scale(_svx,-_dy));
		
		updateRow(_rowXX, s, _svx,_floorAreasX,_dx, false,false);
		s = _rowX[_rowX.Length-1].ep;
		s = v2add(s,v2scale(_svx,-_dy));

		// The second Y row starts at the first X row's end, shifted back by `_dy`.
		updateRow(_rowYY, s, _svy,_floorAreasY,_dy, true, true);

		//update the core center offset
		s = v2sub(_rowX[_floorAreasX.Length-1].ep,_sp);
		// The core sits halfway along the first X row.
		s = v2scale(s,.5f);
		s = v2add(_sp, s);
		_coreOffset = s;
		_core.transform.position = s;
		
		// With `_sp` at the origin, the centre works out to half the end point of the second X
		// row, placed on the ground plane.
		s = v2add(_sp, _rowXX[_floorAreasX.Length-1].ep);
		s = v2scale(s,.5f);
		s = v2add(_sp, s);
		
		_midPt = new Vector3(s.x,0,s.y);
	}
	
	/// <summary>
	/// Destroys the unit objects of any existing rows and makes new ones, one per area. The new
	/// objects are collected into a fresh `_objects` list.
	/// </summary>
	public void updateObjectCounts(){
		_objects = new List<Object>();
		if(_rowX != null){
			destroyObjects(_rowX);
			_rowX = createArrayObjects(_floorAreasX);
		} else {
			_rowX = createArrayObjects(_floorAreasX);
		}
		if(_rowXX != null){
			destroyObjects(_rowXX);
			_rowXX = createArrayObjects(_floorAreasX);
		} else {
			_rowXX = createArrayObjects(_floorAreasX);
		}
		if(_rowY != null){
			destroyObjects(_rowY);
			_rowY = createArrayObjects(_floorAreasY);
		} else {
			_rowY = createArrayObjects(_floorAreasY);
		}
		if(_rowYY != null){
			destroyObjects(_rowYY);
			_rowYY = createArrayObjects(_floorAreasY);
		} else {
			_rowYY = createArrayObjects(_floorAreasY);
		}
	}
	private void destroyObjects(unit[] thisrow){
			for(int i = 0; i < thisrow.Length; i++){
				Object.Destroy(thisrow[i].mainObject);
		}
	}
	
	/// <summary>
	/// Also records each new unit's object, so storey copies include it.
	/// </summary>
	private unit[] createArrayObjects(float[] floorAreas){
		unit[] _row = new unit[floorAreas.Length];
		for(int i = 0; i < floorAreas.Length; i++){
			_row[i] = new unit(_materials);
			_objects.Add(_row[i].mainObject);
		}
		return _row;
	}
	
	/// <summary>
	/// Chains units end to end: each unit's start is the previous unit's end after its `update`.
	/// </summary>
	private unit[] updateRow(unit[] thisRow, Vector2 startPoint, Vector2 startDir, float[] floorAreas, float d, bool flip, bool endOpen){
		
		Vector2 sp = startPoint;
		
		for(int i = 0; i < floorAreas.Length; i++){
			thisRow[i].d = d;
			thisRow[i].flip = flip;
			thisRow[i].bd = _bd;
			thisRow[i].bb = _bb;
			thisRow[i].bi = _bi;
			thisRow[i].gboGoal = floorAreas[i];
			thisRow[i].sp = sp;
			thisRow[i].t = _t;
			thisRow[i].sv = startDir;
			thisRow[i].ev = startDir;
			// Inner units always get the corridor width; end units get it only when the row is
			// open-ended.
			if((i != 0 && i != (floorAreas.Length - 1)) || endOpen){
				thisRow[i].gang = _gang;
			}
			// Every second unit is mirrored.
			if(i%2 == 1){
				thisRow[i].mirror = true;
			}
			
			thisRow[i].update();
			sp = thisRow[i].ep;
		}
		return thisRow;
	}
	
	Vector2 v2add(Vector2 v0, Vector2 v1){
		return new Vector2(v0.x + v1.x, v0.y + v1.y);
	}
	
	Vector3 v3add(Vector3 v0, Vector3 v1){
		return new Vector3(v0.x + v1.x, v0.y + v1.y, v0.z + v1.z);
	}
	
	Vector2 v2sub(Vector2 v0, Vector2 v1){
		return new Vector2(v0.x - v1.x, v0.y - v1.y);
	}
	
	Vector2 v2scale(Vector2 v0, float _f){
		return new Vector2(v0.x*_f, v0.y*_f);
	}
	
	Vector3 v3scale(Vector3 v0, float _f){
		return new Vector3(v0.x*_f, v0.y*_f, v0.z*_f);
	}
	
	Vector2 v2mult(Vector2 v0, Vector2 v1){
		return new Vector2(v0.x*v1.x, v0.y*v1.y);
	}
	
}
