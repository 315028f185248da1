/*
 * Tests drive the example scenes end to end: Play loads a scene through Program.Load and feeds
 * frame lines through Program.Frame, as standard input would, while all console output is caught
 * in _screen. Assertions read the script's private fields by reflection, count tagged scene
 * objects and match printed control lines. Console output, GUI state, the scene and the current
 * culture are all process-wide, so the tests run one at a time and each Play starts from a freshly
 * loaded scene.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of ../shared/design.md, each driving the scene through example/'s own set-up.
public class JobTests {
	/// <summary>
	/// xUnit makes a new instance per test, so this holds only the current test's printout; Shown
	/// searches it from the end.
	/// </summary>
	readonly StringWriter _screen = new StringWriter();
	MonoBehaviour _script;

	/// <summary>
	/// Console must be redirected before Load, so that anything Start prints is caught too.
	/// </summary>
	void Play(string scene, params string[] frames) {
		Console.SetOut(_screen);
		_script = Program.Load(scene);
		Frames(frames);
	}

	void Frames(params string[] frames) {
		foreach (string frame in frames) { Program.Frame(_script, frame); }
	}

	static object Field(object o, string name) {
		return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
	}

	/// <summary>
	/// Reads a unit array held by the script's _floor, such as _rowX.
	/// </summary>
	unit[] Row(string name) { return (unit[])Field(Field(_script, "_floor"), name); }
	/// <summary>
	/// Rows come in the order X, Y, XX, YY, which AssertAreasMet relies on.
	/// </summary>
	unit[] Units() { return new[] { "_rowX", "_rowY", "_rowXX", "_rowYY" }.SelectMany(Row).ToArray(); }

	// the last frame's line of the control at that rect
	string Shown(string control) { return _screen.ToString().Split('\n').Last(l => l.StartsWith(control)).Trim(); }

	void AssertAreasMet(float[] x, float[] y) {
		// Goals repeat as x, y, x, y because the XX and YY rows take the same goals as X and Y.
		Assert.Equal(x.Concat(y).Concat(x).Concat(y), Units().Select(u => u.gboGoal));
		Assert.All(Units(), u => Assert.InRange(u.gboArea, u.gboGoal - 0.01f, u.gboGoal + 0.01f));
	}

	[Fact]
	public void StartBuildsTheFloorFromTheDefaultAreas() {
		Play("UnitTester");
		Assert.Equal(14, GameObject.FindGameObjectsWithTag("Unit").Length);
		AssertAreasMet(new float[] { 55, 70, 55 }, new float[] { 55, 40, 40, 55 });
		// The core sits halfway along the end point of the last X unit.
		Assert.Equal(Row("_rowX").Last().ep.x / 2, ((GameObject)Field(_script, "_core")).transform.position.x, 3);

		Frames("", "");
		Vector3 target = ((GameObject)Field(_script, "cameraTarget")).transform.position;
		Assert.Equal(Row("_rowX").Last().ep.x / 2, target.x, 3);
		Assert.Equal(Row("_rowY").Last().ep.y / 2, target.z, 3);

		// a floor made without areas builds from its own defaults
		floor plain = new floor(new Material[6], core: new GameObject("core")) { varMaterials = new Material[3] };
		plain.update();
		Assert.Equal(new float[] { 55, 70, 55, 55, 55 }, new[] { "_rowX", "_rowY" }.SelectMany(r => (unit[])Field(plain, r)).Select(u => u.gboGoal));
	}

	[Fact]
	public void UpdateRebuildsTheFloorFromTheTypedAreas() {
		// The first click lands in the text field and focuses it, the typed text replaces its
		// contents, and the second click applies it; the next click must not land in the field, or
		// focus would stay there.
		Play("UnitTester", "", "click 20 40", "type 60,80", "click 100 110");
		// 2 X and 4 Y areas, each in its own row and its XX or YY copy, make 12 units a storey.
		Assert.Equal(12 * 4, GameObject.FindGameObjectsWithTag("Unit").Length);
		AssertAreasMet(new float[] { 60, 80 }, new float[] { 55, 40, 40, 55 });

		// an item that is no number counts as 0, and the floor still builds
		Frames("click 20 40", "type 55,abc", "click 100 110");
		Assert.Equal(12 * 4, GameObject.FindGameObjectsWithTag("Unit").Length);
		// Only the first unit's area is checked, since a goal of 0 is what the unread item gives.
		Assert.Equal(new float[] { 55, 0 }, Row("_rowX").Select(u => u.gboGoal));
		Assert.InRange(Row("_rowX")[0].gboArea, 54.99f, 55.01f);

		// a decimal point reads the same on a Dutch machine
		CultureInfo.CurrentCulture = new CultureInfo("nl-NL");
		Frames("click 20 40", "type 55.5,80", "click 100 110");
		// Restored straight away so later tests and the assertions run under the invariant
		// culture.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Assert.Equal(new float[] { 55.5f, 80 }, Row("_rowX").Select(u => u.gboGoal));
	}

	[Fact]
	public void DepthSlidersLayTheUnitsOutAgainKeepingTheirAreas() {
		Play("UnitTester", "");
		float width = Row("_rowX").Last().ep.x;
		Program.Frame(_script, "click 110 170"); // depth X: 6 + 100 / 200 * 9
		Program.Frame(_script, "click 60 230"); // depth Y: 6 + 50 / 200 * 9
		// Each row and its copy share one depth.
		Assert.All(Row("_rowX").Concat(Row("_rowXX")), u => Assert.Equal(10.5f, u.d));
		Assert.All(Row("_rowY").Concat(Row("_rowYY")), u => Assert.Equal(8.25f, u.d));
		Assert.True(Row("_rowX").Last().ep.x < width - 1);
		AssertAreasMet(new float[] { 55, 70, 55 }, new float[] { 55, 40, 40, 55 });
	}

	[Fact]
	public void FloorsSliderStacksCopiesOneStoreyApart() {
		// The floors slider starts at x = 10 and is 200 wide, so 6.6 floors become six storeys.
		Play("UnitTester", "", "click 90 290"); // 1 + 80 / 200 * 14 = 6.6 floors
		GameObject[] units = GameObject.FindGameObjectsWithTag("Unit");
		Assert.Equal(6 * 14, units.Length);
		Assert.Equal(new float[] { 0, 3, 6, 9, 12, 15 }, units.Select(g => g.transform.position.y).Distinct().OrderBy(y => y));
		// Storey 0 has the original core, so clones appear only from storey 1 up.
		Assert.Equal(new float[] { 3, 6, 9, 12, 15 }, Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.name == "_core(Clone)").Select(g => g.transform.position.y));

		// At the slider's left end the count falls back to one storey.
		Program.Frame(_script, "click 10 290");
		Assert.Equal(14, GameObject.FindGameObjectsWithTag("Unit").Length);
	}

	[Fact]
	public void BalconySlidersRebuildTheUnitsWithInsetNeverAboveDepth() {
		Play("UnitTester", "", "click 110 350", "click 10 410", "click 209 470"); // width 5.5, depth 1, inset 3.98
		// Inset asks 3.98 but comes out as the depth of 1.
		Assert.All(Units(), u => Assert.Equal(new[] { 5.5f, 1f, 1f }, new[] { u.bb, u.bd, u.bi }));
		AssertAreasMet(new float[] { 55, 70, 55 }, new float[] { 55, 40, 40, 55 });
	}

	[Fact]
	public void RevenuePanelShowsRentAndValueRaisedInSchaarstegebied() {
		Play("UnitTester", "", "");
		Assert.Equal("Label (814,160,200,30) 14 woningen per verdieping", Shown("Label (814,160,"));
		Assert.Equal("Label (814,180,200,30) 56 woningen totaal", Shown("Label (814,180,"));
		Assert.Equal("Label (814,230,200,30) 2x 55.0 m2: 139 huurpt.:", Shown("Label (814,230,"));
		Assert.Equal("Label (924,230,90,30) 662.82 €/mnd", Shown("Label (924,230,"));
		Assert.Equal("Label (814,30,200,30) 36573 €/m", Shown("Label (814,30,"));
		Assert.Equal("Label (814,100,200,30) 8439842 €", Shown("Label (814,100,"));

		// The point lies inside the Schaarstegebied toggle's rect (814, 140, 200, 30).
		Program.Frame(_script, "click 900 150");
		Assert.Equal("Toggle (814,140,200,30) Schaarstegebied True", Shown("Toggle"));
		Assert.Equal("Label (814,230,200,30) 2x 55.0 m2: 154 huurpt.:", Shown("Label (814,230,"));
		Assert.Equal("Label (924,230,90,30) 738.33 €/mnd", Shown("Label (924,230,"));
	}

	[Fact]
	public void VariantButtonShowsTheNextImageAndSwapsTheFacadeTexture() {
		// The blank frame after the click redraws the button with its new image; the names are the
		// placeholders Load gives array elements.
		Play("UnitTester", "", "click 900 650", "");
		Material[] variants = (Material[])Field(_script, "varMaterials");
		Assert.Equal("Button (804,548,220,220) genwonVars1", Shown("Button (804,"));
		Assert.All(variants, m => Assert.Equal("varTextures1", m.mainTexture.name));
		Assert.All(GameObject.FindGameObjectsWithTag("Unit"), g => Assert.Contains(g.renderer.sharedMaterials[2], variants));

		// after the last image comes the first again
		Frames("click 900 650", "click 900 650", "");
		Assert.Equal("Button (804,548,220,220) genwonVars0", Shown("Button (804,"));
		Assert.All(variants, m => Assert.Equal("varTextures0", m.mainTexture.name));
	}

	[Fact]
	public void MeshBuilderTesterLogsTwoSubmeshesOfThirtyVertices() {
		Play("meshBuilderTester");
		Assert.Contains("submeshcount: 2\n", _screen.ToString());
		Assert.Contains("vertexcount: 30\n", _screen.ToString());
	}
}
