/*
 * Drives the game through TestHost commands and EngineHost frame steps to check behaviour that
 * depends on the device or on outside services: gamepad cursor navigation, the pad's prompts and
 * analogue inputs, tablet detection from screen size, the tournament entry, store purchases, ads,
 * analytics and the small scene components. Each test starts with TestHost.Setup or TestHost.Start
 * and then reads state back through scene lookups, PlayerPrefs and the host's text log. Most tests
 * end by asserting that the log holds no error line. Environment variables stand in for device and
 * service settings, and the Settings helper scopes them to one test. Static state that a test
 * changes (pad connection, store answer, tournament flag) is reset in a finally block, because the
 * next test would otherwise inherit it.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Device, gamepad and outside-service jobs: the slide-out gamepad, the MOGA pad, tablets, tournaments, the store, ads,
// analytics, rewards, leaderboards, the dated promotion and the small components.
public class DeviceTests
{
	/// <summary>
	/// Only lines that begin with "Error:" fail the test, which is narrower than LevelPlayTests'
	/// Clean, where the text may appear anywhere in a line.
	/// </summary>
	static void NoErrors() => Assert.DoesNotContain(TestHost.Log, l => l.StartsWith("Error:"));
	/// <summary>
	/// A null value removes the variable, and Settings relies on this to clear its pairs.
	/// </summary>
	static void Env(string name, string value) => Environment.SetEnvironmentVariable(name, value);
	// Device or service settings for one test: set now, cleared at the end.
	sealed class Settings : IDisposable
	{
		/// <summary>
		/// A flat array that alternates names and values, so it must hold an even number of
		/// strings.
		/// </summary>
		readonly string[] pairs;
		/// <summary>
		/// Every pair is set at construction, so the settings exist before the using body calls
		/// TestHost.Start or Setup and the game reads them.
		/// </summary>
		public Settings(params string[] pairs) { this.pairs = pairs; for (int i = 0; i < pairs.Length; i += 2) Env(pairs[i], pairs[i + 1]); }
		/// <summary>
		/// Each name is removed rather than restored, so any value it held before the test is lost.
		/// </summary>
		public void Dispose() { for (int i = 0; i < pairs.Length; i += 2) Env(pairs[i], null); }
	}
	// Any scene object by name, active or not.
	static GameObject Obj(string name) => EngineHost.SceneObjects.First(o => o.name == name);
	/// <summary>
	/// GameObject.Find returns null for an inactive or missing object, so the guiTexture access
	/// then throws a NullReferenceException instead of returning a colour.
	/// </summary>
	static Color Col(string name) => GameObject.Find(name).guiTexture.color;
	/// <summary>
	/// An element counts as lit when its tint is pure white; alpha is ignored, so a lit element may
	/// still be transparent.
	/// </summary>
	static bool Lit(string name) => Col(name).r == 1 && Col(name).g == 1 && Col(name).b == 1;
	/// <summary>
	/// A lock shows as a cloned Lock prefab directly under the button; FindChild does not search
	/// grandchildren.
	/// </summary>
	static bool Locked(Transform button) => button.FindChild("Lock(Clone)") != null;
	static bool Ticked(string name) => GameObject.Find(name).transform.FindChild("Tick(Clone)") != null;
	static string Text(string name) => GameObject.Find(name).guiText.text;
	static BikeControllerstickbike Bike() => GameObject.Find("Bike").GetComponent<BikeControllerstickbike>();

	/// <summary>
	/// Each press goes through its own TestHost.Run call, so presses are sent one after another
	/// rather than as one command list.
	/// </summary>
	static void Keys(string key, int times)
	{
		for (int i = 0; i < times; i++) TestHost.Run("key " + key);
	}

	// Runs frames (and a little real time, for the level server) until done, at most a minute of game time.
	static void WaitUntil(Func<bool> done)
	{
		// 1200 tries of 0.05 s give the minute. If done never becomes true, the loop simply ends
		// and the assertion that follows reports the failure.
		for (int i = 0; i < 1200 && !done(); i++) HostSession.Wait(0.05f);
	}

	/// <summary>
	/// The slide-out pad is flagged open before scene 0 loads, so the start menu begins in pad
	/// mode; 40 frames then run before the first assertion.
	/// </summary>
	static void StartWithGamepad()
	{
		TestHost.Setup();
		AndroidDevice.GamepadOpen = true;
		EngineHost.LoadScene(0);
		EngineHost.Step(40);
	}

	// The change of a body's spin over the frames of a command (a pad or key input).
	static float Spin(Rigidbody body, string command)
	{
		// Reading before and after the same command cancels out the body's existing spin. Only the
		// x axis is compared.
		float before = body.angularVelocity.x;
		TestHost.Run(command);
		return body.angularVelocity.x - before;
	}

	[Fact]
	public void GamepadCursorLightsAndTapsTheStartPauseAndCrashMenus()
	{
		StartWithGamepad();
		Assert.True(Lit("StartGame"));
		// A single step down must both light BuildMode and unlight StartGame.
		TestHost.Run("key down");
		Assert.True(Lit("BuildMode") && !Lit("StartGame"));
		// Options (bottom right); a finger on a toggle lights its frame.
		Keys("down", 3);
		TestHost.Run("key right", "key joystick button 0", "wait 0.1", "touch 200 360");
		// A frame at alpha 1 is lit and one at alpha 0 is not; only the toggle under the finger
		// changes.
		Assert.Equal(1, Col("B1Frame").a);
		Assert.Equal(0, Col("B2Frame").a);
		// After releasing the touch, joystick button 3 acts as back and returns from Options to
		// Menu0.
		TestHost.Run("release", "key joystick button 3", "wait 0.1");
		Assert.True(TestHost.Active("Menu0"));

		// StartGame, then Free: the level page, paged by walking past its last column.
		TestHost.Run("key joystick button 0", "wait 0.1", "key joystick button 0", "wait 0.1");
		Assert.True(Lit("L01"));
		Keys("right", 5);
		TestHost.Run("wait 0.1");
		// Menu pages hold 15 levels. Five steps right pass the last column, so the Sliders slide
		// left by 0.75 and the cursor lands on L16; five steps left return the page to x 0.
		Assert.Equal(-0.75f, GameObject.Find("Sliders").transform.position.x, 3);
		Assert.True(Lit("L16"));
		Keys("left", 5);
		Assert.Equal(0, GameObject.Find("Sliders").transform.position.x, 3);
		TestHost.Run("key joystick button 0", "wait 1");
		// Choosing L01 loads scene 1, and with the pad open the touch Left arrow is hidden at
		// alpha 0.
		Assert.Equal(1, EngineHost.LoadedLevel);
		Assert.Equal(0, Col("Left").a);

		// Escape opens the pause menu and two steps right reach Continue; choosing it must close
		// PMenu1 and put timeScale back to 1.
		TestHost.Run("key escape", "key right", "key right", "wait 0.1");
		Assert.True(Lit("Continue"));
		TestHost.Run("key joystick button 0", "wait 0.1");
		Assert.False(TestHost.Active("PMenu1"));
		Assert.Equal(1, Time.timeScale);

		// Crash: the pad's letters pulse; walk to RestartLevel.
		TestHost.Run("move Bike 0 0 3", "move Bike 0 -2.5 10", "wait 1");
		Assert.True(Lit("RestartCheckpoint"));
		float a = Col("XLetter").a;
		EngineHost.Step(1);
		// The two samples are one frame apart: they must differ and both stay inside about 0.1 to
		// 0.5, which is the pulse.
		Assert.InRange(Col("XLetter").a, 0.09f, 0.51f);
		Assert.NotEqual(a, Col("XLetter").a);
		// One step right from RestartCheckpoint reaches RestartLevel; afterwards neither the crash
		// menu nor the crashed flag may remain.
		TestHost.Run("key right", "key joystick button 0", "wait 1");
		Assert.False(TestHost.Active("CMenu1") || Bike().crashed);

		// The pause options page: the cursor walks the options rows (row 2, the sound, alone).
		TestHost.Run("key escape", "key down", "key joystick button 0", "key down", "key down");
		Assert.Equal(1, Col("SB1Frame").a);
		TestHost.Run("key joystick button 0", "key escape");
		Assert.Equal(2, PlayerPrefs.GetInt("Sound"));
		// The finish menu: NextLevel.
		TestHost.Run("move Bike 0 0 3", "move Bike 0 0 48", "wait 1", "key right");
		Assert.True(Lit("NextLevel"));
		TestHost.Run("key joystick button 0", "wait 0.5");
		Assert.Equal("Level2", PlayerPrefs.GetString("CurrentLevel"));

		// Gamepad closed: the touch arrows come back.
		AndroidDevice.GamepadOpen = false;
		EngineHost.Step(2);
		Assert.Equal(0.4f, Col("Left").a, 3);
		NoErrors();
	}

	[Fact]
	public void GamepadCursorTapsTheOptionsProAndBuildSlotPages()
	{
		StartWithGamepad();
		// Options: row 1 holds the button layouts, row 2 the sound toggle alone.
		Keys("down", 4);
		TestHost.Run("key right", "key joystick button 0", "key down", "key right");
		Assert.Equal(1, Col("B12Frame").a);
		TestHost.Run("key joystick button 0", "key down", "key joystick button 0");
		// BPos 2 comes from the second layout in row 1, and Sound 2 comes from the lone toggle in
		// row 2.
		Assert.Equal((2, 2), (PlayerPrefs.GetInt("BPos"), PlayerPrefs.GetInt("Sound")));
		// The pro page's level buttons.
		TestHost.Run("key joystick button 3", "wait 1", "key joystick button 0", "key right", "key joystick button 0", "key right");
		Assert.True(Lit("L02"));
		// A build slot starts the builder on it.
		TestHost.Run("key joystick button 3", "wait 1", "key down", "key joystick button 0", "key right", "key down", "key joystick button 0", "wait 1");
		// The builder opens in scene 1 with BLevel 7, the slot that the down, right, down walk
		// stops on.
		Assert.Equal((1, 7), (EngineHost.LoadedLevel, PlayerPrefs.GetInt("BLevel")));
		NoErrors();
	}

	[Fact]
	public void GamepadHighlighterWalksTheDownloadListAndChangesItsOrder()
	{
		// The server serves three entries with the same author, numbers and one-plank level data.
		// WWW_REDIRECT points the game's requests at it on the loopback address, using the Port
		// the server reports after Start.
		var server = new LevelServer(0);
		server.Start();
		foreach (string name in new string[] { "Canyon", "Loop", "Ridge" })
			server.AddLevel(name, "bob", "30", "40", "60", "Prefabs/Plank3\n0,-1,8/\n0,0,0,1/\n?\n\n\n");
		using (new Settings("WWW_REDIRECT", "http://127.0.0.1:" + server.Port))
		try
		{
			StartWithGamepad();
			TestHost.Run("tap Download");
			// The list is filled from the server, so the test waits for the first row rather than
			// a fixed time.
			WaitUntil(() => Text("LevelText1") == "Canyon");
			TestHost.Run("key down");
			// One step down moves the highlighter to local y 0.64, which is the second row.
			Assert.Equal(0.64f, GameObject.Find("XperiaHighlighter").transform.localPosition.y, 3);
			TestHost.Run("key joystick button 0", "wait 0.1");
			// Selecting the second row opens Loop's detail page, with its Download button lit.
			WaitUntil(() => Text("Level Name") == "Loop");
			Assert.True(Lit("Download"));
			// Walking below the list scrolls it a row; the row separators wrap round.
			TestHost.Run("key left");
			Keys("down", 6);
			// Six downs go one row past the visible list, so the menu scrolls up by 0.11 and
			// Seperator1 wraps to the bottom: 0.805 + 0.11 − 0.99 = −0.075.
			Assert.Equal(0.11f, GameObject.Find("DownloadMenu").transform.position.y, 3);
			Assert.Equal(0.805f + 0.11f - 0.99f, GameObject.Find("Seperator1").transform.position.y, 3);
			Keys("up", 6);

			// The first right-shift press leaves Canyon at the top. The second selects Newest,
			// which puts Ridge first, and left shift switches back to MostDownloaded.
			TestHost.Run("key right shift");
			WaitUntil(() => Text("LevelText1") == "Canyon");
			TestHost.Run("key right shift");
			WaitUntil(() => Text("LevelText1") == "Ridge");
			Assert.True(GameObject.Find("Newest").GetComponent<ButtonPressLevelSort>().isActive);
			TestHost.Run("key left shift");
			Assert.True(GameObject.Find("MostDownloaded").GetComponent<ButtonPressLevelSort>().isActive);

			TestHost.Run("key right", "key joystick button 0");
			// Downloading is asynchronous, so the test waits for the log line before it reads
			// CurrentLevel.
			WaitUntil(() => TestHost.Log.Contains("Level Downloaded"));
			Assert.Equal("Download_Loop", PlayerPrefs.GetString("CurrentLevel"));
			NoErrors();
		}
		finally
		{
			// The server is stopped even when an assertion fails, so no server is left listening.
			server.Stop();
		}
	}

	[Fact]
	public void MogaPadSwapsPromptsPausesGoesBackRestartsLeansAndDrives()
	{
		TestHost.Start();
		try
		{
			// pad moga connects the pad, and its B button then acts as back from the StartGame
			// page to Menu0.
			TestHost.Run("pad moga", "tap StartGame", "pad B");
			Assert.True(TestHost.Active("Menu0"));
			TestHost.Run("tap StartGame", "tap Free", "tap L01", "wait 1");
			Assert.Equal("MogaLayout", Obj("PadLayout").guiTexture.texture.name);
			Assert.Equal(0, Col("Left").a);   // a pad plays: no touch arrows
			TestHost.Run("pad start");
			Assert.True(TestHost.Active("PMenu1"));
			TestHost.Run("pad B");
			Assert.False(TestHost.Active("PMenu1"));

			// The stick leans in proportion up to half way, fully beyond; the triggers drive and brake in proportion.
			var bike = Bike();
			TestHost.Run("move Bike 0 0 3");
			// Worked ratios: a stick at 0.4 leans twice as fast as one at 0.2, while 0.8 gives
			// only 2.5 times the 0.2 lean, the same as 0.5, because the lean stops growing at half
			// travel.
			float lean2 = Spin(bike.rigidbody, "pad stick 0.2"), lean4 = Spin(bike.rigidbody, "pad stick 0.4");
			float lean8 = Spin(bike.rigidbody, "pad stick 0.8");
			TestHost.Run("pad stick 0");
			// The back wheel's spin measures drive and the front wheel's measures braking; a full
			// trigger must give twice what a half trigger gives.
			float drive5 = Spin(bike.BW.rigidbody, "pad trigger 0.5 0"), drive10 = Spin(bike.BW.rigidbody, "pad trigger 1 0");
			float brake5 = Spin(bike.FW.rigidbody, "pad trigger 0 0.5"), brake10 = Spin(bike.FW.rigidbody, "pad trigger 0 1");
			TestHost.Run("pad trigger 0 0");
			Assert.True(lean2 > 0 && drive5 > 0 && brake5 < 0);
			Assert.Equal(2 * lean2, lean4, 5);
			Assert.Equal(2.5f * lean2, lean8, 5);
			Assert.Equal(2 * drive5, drive10, 4);
			Assert.Equal(2 * brake5, brake10, 4);
			// The connected pad's raw joystick button 0 is not read again for the throttle; with no pad it drives.
			Assert.Equal(0, Spin(bike.BW.rigidbody, "key joystick button 0"));
			TestHost.Run("pad off");
			Assert.True(Spin(bike.BW.rigidbody, "key joystick button 0") > 0);

			// After a crash the pad's letters pulse; X restarts from the checkpoint, Y from the start.
			TestHost.Run("pad moga", "move Bike 0 0 25", "move Bike 0 -2.5 26", "wait 1");
			Assert.True(bike.crashed);
			Assert.Equal("MogaX", GameObject.Find("XLetter").guiTexture.texture.name);
			Assert.True(Col("XLetter").a > 0);
			TestHost.Run("pad X", "wait 0.05");
			Assert.False(bike.crashed);
			Assert.Equal(24, bike.transform.position.z, 1);
			TestHost.Run("move Bike 0 -2.5 26", "wait 1", "pad Y", "wait 0.05");
			Assert.False(bike.crashed);
			Assert.Equal(0, bike.transform.position.z, 1);

			// pad pro changes the connected pad's type, and reloading scene 1 must switch the
			// layout image.
			TestHost.Run("pad pro");
			EngineHost.LoadScene(1);
			EngineHost.Step(2);
			Assert.Equal("MogaProLayout", Obj("PadLayout").guiTexture.texture.name);
			NoErrors();
		}
		finally
		{
			// The pad's static state is reset so that later tests start with no pad and centred
			// inputs.
			TestHost.Run("pad off", "pad stick 0", "pad trigger 0 0");
		}
	}

	[Fact]
	public void TabletHalvesAndMovesTheArrowsAndTheTutorial()
	{
		// 1280 px at 160 dpi is 8 inches across, above the five-inch threshold, so the Tablet key
		// becomes 1.
		using (new Settings("DEVICE_WIDTH_PX", "1280", "DEVICE_DPI", "160"))
		{
			TestHost.Start();
			Assert.Equal(1, PlayerPrefs.GetInt("Tablet"));
			TestHost.Run("tap StartGame", "tap Free", "tap L01", "wait 1");
			var left = GameObject.Find("Left").transform;
			// On a tablet the arrows are drawn at half scale and placed at x 0.07.
			Assert.Equal(0.05f, left.localScale.x, 4);
			Assert.Equal(0.07f, left.position.x, 4);
			Assert.Equal(new Vector3(0.45f, 0.1f, 0.5f), GameObject.Find("Layout1Off").transform.localScale);
			NoErrors();
		}
	}

	[Theory]
	[InlineData(800, 480, 160, 0)]
	[InlineData(801, 480, 160, 1)]
	[InlineData(480, 801, 160, 1)]
	public void TabletMeansAboveFiveInchesOnASide(int width, int height, int dpi, int tablet)
	{
		// Worked cases: 800 / 160 = 5.0 inches is not above five, so this is not a tablet; 801 /
		// 160 ≈ 5.006 inches is a tablet, whether that side is the width or the height.
		using (new Settings("DEVICE_WIDTH_PX", width.ToString(), "DEVICE_HEIGHT_PX", height.ToString(), "DEVICE_DPI", dpi.ToString()))
		{
			TestHost.Setup();
			EngineHost.LoadScene(0);
			EngineHost.Step(2);
			// The default of -1 tells an unset Tablet key apart from a written 0.
			Assert.Equal(tablet, PlayerPrefs.GetInt("Tablet", -1));
			NoErrors();
		}
	}

	[Fact]
	public void TournamentButtonIsDimAndOpensNothingUnlessEnabled()
	{
		TestHost.Start();
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("SkillzEnabled", 0));
		// Without the enable setting, the flag stays 0 and the button is drawn dim at alpha 0.25.
		Assert.Equal(0.25f, Col("SkillzMode").a);
		TestHost.Run("tap SkillzMode", "wait 0.5");
		Assert.DoesNotContain("Tournaments opened", TestHost.Log);
		Assert.True(TestHost.Active("Menu0"));
		NoErrors();
	}

	[Fact]
	public void TournamentLevelReportsTheFinishTimeAndReturnsToTheStart()
	{
		// On a device that writes numbers with a decimal comma: the level still reads the crate at y -0.25.
		using (new DeviceCulture("de-DE"))
		using (new Settings("SKILLZ_ENABLED", "1"))
		try
		{
			TestHost.Start();
			// The environment setting turns the stored flag on, and the button is drawn at full
			// alpha.
			Assert.Equal(1, EncryptedPlayerPrefs.GetInt("SkillzEnabled", 0));
			Assert.Equal(1, Col("SkillzMode").a);
			TestHost.Run("tap SkillzMode", "wait 0.5");
			Assert.Equal("Tournament", EngineHost.LoadedLevelName);
			Assert.Equal(48, GameObject.Find("Finish1(Clone)").transform.position.z);
			Assert.Equal(-0.25f, GameObject.Find("Crate2(Clone)").transform.position.y);
			// A crash shows the tap-to-continue prompt and no crash menu; Jump restarts at the start, the clock running on.
			TestHost.Run("move Bike 0 0 3", "wait 1", "move Bike 0 -1.5 10.8", "wait 1");
			// The crash shows the tap-to-continue prompt; the crash menu must stay closed.
			Assert.True(TestHost.Active("TapToContinue"));
			Assert.False(TestHost.Active("CMenu1"));
			TestHost.Run("key Jump", "wait 0.5");
			Assert.False(TestHost.Active("TapToContinue") || Bike().crashed);
			Assert.Equal(0, Bike().transform.position.z, 1);
			var timer = Bike().GetComponent<Timer>();
			TestHost.Run("move Bike 0 0 48", "wait 0.2");
			// The clock runs from z 3 through waits of 1 + 1 + 0.5 s before the finish, so the
			// time is about 2.5 s; the range allows for the final 0.2 s wait.
			Assert.InRange(timer.k, 2.5f, 2.7f);
			Assert.Contains("Tournament final score: Score " + timer.k, TestHost.Log);
			// The banner must be destroyed before scene 0 loads again after the score report.
			Assert.True(TestHost.Log.LastIndexOf("Ad banner destroyed") < TestHost.Log.LastIndexOf("LoadLevel 0"));
			Assert.Equal(0, EngineHost.LoadedLevel);
			NoErrors();
		}
		finally
		{
			// The controller's static tournament flag outlives the scene and would put later tests
			// into tournament mode.
			BikeControllerstickbike.SkillzMode = false;
		}
	}

	[Fact]
	public void PaidStoreHidesTheAds()
	{
		TestHost.Start();
		// The store now answers every purchase as paid, until finally resets it.
		IABUIManager.AnswerPaid(true);
		try
		{
			TestHost.Run("tap StartGame", "tap Free", "tap RemoveAds");
			Assert.Equal(0, Col("RemoveAds").a);
			// A paid RemoveAds hides its own button and the banner.
			Assert.False(MobclixAndroidAdapter.bannerVisible);
			NoErrors();
		}
		finally
		{
			IABUIManager.AnswerPaid(false);
		}
	}

	[Fact]
	public void UnpaidStoreLeavesEveryLockInPlace()
	{
		TestHost.Start();
		// The two encrypted values are read first, to show later that unpaid purchases leave them
		// unchanged.
		int soundH = EncryptedPlayerPrefs.GetInt("SoundH", 0), soundX = EncryptedPlayerPrefs.GetInt("SoundX", 0);
		TestHost.Run("tap StartGame", "tap RemoveAds", "tap Free", "tap L02", "tap UnlockA", "wait 0.5");
		Assert.Contains("Purchase remove_ads: unpaid", TestHost.Log);
		Assert.Contains("Purchase unlock_all: unpaid", TestHost.Log);
		Assert.NotEqual(0, Col("RemoveAds").a);
		Assert.True(MobclixAndroidAdapter.bannerVisible);
		Assert.Equal(soundH, EncryptedPlayerPrefs.GetInt("SoundH", 0));
		Assert.Equal(soundX, EncryptedPlayerPrefs.GetInt("SoundX", 0));
		// Sliders 1 to 3 hold every level button, and only L01 may stand without a lock.
		for (int i = 1; i <= 3; i++)
			foreach (Transform button in GameObject.Find("Slider" + i).transform)
				Assert.Equal(button.name != "L01", Locked(button));
		TestHost.Run("tap Back", "tap StartGame");
		// Expert mode and the pro page's L10 also stay locked.
		Assert.True(Locked(GameObject.Find("ExpertMode").transform));
		TestHost.Run("tap Pro");
		Assert.True(Locked(GameObject.Find("L10").transform));
		NoErrors();
	}

	[Fact]
	public void ServicesShowAdsReportEventsRewardsAndScoresAndDimLeaderboards()
	{
		TestHost.Start();
		Assert.Contains("Analytics event: StartScreen", TestHost.Log);
		Assert.False(MobclixAndroidAdapter.bannerVisible);
		// On the start screen no banner is shown and the leaderboard button is drawn half dim.
		Assert.Equal(0.5f, Col("OpenFeint").a);
		TestHost.Run("tap PocketChange", "tap StartGame");
		Assert.Contains("Rewards: open shop", TestHost.Log);
		Assert.Contains("Analytics event: ButtonStart", TestHost.Log);
		Assert.True(MobclixAndroidAdapter.bannerVisible);
		TestHost.Run("tap Free", "tap L01", "wait 1");
		// IndexOf returns -1 when the line is missing, so this range requires the banner
		// destruction to be logged, and logged before scene 1 loads.
		Assert.InRange(TestHost.Log.IndexOf("Ad banner destroyed"), 0, TestHost.Log.IndexOf("LoadLevel 1"));
		Assert.Contains("Analytics event: StartLevel", TestHost.Log);
		TestHost.Run("key escape");
		// Pausing a level shows the banner again.
		Assert.True(MobclixAndroidAdapter.bannerVisible);
		TestHost.Run("key escape", "move Bike 0 0 3", "wait 0.5", "move Bike 0 0 48", "wait 1");
		Assert.Contains("Analytics event: FinishLevel", TestHost.Log);
		Assert.Contains(TestHost.Log, l => l.StartsWith("Leaderboard Level 1: score "));
		Assert.Contains("Rewards: grant race_for_gold x1", TestHost.Log);
		// After the finish the leaderboard button is drawn at alpha 0.25.
		Assert.Equal(0.25f, Col("HighScores").a);
		NoErrors();
	}

	[Fact]
	public void BackOnTheMainPageShowsTheExitAdThenQuits()
	{
		TestHost.Start();
		TestHost.Run("key escape");
		// The same range check requires the exit ad to be logged before Application.Quit.
		Assert.InRange(TestHost.Log.IndexOf("Exit ad shown"), 0, TestHost.Log.IndexOf("Application.Quit"));
		Assert.True(EngineHost.QuitRequested);
		NoErrors();
	}

	[Fact]
	public void DatedPromotionOutsideItsWindowUnlocksAndReloadsNothing()
	{
		TestHost.Start();
		// Six seconds pass without a tap. Outside the promotion window the first-start page stays
		// up and no notice appears, nothing is unlocked and no scene is loaded.
		TestHost.Run("wait 6");
		Assert.True(TestHost.Active("FirstStart"));
		Assert.False(TestHost.Active("AppOfTheDayText"));
		Assert.DoesNotContain("ProUnlocked", TestHost.Log);
		Assert.DoesNotContain(TestHost.Log, l => l.StartsWith("LoadLevel"));
		Assert.NotEqual(51868, EncryptedPlayerPrefs.GetInt("SoundH", 0));
		Assert.NotEqual(72154, EncryptedPlayerPrefs.GetInt("SoundX", 0));
		NoErrors();
	}

	[Fact]
	public void StartScreenComponentsCopyBuildTickAndClose()
	{
		TestHost.Start();
		Assert.Equal(0.25f, Col("SkillzLogo").a);
		var slider1 = Obj("Menu1").transform.Find("Sliders/Slider1");
		// Slider1 is built with exactly L01 to L15 in order, each labelled with its number alone,
		// and Slider3 ends with 10 buttons.
		Assert.Equal(Enumerable.Range(1, 15).Select(n => "L" + n.ToString("00")), slider1.Cast<Transform>().Select(t => t.name));
		Assert.Equal("09", slider1.Find("L09/Label").guiText.text);
		Assert.Equal(10, Obj("Menu1").transform.Find("Sliders/Slider3").childCount);

		TestHost.Run("tap Options");
		// Options starts with B1 ticked, and tapping B2 moves the single tick.
		Assert.True(Ticked("B1") && !Ticked("B2"));
		TestHost.Run("tap B2");
		Assert.True(Ticked("B2") && !Ticked("B1"));

		// The promotion's notice, shown as MakeThisPro shows it inside its window: a tap closes it after two seconds.
		GameObject.Find("AppOfTheDayUnlocked").SetActiveRecursively(true);
		// A tap before two seconds have passed leaves the notice up; one after closes it.
		TestHost.Run("tapxy 400 20");
		Assert.True(TestHost.Active("AppOfTheDayText"));
		TestHost.Run("wait 2", "tapxy 400 20");
		Assert.False(TestHost.Active("AppOfTheDayText"));
		NoErrors();
	}

	[Fact]
	public void LevelSceneComponentsToastWallsAndASensorThatIgnoresTheWheels()
	{
		TestHost.Start();
		// Saving a build shows the LevelSaved toast, which disappears about a second later.
		TestHost.Run("tap BuildMode", "tap S01", "wait 1", "key escape", "tap Save", "wait 1");
		Assert.True(TestHost.Active("LevelSaved"));
		TestHost.Run("wait 1");
		Assert.False(TestHost.Active("LevelSaved"));

		// Mode 1 with PLevel 1 loads free level 1 directly, without the menus.
		PlayerPrefs.SetInt("Mode", 1);
		PlayerPrefs.SetInt("PLevel", 1);
		EngineHost.LoadScene(1);
		EngineHost.Step(30);
		// The back wall sits at local (0, 15, 15) inside the first background.
		Assert.Equal(new Vector3(0, 15, 15), GameObject.Find("Background0(Clone)").transform.Find("BackWall(Clone)").localPosition);
		// The crash sensor passes through the bike's own wheels, not through a plank.
		TestHost.Run("move Bike 0 0 3", "move FW 0 1.8 4.2", "move BW 0 1.8 4.2", "wait 0.2");
		Assert.False(Bike().crashed);
		TestHost.Run("move Bike 0 -2.5 5", "wait 0.2");
		Assert.True(Bike().crashed);
		NoErrors();
	}
}
