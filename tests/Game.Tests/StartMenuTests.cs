/*
 * Tests the start menu of scene 0 by tapping named objects and checking which page StartGUI
 * reports, which objects are active and which child marks were spawned under each button. Level
 * locks follow saved medals: a level is open when it or the level before it has a medal, so the
 * first level without one is playable and every later gap stays locked. StartWith seeds prefs
 * before the scene loads, and AssertLoaded checks the prefs a path into scene 1 leaves behind,
 * along with the ad banner being removed first.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Scene 0's start menu (StartGUI with Pause2, CreateSlider, TickScript), driven through the host's commands.
public class StartMenuTests
{
	static StartGUI Gui => GameObject.Find("Main Camera").GetComponent<StartGUI>();

	// Fresh data folder with these saved ints, then scene 0 loaded and past StartGUI's half-second tap delay.
	static void StartWith(params (string key, int value)[] prefs)
	{
		TestHost.Setup();
		foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
		EngineHost.LoadScene(0);
		EngineHost.Step(40);
	}

	static (string, int)[] Medals(int from, int to)
	{
		// Gives every level from "from" to "to" a bronze medal; Medals(1, 30) yields the 30
		// entries Level1Medal through Level30Medal.
		return Enumerable.Range(from, to - from + 1).Select(n => ("Level" + n + "Medal", 1)).ToArray();
	}

	static bool Has(string button, string mark)
	{
		// Marks are spawned copies under the button, hence the "(Clone)" suffix Unity gives
		// instantiated objects.
		return GameObject.Find(button).transform.FindChild(mark + "(Clone)") != null;
	}

	static string L(int n)
	{
		// L(4) gives "L04", matching the level button names.
		return "L" + n.ToString("00");
	}

	static void Clean()
	{
		// Looks for "Error:" anywhere in a line, not only at its start.
		Assert.DoesNotContain(TestHost.Log, l => l.Contains("Error:"));
	}

	static void AssertLoaded(int mode, int level)
	{
		Assert.Equal(1, EngineHost.LoadedLevel);
		Assert.Equal(mode, PlayerPrefs.GetInt("Mode"));
		Assert.Equal(level, PlayerPrefs.GetInt("PLevel"));
		// Every path into scene 1 destroys the banner before the load.
		Assert.Equal("Ad banner destroyed", TestHost.Log[TestHost.Log.IndexOf("LoadLevel 1") - 1]);
	}

	[Fact]
	public void MainPageOpensEachPageBackReturnsAndBackKeyQuitsThroughTheExitAd()
	{
		TestHost.Start();
		// Main-page buttons with the page numbers their taps open.
		foreach (var (button, page) in new[] { ("StartGame", 4), ("BuildMode", 2), ("Options", 3) })
		{
			TestHost.Run("tap " + button);
			Assert.Equal(page, Gui.Menu);
			Assert.True(TestHost.Active("Menu" + page));
			Assert.False(TestHost.Active("Menu0"));
			TestHost.Run("tap Back");
			Assert.Equal(0, Gui.Menu);
			Assert.True(TestHost.Active("Menu0"));
		}
		foreach (string levels in new[] { "Free", "Pro" })
		{
			TestHost.Run("tap StartGame", "tap " + levels, "tap Back");
			Assert.True(TestHost.Active("Menu0"));
		}
		// The back key on another page returns to the main page; on the main page it quits (pro not owned: exit ad first).
		TestHost.Run("tap StartGame", "key joystick button 3");
		Assert.True(TestHost.Active("Menu0"));
		Assert.False(EngineHost.QuitRequested);
		TestHost.Run("key joystick button 3");
		Assert.True(EngineHost.QuitRequested);
		// The exit ad is logged immediately before the quit request.
		Assert.Equal(TestHost.Log.IndexOf("Exit ad shown") + 1, TestHost.Log.IndexOf("Application.Quit"));
		Clean();
	}

	[Fact]
	public void DownloadLoadsSceneOneInModeThreeAndReportsNoServer()
	{
		TestHost.Start();
		// Long enough for the download page to give up on the server.
		TestHost.Run("tap Download", "wait 21");
		Assert.Equal(1, EngineHost.LoadedLevel);
		Assert.Equal(3, PlayerPrefs.GetInt("Mode"));
		Assert.Equal("Ad banner destroyed", TestHost.Log[TestHost.Log.IndexOf("LoadLevel 1") - 1]);
		Assert.Equal("Could not connect to Server.", GameObject.Find("LoadingLevel1").guiText.text);
		Clean();
	}

	[Fact]
	public void LevelPageShowsMedalsLocksAfterFirstOpenLevelSwipesAndStartsAnOpenLevel()
	{
		// Medals on levels 1 to 3 leave level 4 open as the first level without one, and lock 5
		// onward.
		StartWith(("Level1Medal", 3), ("Level2Medal", 2), ("Level3Medal", 1));
		TestHost.Run("tap StartGame", "tap Free");
		Assert.True(Has("L01", "Gold") && Has("L02", "Silver") && Has("L03", "Bronze"));
		Assert.False(Has("L04", "Lock"));
		Assert.True(Has("L05", "Lock") && Has("L40", "Lock"));

		// A locked level opens page 5, which names the level whose medal is still needed.
		TestHost.Run("tap L05");
		Assert.Equal(5, Gui.Menu);
		Assert.Equal("medal on level 4", GameObject.Find("GUI Text2").guiText.text);
		TestHost.Run("tap Cancel");
		Assert.Equal(1, Gui.Menu);
		Assert.False(TestHost.Active("UnlockAllOff"));

		// Swipes move the sliders, held between 0.1 and -0.75 × (3 pages - 1) - 0.1.
		Transform sliders = GameObject.Find("Sliders").transform;
		// One left swipe hits the lower bound: -0.75 × 2 - 0.1 = -1.6.
		TestHost.Run("drag 700 240 100 240", "wait 2");
		Assert.Equal(-1.6f, sliders.position.x, 3);
		TestHost.Run("drag 100 240 400 240", "wait 2", "drag 100 240 700 240");
		Assert.Equal(0.1f, sliders.position.x, 3);

		// A level tapped while the page still slides: the hidden page stops sliding.
		TestHost.Run("tap L04");
		AssertLoaded(1, 4);
		Clean();
	}

	[Fact]
	public void AGapInMedalsLocksEveryLaterLevel()
	{
		// Level 2 opens through level 1's medal, and levels 3 and 5 through their own; 4 and 6 to
		// 40 stay locked.
		StartWith(("Level1Medal", 3), ("Level3Medal", 3), ("Level5Medal", 2));
		TestHost.Run("tap StartGame", "tap Free");
		Assert.False(Has("L02", "Lock"));
		Assert.True(Has("L03", "Gold") && Has("L05", "Silver"));
		Assert.False(Has("L03", "Lock") || Has("L05", "Lock"));
		// Range(6, 35) covers levels 6 to 40.
		foreach (int n in new[] { 4 }.Concat(Enumerable.Range(6, 35)))
			Assert.True(Has(L(n), "Lock"), L(n));
		TestHost.Run("tap L04");
		// The prompt asks for the level before the tapped one.
		Assert.Equal("medal on level 3", GameObject.Find("GUI Text2").guiText.text);
		Assert.Equal(0, EngineHost.LoadedLevel);
		Clean();
	}

	[Fact]
	public void Level31TakesTheCodeThenStarts()
	{
		StartWith(Medals(1, 30));
		// Thirty medals open level 31 on the second page, where a tap first shows the code prompt
		// and sets Unlock31 to 1.
		TestHost.Run("tap StartGame", "tap Free", "drag 700 240 100 240", "wait 2", "tap L31");
		Assert.Equal(1, PlayerPrefs.GetInt("Unlock31"));
		Assert.True(TestHost.Active("Unlock31"));
		// The right code sets Unlock31 to 30 and closes the prompt without starting the level; the
		// next tap starts it.
		TestHost.Run("tap Enter Code", "type Gnar31");
		Assert.Equal(30, PlayerPrefs.GetInt("Unlock31"));
		Assert.False(TestHost.Active("Unlock31"));
		Assert.Equal(0, EngineHost.LoadedLevel);
		TestHost.Run("tap L31");
		AssertLoaded(1, 31);
		Clean();
	}

	[Fact]
	public void Level31StaysLockedWithAWrongCodeAndCancelClosesThePrompt()
	{
		StartWith(Medals(1, 30));
		TestHost.Run("tap StartGame", "tap Free", "drag 700 240 100 240", "wait 2", "tap L31", "tap Enter Code", "type gnar32");
		Assert.Equal(1, PlayerPrefs.GetInt("Unlock31"));
		Assert.True(TestHost.Active("Unlock31"));
		// While the prompt is up a tap on the level underneath does nothing.
		TestHost.Run("tap L31");
		Assert.Equal(0, EngineHost.LoadedLevel);
		TestHost.Run("tap Cancel");
		// Cancel resets Unlock31 to 0, so the next tap shows the prompt again.
		Assert.Equal(0, PlayerPrefs.GetInt("Unlock31"));
		Assert.False(TestHost.Active("Unlock31"));
		TestHost.Run("tap L31");
		Assert.True(TestHost.Active("Unlock31"));
		Assert.Equal(0, EngineHost.LoadedLevel);
		Clean();
	}

	[Fact]
	public void ProPageKeepsLevelsAboveFourLockedBehindThePro()
	{
		StartWith(("ProLevel1Medal", 2), ("ProLevel2Medal", 1), ("ProLevel3Medal", 3), ("ProLevel4Medal", 3));
		TestHost.Run("tap StartGame", "tap Pro");
		Assert.True(Has("L01", "Silver") && Has("L02", "Bronze") && Has("L04", "Gold"));
		// Levels 5 to 10 stay locked whatever medals are saved.
		foreach (int n in Enumerable.Range(5, 6)) Assert.True(Has(L(n), "Lock"), L(n));

		TestHost.Run("tap L05");
		Assert.True(TestHost.Active("GetProOff"));
		TestHost.Run("tap YesPro");
		Assert.Contains(TestHost.Log, l => l.StartsWith("OpenURL market://"));
		Assert.Equal(6, Gui.Menu);
		Assert.True(Has("L05", "Lock"));

		TestHost.Run("tap Back", "tap StartGame", "tap Pro", "tap L03");
		AssertLoaded(1, 3);
		// A pro level also sets ModeP to 2.
		Assert.Equal(2, PlayerPrefs.GetInt("ModeP"));
		Clean();
	}

	[Fact]
	public void PaidUnlockAllOpensFreeLevelsAndExpertButNotPro()
	{
		// Purchases succeed only inside this block; finally restores the unpaid answer for the
		// tests that follow.
		IABUIManager.AnswerPaid(true);
		try
		{
			TestHost.Start();
			TestHost.Run("tap StartGame", "tap Free", "tap L02", "tap UnlockA");
			// The unlock purchase writes this fixed value into SoundX.
			Assert.Equal(72154, EncryptedPlayerPrefs.GetInt("SoundX", 0));
		}
		finally { IABUIManager.AnswerPaid(false); }
		// Reloading the scene redraws the locks from the stored unlock.
		EngineHost.LoadScene(0);
		EngineHost.Step(40);
		TestHost.Run("tap StartGame");
		Assert.False(Has("ExpertMode", "Lock"));
		TestHost.Run("tap Free");
		Assert.DoesNotContain(Enumerable.Range(1, 40), n => Has(L(n), "Lock"));
		TestHost.Run("tap Back", "tap StartGame", "tap Pro");
		Assert.False(Has("L04", "Lock"));
		Assert.True(Has("L05", "Lock"));
		Clean();
	}

	[Fact]
	public void ExpertButtonIsLockedUntilLevel20HasAMedal()
	{
		TestHost.Start();
		TestHost.Run("tap StartGame");
		Assert.True(Has("ExpertMode", "Lock"));
		TestHost.Run("tap ExpertMode");
		Assert.Equal(0, EngineHost.LoadedLevel);
		Assert.Equal(5, Gui.Menu);
		Assert.Equal("medal on level 20", GameObject.Find("GUI Text2").guiText.text);
		Assert.Equal(0, PlayerPrefs.GetInt("Mode"));
		TestHost.Run("tap Cancel");
		Assert.Equal(4, Gui.Menu);
		Clean();

		StartWith(("Level20Medal", 1));
		TestHost.Run("tap StartGame");
		Assert.False(Has("ExpertMode", "Lock"));
		TestHost.Run("tap ExpertMode");
		// Expert mode starts as mode 4 on level 1.
		AssertLoaded(4, 1);
		Clean();
	}

	[Fact]
	public void OptionsPageSetsControlsAndTogglesAndRedrawsFromPrefs()
	{
		TestHost.Start();
		// First-start defaults (Pause2.Start; HideZ from StartGUI.Start).
		foreach (var (key, value) in new[] { ("CMode", 1), ("BPos", 1), ("Sound", 1), ("Explosion", 1), ("HideA", 2), ("HideS", 2), ("HideZ", 1) })
			Assert.Equal(value, PlayerPrefs.GetInt(key));
		// A button counts as selected when its texture is not gray.
		Func<string, bool> on = name => GameObject.Find(name).guiTexture.color != Color.gray;
		TestHost.Run("tap Options");
		Assert.True(on("B1") && !on("B2") && !on("B3") && on("B11") && !on("B12"));

		// B2 also sets BPos to 2, and B3 sets it back to 1.
		TestHost.Run("tap B2");
		Assert.Equal((2, 2), (PlayerPrefs.GetInt("CMode"), PlayerPrefs.GetInt("BPos")));
		Assert.True(on("B2") && !on("B1") && !on("B3"));
		Assert.False(TestHost.Active("B1Off"));
		TestHost.Run("tap B3");
		Assert.Equal((3, 1), (PlayerPrefs.GetInt("CMode"), PlayerPrefs.GetInt("BPos")));
		Assert.True(on("B3") && !on("B2"));
		TestHost.Run("tap B1");
		Assert.Equal(1, PlayerPrefs.GetInt("CMode"));
		Assert.True(TestHost.Active("B1Off"));

		CamFollow cam = Gui.GetComponent<CamFollow>();
		TestHost.Run("tap B12");
		Assert.Equal(2, PlayerPrefs.GetInt("BPos"));
		Assert.True(on("B12") && !on("B11"));
		// BPos 2 places LeanBack at y 0.8 with camera offsets 12, 2, 5; BPos 1 gives 0.15 and 9,
		// 0, 0.
		Assert.Equal(0.8f, GameObject.Find("LeanBack").transform.position.y, 3);
		Assert.Equal((12, 2, 5), (cam.x, cam.y, cam.z));
		TestHost.Run("tap B11");
		Assert.Equal(1, PlayerPrefs.GetInt("BPos"));
		Assert.Equal(0.15f, GameObject.Find("LeanBack").transform.position.y, 3);
		Assert.Equal((9, 0, 0), (cam.x, cam.y, cam.z));

		// Each toggle flips its pref between 1 and 2; Sound at 2 mutes the listener.
		TestHost.Run("tap SB1", "tap XB1", "tap HB1", "tap HB2", "tap HB3");
		Assert.Equal(0, AudioListener.volume);
		foreach (var (key, value) in new[] { ("Sound", 2), ("Explosion", 2), ("HideA", 1), ("HideS", 1), ("HideZ", 2) })
			Assert.Equal(value, PlayerPrefs.GetInt(key));
		TestHost.Run("tap Back", "tap Options");
		// Reopening the page redraws every button and tick from the stored prefs.
		Assert.True(!on("SB1") && !on("XB1") && on("HB1") && on("HB2") && !on("HB3"));
		Assert.True(Has("HB1", "Tick") && !Has("SB1", "Tick"));
		TestHost.Run("tap SB1");
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.Equal(1, AudioListener.volume);
		Clean();
	}

	[Fact]
	public void BuildSlotStartsTheBuilderOnThatSlot()
	{
		TestHost.Start();
		TestHost.Run("tap BuildMode", "tap S07", "wait 1");
		Assert.Equal(1, EngineHost.LoadedLevel);
		Assert.True(GameObject.Find("Main Camera").GetComponent<LevelBuildGUI>().BuildMode);
		// Slot S07 stores BLevel 7 and Mode 2 before scene 1 loads.
		Assert.Equal(7, PlayerPrefs.GetInt("BLevel"));
		Assert.Equal(2, PlayerPrefs.GetInt("Mode"));
		Clean();
	}
}
