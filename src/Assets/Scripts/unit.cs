/*
 * Builds the floor-plan outlines and meshes of one unit from a start point, two directions and
 * several depths, then sizes its width so that one outline's area meets a target. Setting
 * properties changes nothing until update is called. update clamps _bi, findGbo rebuilds the
 * outlines while rescaling _b, and updateMeshes clears the shared meshBuilder and extrudes, lofts
 * and strips those outlines into it. The outline and index-map arrays are written by
 * updateOutlines and read by findGbo and updateMeshes, so the outlines must be rebuilt before the
 * meshes are.
 */
using UnityEngine;

public class unit {

	bool _mirror;
	float _gang;
	float _gbo;
	float _floorArea;
	float _bvoArea;
	float _gboArea;
	float _balkonArea;
	float _gangArea;
	Material[] _materials;
	Material[] _varMaterials;
	Vector2[] _outlineFloor;
	Vector2[] _outlineBvo;
	Vector2[] _outlineGbo;
	Vector2[] _outlineGang;
	Vector2[] _outlineBalkon;
	Vector2[] _outlineWallex;
	Vector2[] _outlineWallin;
	Vector2[] _outlineFacade_0;
	Vector2[] _outlineFacade_1;
	Vector2[] _outlineFacade_Pui;
	Vector2[] _outlineFacade_Gang;
	Vector2[] _outlineBalustrade;
	int[] _mapFloor;
	int[] _mapBvo;
	int[] _mapBalkon;
	GameObject _object;

	/// <summary>
	/// _flip picks the side passed to perp for every depth offset, and the sign of the _t offset
	/// that turns _outlineBvo into _outlineGbo.
	/// </summary>
	bool _flip = true;
	float _bb = 4;
	float _bd = 1;
	float _bi = 0.5f;
	float _d = 10;
	float _h = 3;
	float _b = 8;
	float _gboGoal = 160;
	float _t = 0.15f;
	Vector2 _sp = new Vector2(0, 0);
	Vector2 _sv = new Vector2(1, 0);
	Vector2 _ep = new Vector2(10, 0);
	Vector2 _ev = new Vector2(1, 0);
	/// <summary>
	/// Guide points at the start (_s), end (_e) and balcony notch (_m). Index 0 is the base line, 1
	/// is offset by _gang, 2 by _d-bi, 3 by _d and 4 by _d-bi+_bd; with the defaults d=10, bi=0.5
	/// and bd=1 these depths are 9.5, 10 and 10.5.
	/// </summary>
	Vector2[] _s = new Vector2[5];
	Vector2[] _m = new Vector2[5];
	Vector2[] _e = new Vector2[5];
	meshBuilder _mb = new meshBuilder();

	/// <summary>
	/// The outlines are built before updateMeshes because it reads them. The object is added only
	/// after the materials are handed to the builder, and update then sizes the unit to gboGoal.
	/// </summary>
	public unit (Material[] mats=null) {
		updateOutlines();
		updateMeshes();
		_materials = mats;
		_mb.materials = _materials;
		_object = _mb.addObject();
		update();
	}
	
	public bool mirror {get{return _mirror;} set{_mirror = value;} }
	public bool flip {get{return _flip;} set{_flip = value;} }
	public float bb {get{return _bb;} set{_bb = value;} }
	public float bd {get{return _bd;} set{_bd = value;} }
	public float bi {get{return _bi;} set{_bi = value;} }
	public float gang {get{return _gang;} set{_gang = value;} }
	public float d {get{return _d;} set{_d = value;} }
	public float h {get{return _h;} set{_h = value;} }
	/// <summary>
	/// No setter: _b is an output that findGbo rescales until the GBO area reaches gboGoal.
	/// </summary>
	public float b {get{return _b;} }
	public float gbo {get{return _gbo;} }
	public float gboGoal {get{return _gboGoal;} set{_gboGoal = value;} }
	public float t {get{return _t;} set{_t = value;} }
	public Vector2 sp {get{return _sp;} set{_sp = value;} }
	public Vector2 sv {get{return _sv;} set{_sv = value;} }
	/// <summary>
	/// Derived value: updateOutlines moves _sp along _sv by _b to get it, so it changes whenever _b
	/// does.
	/// </summary>
	public Vector2 ep {get{return _ep;} }
	public Vector2 ev {get{return _ev;} set{_ev = value;} }
	public float floorArea {get{return _floorArea;} }
	public float bvoArea {get{return _bvoArea;} }
	public float gboArea {get{return _gboArea;} }
	public float balkonArea {get{return _balkonArea;} }
	public float gangArea {get{return _gangArea;} }
	public Material[] materials {get{return _materials;} set{_materials=value;} }
	public Material[] varMaterials {get{return _varMaterials;} set{_varMaterials=value;} }
	public GameObject mainObject {get{return _object;} }

	public void update () {
		// Keeps _d-bi+_bd at least _d, so guide point 4 never lies at a smaller depth than point
		// 3.
		if (_bi > _bd) {
			_bi = _bd;
		}

		// findGbo rebuilds the outlines itself, so updateMeshes sees the final width.
		findGbo();
		updateMeshes();
	}

	public void updateOutlines() {
		_ep = _mb.translatePt(_sp,_sv,_b);
		//Outline arrays of guide points for each shape.
		_s[0] = _sp;
		_s[1] = _mb.translatePt(_sp,_mb.perp(_sv,_flip),_gang);
		_s[2] = _mb.translatePt(_s[0],_mb.perp(_sv,_flip),_d-bi);
		_s[3] = _mb.translatePt(_s[0],_mb.perp(_sv,_flip),_d);
		_s[4] = _mb.translatePt(_s[0],_mb.perp(_sv,_flip),_d-bi+_bd);
		
		_e[0] = _ep;
		_e[1] = _mb.translatePt(_ep,_mb.perp(_ev,_flip),_gang);
		_e[2] = _mb.translatePt(_e[0],_mb.perp(_ev,_flip),_d-bi);
		_e[3] = _mb.translatePt(_e[0],_mb.perp(_ev,_flip),_d);
		_e[4] = _mb.translatePt(_e[0],_mb.perp(_ev,_flip),_d-bi+_bd);

		// Only indices 2 to 4 of _m feed any outline.
		_m[0] = new Vector2(0,0);
		_m[1] = new Vector2(0,0);
		
		// Without mirror the notch points sit _bb back from the end points; with mirror they sit
		// _bb forward from the start points, which moves the balcony notch to the other side.
		if (!_mirror) {
			_m[2] = _mb.translatePt(_e[2], _mb.mid(_sv,_ev), -_bb);
			_m[3] = _mb.translatePt(_e[3], _mb.mid(_sv,_ev), -_bb);
			_m[4] = _mb.translatePt(_e[4], _mb.mid(_sv,_ev), -_bb);
		} else {
			_m[2] = _mb.translatePt(_s[2], _mb.mid(_sv,_ev), _bb);
			_m[3] = _mb.translatePt(_s[3], _mb.mid(_sv,_ev), _bb);
			_m[4] = _mb.translatePt(_s[4], _mb.mid(_sv,_ev), _bb);
		}

		//Modelling-specific outlines
		if (_gang > 0) {
			_outlineGang = new Vector2[] {_s[0],_s[1],_e[0],_e[1]};
		}
		if (!mirror) {
			// The six-point outlines with a notch are used when the front is more than 0.3 wider
			// than the balcony. Points 8 apart with _bb 4 give 3.7 and pick them, while points 4.2
			// apart give 0.2 and fall back to the four-point outlines, where the balcony spans the
			// full front.
			if ((_mb.v2Dist(_s[3],_e[3]) - _bb) > 0.3) {
				_outlineFloor = new Vector2[] {_s[0],_s[3],_m[3],_m[4],_e[4],_e[0]};
				_outlineBvo = new Vector2[] {_s[1],_s[3],_m[3],_m[2],_e[2],_e[1]};
				// The map arrays give triStrip the vertex order for each outline. _mapBvo is also
				// used with _outlineGbo, so both outlines must keep a matching point order.
				_mapFloor = new int[] {0,1,5,2,4,3};
				_mapBvo = new int[] {2,1,3,0,4,5};
				if (!flip) {
					_outlineGbo = _mb.offsetPline(_outlineBvo,_t);
				} else {
					_outlineGbo = _mb.offsetPline(_outlineBvo,-_t);
				}
				_outlineBalkon = new Vector2[] {_m[2],_m[4],_e[4],_e[2]};
				_mapBalkon = new int[] {1,0,2,3};
				_outlineFacade_0 = new Vector2[] {_m[2],_m[3],_s[3],_s[1]};
				_outlineFacade_1 = new Vector2[] {_e[2],_e[1]};
				_outlineFacade_Gang = new Vector2[] {_s[1],_e[1]};
				_outlineFacade_Pui = new Vector2[] {_m[2],_e[2]};
				_outlineBalustrade = new Vector2[] {_m[3],_m[4],_e[4],_e[2]};
			} else {
				_outlineFloor = new Vector2[] {_s[0],_s[4],_e[4],_e[0]};
				_outlineBvo = new Vector2[] {_s[1],_s[2],_e[2],_e[1]};
				_mapFloor = new int[] {0,1,3,2};
				_mapBvo = new int[] {1,0,2,3};
				if (!flip) {
					_outlineGbo = _mb.offsetPline(_outlineBvo,_t);
				} else {
					_outlineGbo = _mb.offsetPline(_outlineBvo,-_t);
				}
				_outlineBalkon = new Vector2[] {_s[2],_s[4],_e[4],_e[2]};
				_mapBalkon = new int[] {1,0,2,3};
				_outlineFacade_0 = new Vector2[] {_s[2],_s[1]};
				_outlineFacade_1 = new Vector2[] {_e[2],_e[1]};
				_outlineFacade_Gang = new Vector2[] {_s[1],_e[1]};
				_outlineFacade_Pui = new Vector2[] {_s[2],_e[2]};
				_outlineBalustrade = new Vector2[] {_s[2],_s[4],_e[4],_e[2]};
			}
		} else {
			if ((_mb.v2Dist(_s[3],_e[3]) - _bb) > 0.3) {
				_outlineFloor = new Vector2[] {_s[0],_s[4],_m[4],_m[3],_e[3],_e[0]};
				_outlineBvo = new Vector2[] {_s[1],_s[2],_m[2],_m[3],_e[3],_e[1]};
				_mapFloor = new int[] {2,1,3,0,4,5};
				_mapBvo = new int[] {0,1,5,2,4,3};
				if (!flip) {
					_outlineGbo = _mb.offsetPline(_outlineBvo,_t);
				} else {
					_outlineGbo = _mb.offsetPline(_outlineBvo,-_t);
				}
				_outlineBalkon = new Vector2[] {_s[2],_s[4],_m[4],_m[2]};
				_mapBalkon = new int[] {1,0,2,3};
				_outlineFacade_0 = new Vector2[] {_m[2],_m[3],_e[3],_e[1]};
				_outlineFacade_1 = new Vector2[] {_s[2],_s[1]};
				_outlineFacade_Gang = new Vector2[] {_s[1],_e[1]};
				_outlineFacade_Pui = new Vector2[] {_m[2],_s[2]};
				_outlineBalustrade = new Vector2[] {_m[3],_m[4],_s[4],_s[2]};
			} else {
				_outlineFloor = new Vector2[] {_s[0],_s[4],_e[4],_e[0]};
				_outlineBvo = new Vector2[] {_s[1],_s[2],_e[2],_e[1]};
				_mapFloor = new int[] {1,0,2,3};
				_mapBvo = new int[] {0,1,3,2};
				if (!flip) {
					_outlineGbo = _mb.offsetPline(_outlineBvo,_t);
				} else {
					_outlineGbo = _mb.offsetPline(_outlineBvo,-_t);
				}
				_outlineBalkon = new Vector2[] {_s[2],_s[4],_e[4],_e[2]};
				_mapBalkon = new int[] {1,0,2,3};
				_outlineFacade_0 = new Vector2[] {_s[2],_s[1]};
				_outlineFacade_1 = new Vector2[] {_e[2],_e[1]};
				_outlineFacade_Gang = new Vector2[] {_s[1],_e[1]};
				_outlineFacade_Pui = new Vector2[] {_e[2],_s[2]};
				_outlineBalustrade = new Vector2[] {_e[2],_e[4],_s[4],_s[2]};
			}
		}
	}
	
	/// <summary>
	/// Fixed-point search: each pass scales _b by gboGoal/area, so b 8 with area 128 and goal 160
	/// gives b 10. It repeats because the area need not grow in proportion to _b. The stop checks
	/// run before the body, so one more rescale happens after the area is within 0.01 of the goal
	/// or the counter passes 100.
	/// </summary>
	public void findGbo() {
		int counter = 0;
		bool findGbo = true;
		float tolerance = 0.01f;
		
		updateOutlines();
		_gboArea = _mb.meshArea(_mb.triStrip(null,_outlineGbo,_mapBvo));
		
		while (findGbo) {
			if (counter > 100) {
				findGbo = false;
			}
			if (_gboArea < _gboGoal + tolerance && _gboArea > _gboGoal - tolerance) {
				findGbo = false;
			}
			updateOutlines();
			_gboArea = _mb.meshArea(_mb.triStrip(null,_outlineGbo,_mapBvo));
			_b = (_b * _gboGoal) / _gboArea;
			counter++;
		}
		// Rebuilds the outlines once more so they match the last rescaled _b.
		updateOutlines();
	}
	
	public void updateMeshes() {
		// Clears the builder first, so repeated calls replace the geometry rather than add to it.
		_mb.clearMesh();
		// The balcony is extruded down by _t and the floor strip is also placed at -_t, so both
		// share the slab thickness _t.
		_mb.Extrude(_outlineBalkon,null,new Vector3(0,-_t,0),true,new Vector3(0,0,0),false,_flip,1);
		_mb.Extrude(_outlineGbo,null,new Vector3(0,_h,0),true,new Vector3(0,0,0),false,_flip,1);
		// Lofts between _outlineBvo and its _t offset _outlineGbo, filling the wall thickness up
		// to height h.
		_mb.Loft(_outlineBvo,_outlineGbo,null,null,true,new Vector3(0,h,0),false,_flip);
		_mb.Extrude(_outlineFacade_Gang,null,new Vector3(0,_h,0),false,new Vector3(0,0,0),false,_flip,3);
		_mb.triStrip(null,_outlineBalkon,_mapBalkon,false,new Vector3(0,0,0),false,_flip,1);
		// The two branches invert the mirror-based flag relative to each other, so the boolean
		// handed to the builder follows both _flip and _mirror. Within either branch,
		// _outlineFacade_0 gets the opposite value from Pui, _outlineFacade_1 and the balustrade.
		if (_flip) {
			_mb.triStrip(null,_outlineFloor,_mapFloor,false,new Vector3(0,-_t,0),false,!mirror,1);
			_mb.triStrip(null,_outlineGbo,_mapBvo,false,new Vector3(0,0,0),false,!mirror);
			_mb.Extrude(_outlineFacade_0,null,new Vector3(0,_h,0),false,new Vector3(0,0,0),false,_mirror,2);
			_mb.Extrude(_outlineFacade_Pui,null,new Vector3(0,_h,0),false,new Vector3(0,0,0),false,!_mirror,3);
			_mb.Extrude(_outlineFacade_1,null,new Vector3(0,_h,0),false,new Vector3(0,0,0),false,!_mirror,2);
			_mb.Extrude(_outlineBalustrade,null,new Vector3(0,1,0),false,new Vector3(0,0,0),false,!_mirror,3);
		} else {
			_mb.triStrip(null,_outlineFloor,_mapFloor,false,new Vector3(0,-_t,0),false,mirror,1);
			_mb.triStrip(null,_outlineGbo,_mapBvo,false,new Vector3(0,0,0),false,mirror);
			_mb.Extrude(_outlineFacade_0,null,new Vector3(0,_h,0),false,new Vector3(0,0,0),false,!_mirror,2);
			_mb.Extrude(_outlineFacade_Pui,null,new Vector3(0,_h,0),false,new Vector3(0,0,0),false,_mirror,3);
			_mb.Extrude(_outlineFacade_1,null,new Vector3(0,_h,0),false,new Vector3(0,0,0),false,_mirror,2);
			_mb.Extrude(_outlineBalustrade,null,new Vector3(0,1,0),false,new Vector3(0,0,0),false,_mirror,3);
		}
		// The gang strip is drawn only when a gang exists, since _outlineGang is null until _gang
		// is first positive.
		if (_gang > 0) {
			_mb.triStrip(null,_outlineGang,null,false,new Vector3(0,0,0),false,!_flip,1);
		}
	}
}
