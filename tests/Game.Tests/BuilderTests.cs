/*
 * Drives the level builder end to end through TestHost command strings (tap, touch, wait, release,
 * key, move) and checks the scene, PlayerPrefs and the save files in TestHost.DataDir. Each test
 * starts a fresh host with TestHost.Start and opens a build slot with Open. Place, Gesture and
 * Press then build multi-finger touch sequences, and P turns a pixel or a named button into the "x
 * y" text those commands take. Obj, Layer and Movers read the results back by clone name, by the
 * child order of a layer or by LevelBuildMover component. NoErrors checks that no log line began
 * with Error:.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The level builder (scene 1, Mode 2) driven through the host's commands: the camera looks along -x at the build
// plane x = 0 from (14, 0, 0), so a screen pixel picks a height and depth on that plane.
public class BuilderTests
{
	/// <summary>
	/// Taps BuildMode and then the slot button S0 followed by the digit, so slot 2 taps S02. The
	/// one-second wait lets the level load before the test reads the scene.
	/// </summary>
	static void Open(int slot)
	{
		TestHost.Run("tap BuildMode", "tap S0" + slot, "wait 1");
	}

	/// <summary>
	/// Formats with the invariant culture so that 6.5 stays "6.5" on a decimal-comma machine. A
	/// two-finger touch command joins two of these strings.
	/// </summary>
	static string P(float x, float y)
	{
		return string.Format(CultureInfo.InvariantCulture, "{0} {1}", x, y);
	}

	/// <summary>
	/// Uses the button's current screen point, so the tap follows the button wherever its menu puts
	/// it.
	/// </summary>
	static string P(string button)
	{
		Vector2 p = HostSession.ScreenPoint(GameObject.Find(button));
		return P(p.x, p.y);
	}

	// Palette button held, finger moved to (x, y) and held until the object sits under it, lifted.
	static void Place(string item, float x, float y)
	{
		// A separate tap opens the palette first. The item press and the drag then form one held
		// touch, and the 0.3 s hold comes before the release.
		TestHost.Run("tap Build");
		TestHost.Run("touch " + P(item), "touch " + P(x, y), "wait 0.3", "release", "wait 0.1");
	}

	// One finger picks the object at (x, y), a second finger goes down at (x2, y2), then moves to (x3, y3).
	static void Gesture(float x, float y, float x2, float y2, float x3, float y3)
	{
		// Each touch command lists every finger that is down in that step. The first finger stays
		// on (x, y) throughout so the object stays picked while the second finger moves.
		TestHost.Run("touch " + P(x, y), "touch " + P(x, y) + " " + P(x2, y2), "touch " + P(x, y) + " " + P(x3, y3), "release", "wait 0.1");
	}

	// One finger holds the object at (x, y) while a second finger presses an object button.
	static void Press(float x, float y, string button)
	{
		TestHost.Run("touch " + P(x, y), "touch " + P(x, y) + " " + P(button), "touch " + P(x, y), "release", "wait 0.1");
	}

	/// <summary>
	/// Spawned prefabs carry the "(Clone)" suffix, so Obj("Crate2") looks up "Crate2(Clone)".
	/// </summary>
	static GameObject Obj(string prefab)
	{
		return GameObject.Find(prefab + "(Clone)");
	}

	/// <summary>
	/// Returns child names in transform order with the suffix removed, so tests can compare the
	/// order of pieces in a layer.
	/// </summary>
	static List<string> Layer(string layer)
	{
		var names = new List<string>();
		foreach (Transform c in GameObject.Find(layer).transform) names.Add(c.name.Replace("(Clone)", ""));
		return names;
	}

	/// <summary>
	/// Every scene object that has a LevelBuildMover, in EngineHost.SceneObjects order.
	/// </summary>
	static List<LevelBuildMover> Movers()
	{
		return EngineHost.SceneObjects.Select(g => g.GetComponent<LevelBuildMover>()).Where(m => m != null).ToList();
	}

	static LevelBuildGUI Builder { get { return Camera.main.GetComponent<LevelBuildGUI>(); } }

	/// <summary>
	/// The 0.02 tolerance absorbs float error from the projection of screen pixels onto the build
	/// plane.
	/// </summary>
	static void Near(float expected, float actual)
	{
		Assert.InRange(actual, expected - 0.02f, expected + 0.02f);
	}

	static void NoErrors()
	{
		// The stub's Debug.LogError writes lines starting with "Error:", so this fails if any
		// error was logged during the test.
		Assert.DoesNotContain(TestHost.Log, l => l.StartsWith("Error:"));
	}

	[Fact]
	public void SlotOpensItsSavedFilesOrTheDefaultLevelAndWritesTheWorkingCopy()
	{
		TestHost.Start();
		// Each piece takes three lines: the prefab path, the position ending in "/", and the
		// rotation x,y,z,w ending in "/". The plain file fills LevelObjects and the p file fills
		// LevelObjectsP.
		File.WriteAllText(Path.Combine(TestHost.DataDir, "LevelSave2.txt"), "Prefabs/Crate2\n0,1,5/\n0,0,0,1/\n");
		File.WriteAllText(Path.Combine(TestHost.DataDir, "LevelSave2p.txt"), "Prefabs/Barrel2\n0,2,6/\n0,0,0,1/\n");
		Open(2);
		Assert.Equal(2, PlayerPrefs.GetInt("BLevel"));
		Assert.Equal("BLevel2", PlayerPrefs.GetString("CurrentLevel"));
		Assert.True(Builder.BuildMode && Builder.BOn);
		Assert.Equal(new[] { "Crate2" }, Layer("LevelObjects"));
		Assert.Equal(new[] { "Barrel2" }, Layer("LevelObjectsP"));
		Assert.Equal(new Vector3(0, 2, 6), Obj("Barrel2").transform.position);
		// Pieces in the physics layer are held kinematic while building.
		Assert.True(Obj("Barrel2").rigidbody.isKinematic);
		Assert.Equal("Prefabs/Crate2", Obj("Crate2").GetComponent<LevelBuildMover>().GetPrefab());
		// Opening the slot writes the physics layer to the working file Tempp.txt.
		Assert.StartsWith("Prefabs/Barrel2\n0,2,6/\n", File.ReadAllText(Path.Combine(TestHost.DataDir, "Tempp.txt")));
		Assert.True(GameObject.Find("Bike").rigidbody.isKinematic);
		Assert.True(TestHost.Active("PreviousItem"));
		NoErrors();

		// The second Start resets the host. Slot 3 has no save files, so the default level with
		// two Plank3, Start1 and Finish1 loads, and Tempp.txt is still written.
		TestHost.Start();
		Open(3);
		Assert.Equal(new[] { "Plank3", "Plank3", "Start1", "Finish1" }, Layer("LevelObjects"));
		Assert.Empty(Layer("LevelObjectsP"));
		Assert.True(File.Exists(Path.Combine(TestHost.DataDir, "Tempp.txt")));
		NoErrors();
	}

	[Fact]
	public void PalettePlacesSizeTwoObjectsAndPreviousItemPastesWithTheLastRotation()
	{
		TestHost.Start();
		Open(1);
		TestHost.Run("tap Build");
		// Build swaps Menu0 for the palette Menu1, and Back returns to Menu0.
		Assert.True(TestHost.Active("Menu1") && !TestHost.Active("Menu0"));
		TestHost.Run("tap Back");
		// A plain tap on a palette item spawns its size-2 variant, whose prefab path ends in the
		// digit 2.
		foreach (string item in new[] { "Crate", "Barrel", "Gate", "Prop" })
		{
			TestHost.Run("tap Build", "tap " + item);
			Assert.Equal("Prefabs/" + item + "2", Obj(item + "2").GetComponent<LevelBuildMover>().GetPrefab());
		}
		Place("Plank", 400, 300);
		Transform plank = Obj("Plank2").transform;
		Assert.Equal("LevelObjects", plank.parent.name);
		Near(0, plank.position.x);
		// Pixel y 300 is 60 px above the 240 centre. At distance 14 with a 30 degree half-angle,
		// that gives 60/240 * 14 * tan 30 ≈ 0.25 * 8.083 ≈ 2.02.
		Near(60 / 240f * 14 * Mathf.Tan(30 * Mathf.Deg2Rad), plank.position.y);
		Near(0, plank.position.z);
		Assert.True(Builder.levelChanged);
		Assert.True(TestHost.Active("Menu0") && !TestHost.Active("Menu1"));

		// Moving the second finger up from (600, 200) to (600, 100) tilts the plank. The pasted
		// copy shows the same 360 - 31.25 degrees about x.
		Gesture(400, 300, 600, 200, 600, 100);
		TestHost.Run("tap PreviousItem");
		var planks = Movers().Where(m => m.GetPrefab() == "Prefabs/Plank2").ToList();
		Assert.Equal(2, planks.Count);
		Near(360 - 31.25f, planks[0].transform.eulerAngles.x);
		Near(360 - 31.25f, planks[1].transform.eulerAngles.x);
		NoErrors();
	}

	[Fact]
	public void AnObjectIsPickedDraggedRotatedResizedMovedBetweenLayersAndDeleted()
	{
		TestHost.Start();
		Open(1);
		Place("Crate", 400, 300);
		// Dragging to (450, 330) puts the crate 90 px above and 50 px right of the centre. With
		// the plane's half-extents of 8.083 and 13.472 at distance 14, that gives y ≈ 90/240 *
		// 8.083 ≈ 3.03 and z ≈ 50/400 * 13.472 ≈ 1.68.
		TestHost.Run("touch 400 300", "touch 450 330", "wait 0.3", "release", "wait 0.1");
		Transform crate = Obj("Crate2").transform;
		Near(90 / 240f * 8.083f, crate.position.y);
		Near(50 / 400f * 13.472f, crate.position.z);

		Gesture(450, 330, 600, 200, 600, 100);
		Near(360 - 31.25f, Obj("Crate2").transform.eulerAngles.x);

		// Minus replaces Crate2 with Crate1 and keeps its rotation and position.
		Press(450, 330, "Minus");
		Assert.Null(Obj("Crate2"));
		Transform small = Obj("Crate1").transform;
		Near(360 - 31.25f, small.eulerAngles.x);
		Near(90 / 240f * 8.083f, small.position.y);

		// Physics toggles the piece: into LevelObjectsP with a kinematic rigidbody, then back to
		// LevelObjects with no rigidbody at all.
		Press(450, 330, "Physics");
		Assert.Equal("LevelObjectsP", small.parent.name);
		Assert.True(small.rigidbody.isKinematic);
		Press(450, 330, "Physics");
		Assert.Equal("LevelObjects", small.parent.name);
		Assert.True(small.rigidbody == null);

		Press(450, 330, "Delete");
		Assert.Null(Obj("Crate1"));
		NoErrors();
	}

	[Fact]
	public void SizeDigitStaysBetweenOneAndThree()
	{
		TestHost.Start();
		// Analog control: the bike reads left-half touches (the palette) while the builder hides its pad.
		PlayerPrefs.SetInt("CMode", 3);
		Open(1);
		Place("Plank", 400, 300);
		Press(400, 300, "Minus");
		Press(400, 300, "Minus");
		// Two Minus presses go from 2 to 1 and then stay at 1. The filter drops the default
		// level's Plank3 pieces.
		Assert.Equal(new[] { "Plank1" }, Layer("LevelObjects").Where(n => n.StartsWith("Plank") && n != "Plank3"));
		TestHost.Run("touch 400 300");
		// While a piece of size 1 is held, the Minus button is dimmed to alpha 0.2 and Plus stays
		// at 1.
		Assert.Equal(0.2f, GameObject.Find("Minus").guiTexture.color.a);
		Assert.Equal(1f, GameObject.Find("Plus").guiTexture.color.a);
		// The dragged plank's join markers sit at its ends, also for the odd length 5.
		Assert.Equal(new[] { -2.5f, 2.5f }, Obj("Plank1").transform.Cast<Transform>().Where(c => c.name.StartsWith("PJ")).Select(c => c.localPosition.z).OrderBy(z => z));
		TestHost.Run("release", "wait 0.1");

		Press(400, 300, "Plus");
		Press(400, 300, "Plus");
		Press(400, 300, "Plus");
		// Three Plus presses go from 1 to 2 to 3 and then stay at 3, leaving three Plank3: this
		// one and the default level's two.
		Assert.Null(Obj("Plank1"));
		Assert.Null(Obj("Plank2"));
		Assert.Equal(3, Layer("LevelObjects").Count(n => n == "Plank3"));
		TestHost.Run("touch 400 300");
		Assert.Equal(0.2f, GameObject.Find("Plus").guiTexture.color.a);
		Assert.Equal(1f, GameObject.Find("Minus").guiTexture.color.a);
		TestHost.Run("release", "wait 0.1");
		NoErrors();
	}

	[Fact]
	public void GridLockSnapsPositionAndRotationAndXDragShiftsDepth()
	{
		TestHost.Start();
		Open(1);
		TestHost.Run("tap GLockOn");
		// Turning the lock on shows GLockOff in place of GLockOn.
		Assert.True(Builder.GridLock && TestHost.Active("GLockOff") && !TestHost.Active("GLockOn"));
		Place("Plank", 430, 400);
		Gesture(430, 400, 600, 200, 600, 300);
		Transform plank = Obj("Plank2").transform;
		// With grid lock on, the drop and the tilt land on grid values: position (0, 5, 1) and 30
		// degrees.
		Assert.Equal(new Vector3(0, 5, 1), plank.position);
		Near(30, plank.eulerAngles.x);

		// XDrag clears RMode, so the second finger's move now shifts depth along x instead of
		// rotating, while y and z stay on the half-unit grid and the angle is kept.
		TestHost.Run("tap XDrag");
		Assert.False(Builder.RMode);
		Gesture(430, 400, 600, 200, 600, 241);
		Assert.Equal(2f, plank.position.x);
		Assert.Equal(0f, plank.position.y % 0.5f);
		Assert.Equal(0f, plank.position.z % 0.5f);
		Near(30, plank.eulerAngles.x);
		NoErrors();
	}

	[Fact]
	public void APlankDroppedWithItsEndOnAnotherPlankMovesToJoinItsEnd()
	{
		TestHost.Start();
		Open(1);
		// The default level's first plank runs z -2..18 at y -1; this plank's end marker is dropped on its left end.
		Place("Plank", 400 - 6.5f / 13.472f * 400, 240 - 0.5f / 8.083f * 240);
		Transform plank = Obj("Plank2").transform;
		Near(-1, plank.position.y);
		Near(-7, plank.position.z);
		// No PJ join marker is left in the scene as a separate object after the join.
		Assert.DoesNotContain(EngineHost.SceneObjects, g => g.name.StartsWith("PJ"));
		NoErrors();
	}

	[Fact]
	public void BackgroundModePlacesTheChosenBackgroundOnTheGridAndATapDeletesIt()
	{
		TestHost.Start();
		Open(1);
		TestHost.Run("tap BMode");
		Assert.True(Builder.BMode && TestHost.Active("ButtonPressed"));
		// tapxy taps a raw screen point. In background mode this opens the Menu2 chooser for the
		// grid cell at that point.
		TestHost.Run("tapxy 200 400");
		Assert.True(TestHost.Active("Menu2") && !TestHost.Active("Menu0"));
		TestHost.Run("tap 7", "wait 0.1");
		GameObject background = Obj("Background7");
		// The tap at x 200 puts the background at z -35, and the later tap at x 600 on the same
		// row puts one at z -5.
		Assert.Equal(new Vector3(-5, -1, -35), background.transform.position);
		Assert.Equal("LevelObjects", background.transform.parent.name);
		Assert.Equal(4, background.transform.childCount);
		TestHost.Run("tapxy 600 400", "tap 3", "wait 0.1");
		Assert.Equal(new Vector3(-5, -1, -5), Obj("Background3").transform.position);

		// Tapping an occupied cell again deletes only the background in that cell.
		TestHost.Run("tapxy 200 400", "wait 0.1");
		Assert.Null(Obj("Background7"));
		Assert.NotNull(Obj("Background3"));
		TestHost.Run("tap BMode");
		Assert.False(Builder.BMode || TestHost.Active("ButtonPressed"));
		NoErrors();
	}

	[Fact]
	public void SaveWritesTheSlotTestTrackPlaysAndBuildModeRestoresTheWorkingCopy()
	{
		TestHost.Start();
		Open(1);
		// The crate sits just above the pause menu's Save button: the tap on Save must not pick it.
		Place("Crate", 240, 226);
		Press(240, 226, "Physics");
		Transform crate = Obj("Crate2").transform;
		Vector3 placed = crate.position;
		Assert.Equal("LevelObjectsP", crate.parent.name);
		Assert.True(Builder.levelChanged);

		TestHost.Run("key escape", "tap Save");
		Assert.Equal(placed, crate.position);
		Assert.True(TestHost.Active("LevelSaved"));
		Assert.False(Builder.levelChanged);
		string[] saved = File.ReadAllLines(Path.Combine(TestHost.DataDir, "LevelSave1.txt"));
		string[] savedP = File.ReadAllLines(Path.Combine(TestHost.DataDir, "LevelSave1p.txt"));
		Assert.Equal(120, saved.Length);
		Assert.Equal(new[] { "Prefabs/Plank3", "Prefabs/Start1", "Prefabs/Finish1" }, new[] { saved[0], saved[3], saved[6] });
		Assert.Equal(120, savedP.Length);
		Assert.Equal("Prefabs/Crate2", savedP[0]);
		// Saving also refreshes the working copy Tempp.txt.
		Assert.Equal(File.ReadAllText(Path.Combine(TestHost.DataDir, "LevelSave1p.txt")), File.ReadAllText(Path.Combine(TestHost.DataDir, "Tempp.txt")));

		TestHost.Run("key escape", "tap TestTrack", "wait 0.5");
		Assert.False(Builder.BOn);
		Assert.False(GameObject.Find("Bike").rigidbody.isKinematic);
		Assert.False(Obj("Crate2").rigidbody.isKinematic);
		Assert.False(TestHost.Active("Menu0"));
		// Moves the crate during the test run, so returning to build mode has to put it back from
		// the working copy.
		TestHost.Run("move Crate2(Clone) 0 -20 5");

		TestHost.Run("key escape", "tap BuildMode", "wait 0.5");
		Assert.True(Builder.BOn);
		Assert.True(GameObject.Find("Bike").rigidbody.isKinematic);
		Assert.True(TestHost.Active("Menu0"));
		// The camera returns to its build view at (14, 0, 0).
		Assert.Equal(new Vector3(14, 0, 0), Camera.main.transform.position);
		Assert.Equal(placed, Obj("Crate2").transform.position);
		Assert.True(Obj("Crate2").rigidbody.isKinematic);
		NoErrors();
	}

	[Fact]
	public void SaveThenLoadGivesTheSameObjectsAtTheSamePlacesAndRotations()
	{
		TestHost.Start();
		Open(1);
		Place("Plank", 300, 350);
		Gesture(300, 350, 600, 200, 600, 260);
		Place("Crate", 500, 400);
		Press(500, 400, "Physics");
		// Writes each mover's layer, prefab, position and rotation to four decimals and sorts the
		// lines, so the comparison ignores object order.
		System.Func<List<string>> layout = () => Movers().Select(m => string.Format(CultureInfo.InvariantCulture, "{0} {1} {2:F4} {3:F4} {4:F4} {5:F4} {6:F4} {7:F4} {8:F4}",
			m.transform.parent.name, m.GetPrefab(), m.transform.position.x, m.transform.position.y, m.transform.position.z,
			m.transform.rotation.x, m.transform.rotation.y, m.transform.rotation.z, m.transform.rotation.w)).OrderBy(s => s).ToList();
		List<string> before = layout();
		// Six movers: the default level's four plus the placed plank and crate.
		Assert.Equal(6, before.Count);
		TestHost.Run("key escape", "tap Save");

		Press(300, 350, "Delete");
		TestHost.Run("touch 500 400", "touch 600 300", "wait 0.3", "release", "wait 0.1");
		Assert.NotEqual(before, layout());
		Assert.True(Builder.levelChanged);

		TestHost.Run("key escape", "tap Load", "wait 0.1");
		Assert.Equal(before, layout());
		// After Load the builder's fileName is Temp.
		Assert.Equal("Temp", Builder.fileName);
		// The same on a device that writes numbers with a decimal comma.
		using (new DeviceCulture("de-DE")) TestHost.Run("key escape", "tap Save", "key escape", "tap Load", "wait 0.1");
		Assert.Equal(before, layout());
		NoErrors();
	}

	[Fact]
	public void HidingScaffoldingDestroysItAndLoadingLeavesProp2Out()
	{
		TestHost.Start();
		File.WriteAllText(Path.Combine(TestHost.DataDir, "LevelSave1.txt"), "Prefabs/Prop2\n0,1,5/\n0,0,0,1/\nPrefabs/Prop1\n0,1,7/\n0,0,0,1/\n");
		Open(1);
		Assert.Equal(new[] { "Prop2", "Prop1" }, Layer("LevelObjects"));
		// Options then HB2 stores HideS = 1 and empties the layer, so Prop1 goes too.
		TestHost.Run("key escape", "tap Options", "tap HB2", "wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("HideS"));
		Assert.Empty(Layer("LevelObjects"));
		// Loading with HideS set brings back Prop1 but leaves Prop2 out.
		TestHost.Run("tap Back", "tap Load", "wait 0.1");
		Assert.Equal(new[] { "Prop1" }, Layer("LevelObjects"));
		NoErrors();
	}
}
