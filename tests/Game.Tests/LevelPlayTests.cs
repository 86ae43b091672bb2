/*
 * Plays levels in scene 1 by moving the bike and sending input commands, and checks level loading,
 * controls, timing, medals, crashes, restarts, the pause menu, expert chaining, level objects, the
 * camera, engine sound and prompts. Tests reach a level either through the start menu (Level1,
 * Expert) or through Load, which writes PlayerPrefs keys and then loads scene 1 directly. Ride
 * jumps the bike across the start line, lets simulated time pass and then puts it on a finish
 * line. Positions and times in the assertions come from the level layout in the heading comment,
 * and every test ends with Clean.
 */
using System;
using UnityEngine;
using Xunit;

// Scene 1 play. Level 1: start z 3, checkpoint gate z 25 (respawn z 24), finish z 48, crate at z 12;
// medal times 40/30/22. Level 2: barrel z 40, anti-gravity zone z 46, finish z 53.
public class LevelPlayTests
{
	/// <summary>
	/// Both properties look the Bike up again on each access, so they follow the newly built bike
	/// after a restart or reload.
	/// </summary>
	static BikeControllerstickbike Bike => GameObject.Find("Bike").GetComponent<BikeControllerstickbike>();
	static Timer Timer => GameObject.Find("Bike").GetComponent<Timer>();
	static Vector3 Pos(string name) => GameObject.Find(name).transform.position;
	static string Text(string name) => GameObject.Find(name).guiText.text;
	/// <summary>
	/// Unity's Vector3 == allows a tiny tolerance, and the failure message shows where the object
	/// actually is.
	/// </summary>
	static void At(float x, float y, float z, string name) => Assert.True(new Vector3(x, y, z) == Pos(name), name + " at " + Pos(name));

	/// <summary>
	/// Fails on any log line that contains "Error:" anywhere in it.
	/// </summary>
	static void Clean() => Assert.DoesNotContain(TestHost.Log, l => l.Contains("Error:"));

	// Frames without the host's real-time pauses (for long runs).
	static void Wait(float seconds) => EngineHost.Step((int)(seconds * 60));

	// From the start menu into free level 1.
	static void Level1()
	{
		TestHost.Start();
		TestHost.Run("tap StartGame", "tap Free", "tap L01", "wait 1");
	}

	// Scene 0 once (FirstStart's keys), then scene 1 with these prefs (pairs of key, value).
	static void Load(params object[] prefs)
	{
		// Each value is cast to int, so every value passed to Load must be an int.
		TestHost.Setup();
		EngineHost.LoadScene(0);
		EngineHost.Step(2);
		for (int i = 0; i < prefs.Length; i += 2) PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
		EngineHost.LoadScene(1);
		// 60 frames give scene 1 time to build the level before the test touches it.
		EngineHost.Step(60);
	}

	// Through the start line, `seconds` of riding, onto the finish line at z.
	static void Ride(float seconds, float finish = 48)
	{
		TestHost.Run("move Bike 0 0 3");
		Wait(seconds);
		// The one-second wait after reaching the finish lets the finish menu open.
		TestHost.Run("move Bike 0 0 " + finish, "wait 1");
	}

	[Fact]
	public void LevelLoadFillsBothLayersAndReleasesThePhysicsLayer()
	{
		Level1();
		Assert.Equal("Level1", PlayerPrefs.GetString("CurrentLevel"));
		// Static pieces are placed under LevelObjects; loose pieces go under LevelObjectsP and get
		// non-kinematic rigidbodies.
		Assert.Equal("LevelObjects", GameObject.Find("Finish1(Clone)").transform.parent.name);
		var crate = GameObject.Find("Crate2(Clone)");
		Assert.Equal("LevelObjectsP", crate.transform.parent.name);
		Assert.False(crate.rigidbody.isKinematic);
		At(0, 0, 0, "Bike");
		// Before the bike crosses the start line, it stays at the origin and the clock does not
		// run.
		Assert.False(Timer.timing);
		Clean();

		// HideS 1 hides Prop2 in pro level 1, and HideS 2 shows it.
		Load("Mode", 1, "ModeP", 2, "PLevel", 1, "HideS", 1);
		Assert.Equal("ProLevel1", PlayerPrefs.GetString("CurrentLevel"));
		Assert.True(TestHost.Active("Crate3(Clone)"));
		Assert.False(TestHost.Active("Prop2(Clone)"));
		Load("Mode", 1, "ModeP", 2, "PLevel", 1, "HideS", 2);
		Assert.True(TestHost.Active("Prop2(Clone)"));
		// Every level the menus offer has its own start and finish.
		Load("Mode", 1, "PLevel", 3);
		Assert.Equal(35, Pos("Finish1(Clone)").z);
		Assert.True(TestHost.Active("Start1(Clone)"));
		// A device that writes numbers with a decimal comma reads the level files the same.
		using (new DeviceCulture("de-DE")) Load("Mode", 1, "PLevel", 1);
		At(0, -0.25f, 12, "Crate2(Clone)");
		Clean();
	}

	[Fact]
	public void ControlsDriveTheWheelsAndLeanTheBikeInEachMode()
	{
		Level1();
		TestHost.Run("touch 700 100", "wait 0.5", "release");
		// A half-second touch on the right side spins the back wheel above 5 rad/s, and holding
		// Down brakes the front wheel.
		Assert.True(Bike.BW.rigidbody.angularVelocity.x > 5);
		TestHost.Run("hold Down 30");
		Assert.True(Bike.FW.rigidbody.angularVelocity.x < -3);
		TestHost.Run("touch 100 100", "wait 0.5", "release");
		Assert.True(GameObject.Find("Bike").rigidbody.angularVelocity.x < -0.2f);
		// Half a second each way: the left lean turns the bike twice as fast as the right one (100 against 50).
		float before = GameObject.Find("Bike").rigidbody.angularVelocity.x;
		TestHost.Run("hold Left 30");
		float left = GameObject.Find("Bike").rigidbody.angularVelocity.x - before;
		TestHost.Run("hold Right 30");
		// The right lean must add minus half of the left lean's change: a left change of -1.0 must
		// be followed by a right change of +0.5.
		Assert.Equal(left / -2, GameObject.Find("Bike").rigidbody.angularVelocity.x - before - left, 3);
		Clean();

		Load("Mode", 1, "PLevel", 1, "CMode", 2);
		TestHost.Run("tilt -0.3", "wait 1");
		// CMode 2 is tilt steering and has no arrows; a tilt of -0.3 spins the bike at 0.4 to 0.6.
		Assert.InRange(GameObject.Find("Bike").rigidbody.angularVelocity.x, 0.4f, 0.6f);
		Assert.False(TestHost.Active("Left"));

		Load("Mode", 1, "PLevel", 1, "CMode", 3);
		TestHost.Run("touch 230 100", "wait 1");
		// CMode 3 uses the analog stick, whose knob follows the finger to x 0.2875.
		Assert.Equal(0.2875f, Pos("AnalogB").x, 3);
		Assert.InRange(GameObject.Find("Bike").rigidbody.angularVelocity.x, 0.3f, 0.5f);
		Clean();
	}

	[Fact]
	public void StartCheckpointAndFinishTimeTheRunAndOpenTheFinishMenu()
	{
		Level1();
		TestHost.Run("move Bike 0 0 3", "wait 2");
		Assert.True(Timer.timing);
		// Two seconds after the start line the display reads 2.0-something.
		Assert.StartsWith("2.0", Text("Timer GUI"));
		TestHost.Run("move Bike 0 0 25");
		// Crossing the gate at z 25 moves the respawn point to z 24.
		Assert.Equal(new Vector3(0, 0, 24), Bike.RespawnPosC);
		Assert.False(Bike.crashed);
		Wait(2);
		TestHost.Run("move Bike 0 0 48", "wait 1");
		Assert.True(TestHost.Active("CMenu2"));
		Assert.False(Timer.timing);
		float time = EncryptedPlayerPrefs.GetFloat("Level1bestH", 0);
		// The finish time of about 4 to 5 s is stored both encrypted and plain and shown with two
		// decimals; it is under the 22 s gold time, so Level1Medal is 3.
		Assert.InRange(time, 4, 5);
		Assert.Equal(time, PlayerPrefs.GetFloat("Level1best"));
		Assert.Equal(time.ToString("F2"), Text("BestTime"));
		Assert.Equal("22", Text("MGold"));
		Assert.Equal(3, PlayerPrefs.GetInt("Level1Medal"));
		Assert.False(TestHost.Active("Lock"));
		TestHost.Run("tap NextLevel", "wait 1");
		// With a medal earned, NextLevel advances PLevel to 2 and loads Level2's barrel instead of
		// level 1's crate.
		Assert.Equal(2, PlayerPrefs.GetInt("PLevel"));
		Assert.Equal("Level2", PlayerPrefs.GetString("CurrentLevel"));
		Assert.True(TestHost.Active("Barrel2(Clone)"));
		Assert.False(TestHost.Active("Crate2(Clone)"));
		Clean();
	}

	[Fact]
	public void MedalsFollowTheThresholdsAndKeepTheBest()
	{
		Level1();
		Ride(41);
		// 41 s is over the 40 s limit, so no medal is given, the Lock shows and NextLevel leaves
		// PLevel at 1.
		Assert.Equal(0, PlayerPrefs.GetInt("Level1Medal"));
		Assert.True(TestHost.Active("Lock"));
		TestHost.Run("tap NextLevel");
		Assert.Equal(1, PlayerPrefs.GetInt("PLevel"));

		TestHost.Run("tap RestartLevel", "wait 1");
		Ride(5);
		// A ride of about 5 s is a gold run, so the gold mark MG is drawn at alpha 0.5.
		Assert.Equal(3, PlayerPrefs.GetInt("Level1Medal"));
		Assert.Equal(0.5f, GameObject.Find("MG").guiTexture.color.a);
		float best = EncryptedPlayerPrefs.GetFloat("Level1bestH", 0);
		Assert.InRange(best, 5, 6);

		TestHost.Run("tap RestartLevel", "wait 1");
		Ride(25);
		// 25 s lies between 22 and 30, so silver lights and gold dims. The stored medal and best
		// time stay at the earlier gold run, because neither is ever lowered.
		Assert.Equal(0.05f, GameObject.Find("MG").guiTexture.color.a);
		Assert.Equal(0.5f, GameObject.Find("MS").guiTexture.color.a);
		Assert.Equal(3, PlayerPrefs.GetInt("Level1Medal"));
		Assert.Equal(best, EncryptedPlayerPrefs.GetFloat("Level1bestH", 0));
		Assert.Equal(best.ToString("F2"), Text("BestTime"));
		Clean();
	}

	[Fact]
	public void CrashSwapsInTheRagdollAndTheCrashMenuExits()
	{
		Level1();
		TestHost.Run("move Bike 0 -1.5 10.8", "wait 1");
		Assert.True(Bike.crashed);
		Assert.False(TestHost.Active("Rider"));
		// The crash hides Rider and spawns the ragdoll in its place.
		Assert.True(TestHost.Active("RiderRagDoll(Clone)"));
		Assert.True(TestHost.Active("CMenu1"));
		TestHost.Run("tap Exit", "tap Yes", "wait 1");
		Assert.Equal(0, EngineHost.LoadedLevel);
		Clean();
	}

	[Fact]
	public void RestartCheckpointRespawnsAtTheGateAndRestartLevelAtTheStart()
	{
		Level1();
		// Crashed before the gate; the wreck dragged through the gate moves nothing: the checkpoint is the start.
		TestHost.Run("move Bike 0 0 3", "wait 1", "move Bike 0 -2.8 5", "move Bike 0 0 25", "wait 1");
		TestHost.Run("tap RestartCheckpoint", "wait 0.5");
		At(0, 0, 0, "Bike");
		Assert.False(Timer.timing);

		TestHost.Run("move Bike 0 0 3", "wait 1", "move Bike 0 0 25", "move Bike 0 -2.8 30", "wait 1");
		TestHost.Run("tap RestartCheckpoint", "wait 0.5");
		At(0, 0, 24, "Bike");
		Assert.True(TestHost.Active("Rider"));
		Assert.False(TestHost.Active("RiderRagDoll(Clone)"));
		// A checkpoint restart keeps the clock running, so it reads over 2 s.
		Assert.True(Timer.timing && float.Parse(Text("Timer GUI")) > 2);

		TestHost.Run("move Bike 0 -2.8 30", "wait 1", "tap RestartLevel", "wait 0.5");
		At(0, 0, 0, "Bike");
		Assert.False(Timer.timing);
		// RestartLevel stops the clock and resets the display to 0.00.
		Assert.Equal("0.00", Text("Timer GUI"));
		Clean();
	}

	[Fact]
	public void PauseMenuPausesRestartsSetsControlsAndExits()
	{
		Level1();
		TestHost.Run("key escape");
		// Pausing freezes time and hides the gas button.
		Assert.Equal(0, Time.timeScale);
		Assert.True(TestHost.Active("PMenu1"));
		Assert.Equal(0, GameObject.Find("Gas").guiTexture.color.a);
		TestHost.Run("key escape");
		Assert.Equal(1, Time.timeScale);
		Assert.False(TestHost.Active("PMenu1"));
		TestHost.Run("key escape", "tap Continue");
		Assert.Equal(1, Time.timeScale);

		// The bike is placed at z 20, before the gate, so both restarts return it to z 0.
		TestHost.Run("move Bike 0 0 20", "key escape", "tap RestartCheckpoint", "wait 0.5");
		At(0, 0, 0, "Bike");
		TestHost.Run("move Bike 0 0 20", "key escape", "tap RestartLevel", "wait 0.5");
		At(0, 0, 0, "Bike");
		Assert.Equal(1, Time.timeScale);

		TestHost.Run("key escape", "tap Options", "tap B3");
		// B3 sets the controller's CMode and the stored CMode, and swaps the arrows for the analog
		// stick.
		Assert.Equal(3, Bike.CMode);
		Assert.Equal(3, PlayerPrefs.GetInt("CMode"));
		Assert.False(TestHost.Active("Left"));
		Assert.True(TestHost.Active("AnalogB"));
		TestHost.Run("tap Back");
		Assert.True(TestHost.Active("PMenu1"));
		// Only log lines written after this mark are searched, so an earlier banner destruction
		// does not count.
		int before = TestHost.Log.Count;
		TestHost.Run("tap Exit", "wait 1");
		Assert.Equal(0, EngineHost.LoadedLevel);
		Assert.Contains("Ad banner destroyed", TestHost.Log.GetRange(before, TestHost.Log.Count - before));
		Clean();
	}

	// From the start menu into expert mode (level 20's medal unlocks it).
	static void Expert()
	{
		TestHost.Setup();
		// A medal on level 20 unlocks expert mode.
		PlayerPrefs.SetInt("Level20Medal", 1);
		EngineHost.LoadScene(0);
		EngineHost.Step(40);
		TestHost.Run("tap StartGame", "tap ExpertMode", "wait 1");
	}

	[Fact]
	public void ExpertModeChainsLevelsAndKeepsTheBestDistance()
	{
		Expert();
		// In expert mode the timer display moves to x 0.2 and the checkpoint gate is hidden.
		Assert.Equal(0.2f, Pos("Timer GUI").x);
		Assert.False(TestHost.Active("Gate2(Clone)"));
		Ride(3);
		Assert.True(TestHost.Active("CMenu5"));
		// The completed screen stays up for about 5 s; then Level2 loads, and the clock keeps
		// running.
		Assert.Equal("Level 1 Completed", Text("GUIText1"));
		TestHost.Run("wait 5");
		Assert.False(TestHost.Active("CMenu5"));
		Assert.Equal("Level2", PlayerPrefs.GetString("CurrentLevel"));
		Assert.True(TestHost.Active("Barrel2(Clone)"));
		Assert.True(Timer.timing);
		// The score is the distance at the start plus the crash point at z 20, shown times 100
		// with group separators: a dAtStart of 45 would give 65, shown as "6,500" in an English
		// culture.
		float score = GameObject.Find("Main Camera").GetComponent<Distance>().dAtStart + 20;
		TestHost.Run("move Bike 0 0 20", "move Bike 0 -2.8 20", "wait 1");
		Assert.True(TestHost.Active("CMenu6"));
		Assert.Equal((score * 100).ToString("N0"), Text("Distance GUI"));
		Assert.Equal(score, EncryptedPlayerPrefs.GetFloat("ExpertbestH", 0));
		// Retry starts over from Level1, and a shorter second run leaves the stored best distance
		// unchanged.
		TestHost.Run("tap Retry", "wait 1", "move Bike 0 0 3", "move Bike 0 -2.8 5", "wait 1");
		Assert.Equal("Level1", PlayerPrefs.GetString("CurrentLevel"));
		Assert.Equal(score, EncryptedPlayerPrefs.GetFloat("ExpertbestH", 0));
		Assert.Equal((score * 100).ToString("N0"), Text("GUIScore2"));
		Clean();
	}

	[Fact]
	public void ExpertTimeAddsUpAcrossLevels()
	{
		Expert();
		Ride(3);
		// k totals the time across levels and l times the current level only, so after level 2 k
		// equals level 1's time plus l.
		float first = Timer.k;
		TestHost.Run("wait 6");
		Ride(4, 53);
		Assert.InRange(Timer.l, 6, 6.2f);   // level 2's clock starts 5 s after level 1's finish
		Assert.Equal(first + Timer.l, Timer.k, 3);
		Assert.True(TestHost.Active("CMenu5"));
		Clean();
	}

	[Fact]
	public void BarrelExplodesAndAntiGravityFlipsOnceUntilReset()
	{
		Load("Mode", 1, "PLevel", 2);
		TestHost.Run("move Bike 0 0 46");
		// Reaching z 46 flips gravity to +9.81, and passing the zone again does not flip it back;
		// only RestartLevel restores -9.81.
		Assert.Equal(9.81f, Physics.gravity.y, 3);
		TestHost.Run("move Bike 0 0 50", "move Bike 0 0 46");
		Assert.Equal(9.81f, Physics.gravity.y, 3);
		TestHost.Run("key escape", "tap RestartLevel", "wait 1");
		Assert.Equal(-9.81f, Physics.gravity.y, 3);

		TestHost.Run("move Bike 0 0 39");
		// Reaching z 39, next to the barrel at z 40, blows it up: the blast goes under the physics
		// layer and the debris is thrown upward.
		Assert.False(TestHost.Active("Barrel2(Clone)"));
		Assert.Equal("LevelObjectsP", GameObject.Find("Explosion(Clone)").transform.parent.name);
		Assert.True(GameObject.Find("BarrelDebris(Clone)").rigidbody.velocity.y > 0);
		Assert.True(Bike.crashed);   // the blast's ApplyDamage reaches the bike
		Clean();

		// With Explosion set to 2, the barrel stays and no blast appears, yet the bike still
		// crashes.
		Load("Mode", 1, "PLevel", 2, "Explosion", 2);
		TestHost.Run("move Bike 0 0 39");
		Assert.True(TestHost.Active("Barrel2(Clone)"));
		Assert.False(TestHost.Active("Explosion(Clone)"));
		Assert.True(Bike.crashed);
		Clean();
	}

	[Fact]
	public void CameraFollowsTheRiderAndPansWhenTheBikeIsParked()
	{
		Level1();
		TestHost.Run("move Bike 0 0 20");
		// The camera follows the bike at z 20 from (9, 1, 16), that is 4 behind it.
		At(9, 1, 16, "Main Camera");
		TestHost.Run("move Bike 0 -1.5 10.8", "wait 1");
		// After a crash the camera follows the ragdoll, 5 behind it.
		Assert.Equal(Pos("RiderRagDoll(Clone)").z - 5, Pos("Main Camera").z, 3);

		// The builder keeps the bike parked.
		Load("Mode", 2, "BLevel", 1);
		TestHost.Run("drag 400 400 300 350");
		// Mode 2 is the builder: the bike stays parked and a drag pans the camera to (14, 2.5, 5).
		At(14, 2.5f, 5, "Main Camera");
		Clean();
	}

	[Fact]
	public void EngineSoundShiftsUpOnThrottleAndBackToIdle()
	{
		Level1();
		var audio = GameObject.Find("Bike").audio;
		TestHost.Run("touch 700 100");
		// Throttle starts gear1 and shifts to gear2 after 1.6 s. On release the sound plays
		// idleDown and then settles on idle.
		Assert.Equal("gear1", audio.clip.name);
		TestHost.Run("wait 1.6");
		Assert.Equal("gear2", audio.clip.name);
		TestHost.Run("wait 2", "release");
		Assert.Equal("idleDown", audio.clip.name);
		TestHost.Run("wait 1");
		Assert.Equal("idle", audio.clip.name);
		Clean();
	}

	[Fact]
	public void ReviewPromptOpensAfterLevel15AndYesOpensTheStore()
	{
		Load("Mode", 1, "PLevel", 15);
		// z 35 is the finish line of level 15, and finishing it opens the review prompt and sets
		// LeaveReview to 1.
		Ride(3, 35);
		Assert.True(TestHost.Active("LeaveReview"));
		Assert.Equal(1, PlayerPrefs.GetInt("LeaveReview"));
		TestHost.Run("tap RestartLevel");   // the open prompt holds the finish menu
		Assert.True(Bike.finished);
		TestHost.Run("tap Yes");
		Assert.False(TestHost.Active("LeaveReview"));
		// Yes closes the prompt, sets LeaveReview to 2 and opens a market link.
		Assert.Equal(2, PlayerPrefs.GetInt("LeaveReview"));
		Assert.Contains(TestHost.Log, l => l.StartsWith("OpenURL market:"));
		Clean();
	}

	[Fact]
	public void Level31CodePromptCancelsAndUnlocksWithTheCode()
	{
		Load("Mode", 1, "PLevel", 30);
		Ride(3, 35);
		TestHost.Run("tap NextLevel");
		Assert.True(TestHost.Active("Unlock31"));
		// Finishing level 30 and tapping NextLevel opens the code prompt instead of advancing, so
		// PLevel stays 30.
		Assert.Equal(30, PlayerPrefs.GetInt("PLevel"));
		TestHost.Run("tap Cancel");
		Assert.False(TestHost.Active("Unlock31"));
		Assert.Equal(0, PlayerPrefs.GetInt("Unlock31"));

		TestHost.Run("tap NextLevel", "tap Enter Code", "type Gnar31");
		Assert.False(TestHost.Active("Unlock31"));
		// Entering the code closes the prompt and stores 30 under Unlock31; after that, NextLevel
		// loads Level31.
		Assert.Equal(30, PlayerPrefs.GetInt("Unlock31"));
		TestHost.Run("tap NextLevel", "wait 1");
		Assert.Equal("Level31", PlayerPrefs.GetString("CurrentLevel"));
		Clean();
	}
}
