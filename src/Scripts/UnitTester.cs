/*
 * Runs a Unity on-screen panel that drives a `floor` building model and shows a rent estimate.
 * `Start` builds the `floor` once with six materials, the default dwelling areas and the depths,
 * then calls its full `update`. Every `OnGUI` pass draws the controls and recomputes the rent
 * totals through `opbrengsten`. Sliders push a value into the `floor` only when it differs enough
 * from the value the `floor` already holds. Area lists typed as comma-separated text reach the
 * `floor` only when the update button is pressed.
 */
using UnityEngine;

public class UnitTester : MonoBehaviour
{
	public Material gboMat;
	public Material floorMat;
	public Material facadeMat;
	public Material balkonMat;
	public Material wallMat;
	public Material gangMat;
	public GameObject _core;

	private MeshFilter _filter;
	public GUIStyle customButtonRight;

	private string guiGangbreedte = "1";
	public Texture backgroundTexture;
	public Texture backgroundTexture_red;
	private unit _unit;
	private floor _floor;
	/// <summary>
	/// Slider values for the two dwelling depths, kept here and copied into `_floor.dx` and
	/// `_floor.dy` whenever they drift more than 0.1 away.
	/// </summary>
	private float guiDy = 9f;
	private float guiDx = 9f;

	/// <summary>
	/// Running totals that `opbrengsten` resets and rebuilds on every GUI pass.
	/// </summary>
	private bool _schaarsteGebied = false;
	private float _totHuurVerd = 0.0f;
	private float _totHuurGebouw = 0.0f;
	private float _totInvest = 0.0f;
	/// <summary>
	/// Editable text for the area lists; `_floorAreasX`/`_floorAreasY` below hold the parsed values
	/// that the `floor` and the rent calculation actually use.
	/// </summary>
	private string _sFloorAreasX = "55,70,55";
	private string _sFloorAreasY = "55,40,40,55";
	
	public int toolbarInt = 0;
	public GUIStyle textItalicLeft;
	public GUIStyle textItalicRight;
	public GUIStyle textBoldLeft;
	public GUIStyle textBoldRight;
	public GUIStyle textInvest;
		
	public GameObject cameraTarget;
	public GUIStyle textJallarix;
	
	public Texture[] genwonVars;
	private int _varcount = 0;
	
	private float[] _floorAreasX = new float[3]{55,70,55};
	private float[] _floorAreasY = new float[4]{55,40,40,55};
	
	public Material[] varMaterials;
	public Texture[] varTextures;
	
	public string[] toolbarStrings = new string[3]{"Toolbar1", "Toolbar2", "Toolbar3"};
	/// <summary>
	/// The slider is a float, but only its floor value counts. It starts at 4 while the `floor`
	/// starts at 0 storeys, so the first `OnGUI` pass sees a difference of 4 and builds the upper
	/// floors.
	/// </summary>
	private float _floorNum = 4f;
	private float _bb = 4f;
	private float _bd = 1.2f;
	private float _bi = 0.6f;
	/// <summary>
	/// Yearly yield in percent, used to turn yearly rent into an investment value.
	/// </summary>
	private float _investPerc = 5.2f;
	/// <summary>
	/// `floorNum` is not set here, so `update` builds only the ground floor until the first `OnGUI`
	/// pass syncs the storey count.
	/// </summary>
	void Start( )
	{		
		Material[] _materials = new Material[6]{gboMat, floorMat, facadeMat, balkonMat, wallMat, gangMat};
		_floor = new floor(_materials, _floorAreasX, _floorAreasY, _core);
		_floor.floorAreasX = _floorAreasX;
		_floor.floorAreasY = _floorAreasY;
		_floor.dx = guiDx;
		_floor.dy = guiDy;
		_floor.varMaterials = varMaterials;
		_floor.update();
	}
	
	void OnGUI(){
		cameraTarget.transform.position = _floor.midPt;
		
		
		
		GUI.DrawTexture(new Rect(0,0, 220, Screen.height), backgroundTexture);
		GUI.DrawTexture(new Rect(Screen.width - 220,130, 220, Screen.height - 130),backgroundTexture);
		GUI.DrawTexture(new Rect(Screen.width - 220,0, 220, 130),backgroundTexture_red);
		
		_schaarsteGebied = GUI.Toggle(new Rect((Screen.width-210), 140,200,30),_schaarsteGebied,"Schaarstegebied");
		opbrengsten();
		
		GUI.Label(new Rect(10,10,200,30), "Woningoppervlaktes X (GBO)");
		_sFloorAreasX = GUI.TextField(new Rect(10,30,200,20), _sFloorAreasX);
		GUI.Label(new Rect(10,50,200,30), "Woningoppervlaktes Y (GBO)");
		_sFloorAreasY = GUI.TextField(new Rect(10,70,200,20), _sFloorAreasY);
	
		
		GUI.Label(new Rect(10,140,200,30),"Woningdiepte X: " + string.Format("{0:0.0}", guiDx));
		guiDx = GUI.HorizontalSlider(new Rect(10,160,200,50),guiDx, 6, 15);
		// A change is pushed only past 0.1, so small slider moves pile up in `guiDx` until they
		// cross the threshold.
		if(Mathf.Abs(_floor.dx -  guiDx) > 0.1){
			_floor.dx = guiDx;
			_floor.updateDimensions();
	    	Debug.Log("X calling updates");
		}
		
		GUI.Label(new Rect(10,200,200,30),"Woningdiepte Y: " + string.Format("{0:0.0}", guiDy));
		guiDy = GUI.HorizontalSlider(new Rect(10,220,200,50),guiDy, 6, 15);
		if(Mathf.Abs(_floor.dy -  guiDy) > 0.1){
			_floor.dy = guiDy;
			_floor.updateDimensions();
		}
		
		
		GUI.Label(new Rect(10,260,200,30),"Aantal verdiepingen: " + string.Format("{0:0}", Mathf.Floor(_floorNum)));
		_floorNum = GUI.HorizontalSlider(new Rect(10,280,200,50),_floorNum, 1, 15);
		// Both sides are whole numbers, so any change of storey count triggers a rebuild of the
		// copies, without re-laying out the rows.
		if(Mathf.Abs(_floor.floorNum -  Mathf.Floor(_floorNum))>=1f){
			_floor.floorNum = (int)Mathf.Floor(_floorNum);
			_floor.updateFloorInstances();
		}
		
		GUI.Label(new Rect(10,320,200,30),"Balkon Breedte: " + string.Format("{0:0.0}", _bb));
		_bb = GUI.HorizontalSlider(new Rect(10,340,200,50),_bb, 1, 10);
		if(Mathf.Abs(_floor.bb -  _bb)>=0.1){
			_floor.bb = _bb;
			_floor.updateDimensions();
		}
		GUI.Label(new Rect(10,380,200,30),"Balkon Diepte: " + string.Format("{0:0.0}", _bd));
		_bd = GUI.HorizontalSlider(new Rect(10,400,200,50),_bd, 1, 4);
		if(Mathf.Abs(_floor.bd -  _bd)>=0.1){
			_floor.bd = _bd;
			_floor.updateDimensions();
		}
		GUI.Label(new Rect(10,440,200,30),"Balkon Inset: " + string.Format("{0:0.0}", _bi));
		_bi = GUI.HorizontalSlider(new Rect(10,460,200,50),_bi, 0, 4);
		if(Mathf.Abs(_floor.bi -  _bi) >=0.1){
			_floor.bi = _bi;
			_floor.updateDimensions();
		}
	
	    GUI.SetNextControlName ("update");
		// Reparses both text fields and runs the full rebuild, because a changed list length needs
		// new unit objects, not just new dimensions.
		if(GUI.Button(new Rect(10,95,200,30),"update")){
			_floorAreasX = MyParseFloats(_sFloorAreasX);
			_floorAreasY = MyParseFloats(_sFloorAreasY);
			_floor.floorAreasX = _floorAreasX;
			_floor.floorAreasY = _floorAreasY;
			_floor.update();
		    GUI.FocusControl("update"); 
		}
	  		
		GUI.SetNextControlName ("vars");
		if(GUI.Button(new Rect(Screen.width - 220, Screen.height - 220, 220, 220), genwonVars[_varcount],customButtonRight)){
			
				// Wraps back to 0 after the last image, e.g. with 3 images the index goes 0, 1, 2,
				// 0.
				if(_varcount + 1 > genwonVars.Length - 1){
				_varcount = 0;
				} else {
					_varcount++;
				}
				
			GUI.FocusControl("vars"); 
			
			// The texture swap is skipped when the index has no matching entry in `varTextures`.
			if(_varcount < varTextures.Length){
			varMaterials[0].SetTexture("_MainTex", varTextures[_varcount]);
			varMaterials[1].SetTexture("_MainTex", varTextures[_varcount]);
			varMaterials[2].SetTexture("_MainTex", varTextures[_varcount]);}
		}
		
		GUI.Label(new Rect(10,Screen.height - 60,100,50), "jallarix", textJallarix);
		
		
}
	
	
	/// <summary>
	/// Parses with the invariant culture, so "." is the decimal mark; input that fails to parse
	/// becomes 0 instead of throwing.
	/// </summary>
	float MyParseFloat(string inputValue)
	{
	    float output;
	    try
	    {
	     output = float.Parse(inputValue, System.Globalization.CultureInfo.InvariantCulture);
	    }
	    catch (System.Exception)
	    {
	     output = 0;
	    }
	
	    return output;
	}
	
	/// <summary>
	/// Splits on commas only, so "55,70,55" becomes {55, 70, 55}. An entry that fails to parse
	/// becomes 0 but still counts as a dwelling.
	/// </summary>
	float[] MyParseFloats(string inputValue)
	{
	    string[] items = inputValue.Split(",".ToCharArray()[0]);
	    float[] output = new float[items.Length];

	     for( int i=0; i<items.Length; i++)
	     {
		     output[i] = MyParseFloat(items[i]);
		 }
	    return output;
	}

	/// <summary>
	/// Combines both area lists and, for each area, derives a points value `w` and a monthly amount
	/// `hp`. It then scales these up to per-floor, per-building and investment totals and draws
	/// them as labels.
	/// </summary>
	string opbrengsten()
	{
		float b;
		int i;
		float hp_small = 4.586f;
		float hp_large = 5.034f;
		float hp, w, h;
		char ps = '€';
		// some calculations
		_totInvest = 0.0f;
		_totHuurVerd = 0.0f;
		_totHuurGebouw = 0.0f;

		//calculate maximum point rent - adjust for schaarstegebied if necessary
		if(_schaarsteGebied){
			// Base value added to every dwelling's points; the scarcity toggle raises it by 15.
			h = 101.74f;
		} else {
			h = 86.74f;
		}
		
		// X areas first, then Y areas, so label rows follow that order.
		float[] floorAreas = new float[_floorAreasX.Length+_floorAreasY.Length];
		for(i=0;i<_floorAreasX.Length;i++){
			floorAreas[i] = _floorAreasX[i];
		}
		for(i=0;i<_floorAreasY.Length;i++){
			floorAreas[_floorAreasX.Length+i] = _floorAreasY[i];
		}
		
		string str = "huurpunten per type woning:";
		GUI.Label(new Rect(Screen.width - 210, 160,200,30), string.Format("{0:0} woningen per verdieping", 2*(_floorAreasX.Length + _floorAreasY.Length)));
		GUI.Label(new Rect(Screen.width - 210, 180,200,30), string.Format("{0:0} woningen totaal",_floor.floorNum*2*(_floorAreasX.Length + _floorAreasY.Length)));
		for (i = 0;i<floorAreas.Length; i++){
			b = floorAreas[i];
			// Example: b = 55 without the toggle gives w = 55 − (6 + 15·0.097) + 4.5 + 86.74 ≈
			// 138.8. That is above 80, so hp = 366.9 + 58.8·5.034 ≈ 662.8.
			w = b -(6 + ((b - 40)*0.097f)) + 4.5f + h;
			if(w > 80f){
				hp = 366.9f + (w - 80f)*hp_large;
			} else {
				hp = 183.46f + (w - 40f)*hp_small;
			}
			// Each listed area counts twice, which matches the "2x" label and the 2·count
			// dwellings per floor.
			_totHuurVerd += (2*hp);
			GUI.Label(new Rect(Screen.width - 210, 230+(i*20),200,30), string.Format("2x " + "{0:0.0} m2: " + "{1:0} huurpt.:" , b, w), textItalicLeft);
			GUI.Label(new Rect(Screen.width - 100, 230+(i*20),90,30), string.Format("{0:0.00} "+ps.ToString()+"/mnd", hp), textBoldRight);
		}
		_totHuurGebouw = _totHuurVerd*_floor.floorNum;
		// Monthly building rent × 12 gives yearly rent; dividing by 0.052 multiplies it by about
		// 19.2.
		_totInvest = _totHuurGebouw*12f/(_investPerc/100f);

		GUI.Label(new Rect(Screen.width-210, 10,200,30), string.Format("totale huuropbrengst: "), textBoldLeft);
		GUI.Label(new Rect(Screen.width-210, 30,200,30), string.Format("" + "{0:0} "+ps.ToString()+"/m",_totHuurGebouw), textInvest);
		GUI.Label(new Rect(Screen.width-210, 70,200,30), string.Format("totale beleggingswaarde: "), textBoldLeft);
		GUI.Label(new Rect(Screen.width-210, 100,200,30), string.Format("" + "{0:0} "+ps.ToString(),_totInvest), textInvest);
		
		return str;
	}
}
