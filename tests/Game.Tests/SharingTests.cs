/*
 * Drives the game through TestHost commands against a LevelServer on a free loopback port, then
 * checks both the on-screen GUI texts and what the server recorded. Tests that need the server
 * call Server() first, which starts it and points WWW_REDIRECT at it; Dispose stops it and clears
 * the variable, so a test that never calls Server() runs with no server to reach. Replies arrive
 * while frames are stepped, so every wait goes through Until rather than a fixed frame count.
 * OpenBuiltSlot and DownloadFirstRow seed saves and walk the menus that several tests share.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// Level sharing (LevelSharer, UploadScores, RatingStars, the DownloadMenu rows) against the server stand-in,
// started on a free loopback port with WWW_REDIRECT pointing at it.
public class SharingTests : IDisposable
{
	/// <summary>
	/// A saved build level in the builder's text form: for each prefab a path line, a line of
	/// positions and a line of rotations, each entry ending in "/". Here two planks, a start at z 3
	/// and a finish at z 35, which the rating test drives the bike between.
	/// </summary>
	const string Layout = "Prefabs/Plank3\n0,-1,8/0,-1,29/\n0,0,0,1/0,0,0,1/\nPrefabs/Start1\n0,0,3/\n0,0,0,1/\nPrefabs/Finish1\n0,0,35/\n0,0,0,1/\n";
	/// <summary>
	/// Set only by Server(); it stays null in tests that run without a server.
	/// </summary>
	LevelServer server;

	LevelServer Server()
	{
		// The port comes from FreePort and is read back through server.Port for the redirect
		// address.
		server = new LevelServer(LevelServer.FreePort());
		server.Start();
		// Game requests go to this base address while the variable is set; Dispose clears it so a
		// later test without a server gets no reply.
		Environment.SetEnvironmentVariable("WWW_REDIRECT", "http://127.0.0.1:" + server.Port);
		return server;
	}

	public void Dispose()
	{
		// Null-conditional because tests that never call Server() leave the field null.
		server?.Stop();
		Environment.SetEnvironmentVariable("WWW_REDIRECT", null);
	}

	// Steps frames with small real sleeps until a reply has landed.
	static void Until(Func<bool> done, int seconds = 20)
	{
		// Wall-clock deadline, not a frame count, because the server answers on its own thread.
		var end = DateTime.UtcNow.AddSeconds(seconds);
		// The short real sleep gives that thread time to reply between stepped frames.
		while (!done() && DateTime.UtcNow < end) { EngineHost.Step(1); Thread.Sleep(2); }
		// done() is checked once more here, so a condition first met on the last loop still
		// passes.
		Assert.True(done(), "timed out");
	}

	/// <summary>
	/// Gives null when no object has that name, so a comparison against expected text fails instead
	/// of throwing.
	/// </summary>
	static string Text(string name) => GameObject.Find(name)?.guiText.text;
	static LevelSharer Sharer => Camera.main.GetComponent<LevelSharer>();
	static void NoErrors() => Assert.DoesNotContain(TestHost.Log, l => l.StartsWith("Error:"));

	// Build slot 1 saved with a tested best time, then the builder opened on it.
	static void OpenBuiltSlot(float bestTime)
	{
		// Layout and the three empty lines of LevelSave1p.txt are what the upload joins with "?",
		// which is why the uploaded file is expected as Layout + "?\n\n\n".
		File.WriteAllText(Path.Combine(TestHost.DataDir, "LevelSave1.txt"), Layout);
		File.WriteAllText(Path.Combine(TestHost.DataDir, "LevelSave1p.txt"), "\n\n\n");
		// The tested best time decides the upload: 200 is refused against the 180-second limit,
		// while 25 goes up as gold 25, silver 37.5 and bronze 62.5.
		EncryptedPlayerPrefs.SetFloat("BLevel1bestH", bestTime);
		TestHost.Run("tap BuildMode", "tap S01");
	}

	// Download page, then the first row's level fetched and started.
	void DownloadFirstRow(string name)
	{
		TestHost.Start();
		TestHost.Run("tap Download");
		Until(() => Text("LevelText1") == name);
		TestHost.Run("tap LevelText1", "tap Download");
		// Done only once the DownloadOff cover is gone again and the server has counted the
		// download; needs Server() to have been called first.
		Until(() => !TestHost.Active("DownloadOff") && server.Levels[name].Downloads > 0);
	}

	[Fact]
	public void UploadRegistersAFreeNameThenSendsStatsAndFile()
	{
		// On a device that writes numbers with a decimal comma: the medal times still go out as 37.5.
		using var culture = new DeviceCulture("de-DE");
		// The name is registered beforehand so the first registration attempt reports it taken.
		Server().AddUser("1", "bob");
		TestHost.Start();
		OpenBuiltSlot(200);
		// Uploading needs both a passed version check and an account id stored under "aid".
		Until(() => Sharer.versionGood && EncryptedPlayerPrefs.GetFloat("aid", -1) != -1);
		TestHost.Run("key escape", "tap UploadLevel");
		Assert.Equal("ERROR: Level too long, Max time: 180 seconds.", Text("EMessage"));
		TestHost.Run("wait 1.1", "tap EMessage");
		Assert.False(TestHost.Active("ShareOff"));

		// With 25 seconds the length check passes; no one is logged in yet, so the register panel
		// opens.
		EncryptedPlayerPrefs.SetFloat("BLevel1bestH", 25);
		TestHost.Run("tap UploadLevel");
		Assert.True(TestHost.Active("RegisterPanel"));
		// Tab moves between the username, password and email fields.
		TestHost.Run("type bob\tsecret\tann@example.org", "tap Submit");
		Until(() => Text("ErrorMessage") == "bob taken, please select a different username.");
		// Three backspaces erase the taken name before the new one is typed.
		TestHost.Run("type \b\b\bann", "tap Submit");
		Until(() => TestHost.Active("UploadPanel"));
		TestHost.Run("type Canyon Run", "tap Submit");
		Until(() => Text("EMessage") == "Level Uploaded Successfully.");

		var level = server.Levels["Canyon Run"];
		// The medal times are sent with a decimal dot even under de-DE.
		Assert.Equal(("ann", "25", "37.5", "62.5"), (level.Maker, level.Gold, level.Silver, level.Bronze));
		Assert.Equal(Layout + "?\n\n\n", level.File);
		Assert.Equal("ann@example.org", server.Users.Values.Single(u => u.Username == "ann").Email);
		TestHost.Run("wait 1.1", "tap Cancel");
		Assert.False(TestHost.Active("ShareOff"));
		NoErrors();
	}

	[Fact]
	public void ProfaneOrEmptyLevelNameIsNotSubmitted()
	{
		// AddUser returns the account id; storing it with "tid" lets the game log in without the
		// register panel.
		int aid = Server().AddUser("12345", "bob");
		TestHost.Start();
		EncryptedPlayerPrefs.SetFloat("aid", aid);
		EncryptedPlayerPrefs.SetString("tid", "12345");
		OpenBuiltSlot(25);
		Until(() => Sharer.versionGood && TestHost.Log.Contains("Logged in user:bob"));
		TestHost.Run("key escape", "tap UploadLevel");
		Assert.True(TestHost.Active("UploadPanel"));
		// The first Submit has an empty name and the second a profane one; neither reaches the
		// server, and the absence of "uploadStats" in the log shows no stats request went out
		// either.
		TestHost.Run("tap Submit", "type Crap Jump", "tap Submit", "wait 0.5");
		Assert.Empty(server.Levels);
		Assert.DoesNotContain(TestHost.Log, l => l.Contains("uploadStats"));

		// Nine backspaces clear the nine characters of "Crap Jump".
		TestHost.Run("type \b\b\b\b\b\b\b\b\bBig Jump", "tap Submit");
		Until(() => Text("EMessage") == "Level Uploaded Successfully.");
		Assert.Equal("bob", server.Levels["Big Jump"].Maker);
		NoErrors();
	}

	[Fact]
	public void BrowseListsSortsFiltersAndFetchesPastTheFirstHundred()
	{
		var s = Server();
		// Only Run 050 (900) and Run 060 (400) have downloads; Run 001 rates 10 / 2 = 5 and every
		// other level 1 / 1 = 1.
		for (int i = 1; i <= 110; i++)
			s.AddLevel("Run " + i.ToString("000"), "bob", "20", "30", "50", Layout + "?",
				downloads: i == 50 ? 900 : i == 60 ? 400 : 0, ratingSum: i == 1 ? 10 : 1, ratingCount: i == 1 ? 2 : 1);
		// Setup instead of Start so the medal pref is written before scene 0 loads; 40 frames pass
		// the menu's tap delay.
		TestHost.Setup();
		PlayerPrefs.SetInt("Download_Run 001Medal", 3);
		EngineHost.LoadScene(0);
		EngineHost.Step(40);
		TestHost.Run("tap Download");
		Until(() => Text("LevelText1") == "Run 001");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("5.00", Text("LevelRating1"));
		var medal = GameObject.Find("LevelMedal1").guiTexture;
		// Medal 3 shows the gold texture, drawn at half alpha.
		Assert.Equal((0.5f, GameObject.Find("LevelMedal1").GetComponent<DownloadMenuMedal>().goldT), (medal.color.a, medal.texture));
		Assert.Equal("Run 002", Text("LevelText2"));

		TestHost.Run("tap MostDownloaded");
		Until(() => Text("LevelText1") == "Run 050");
		Assert.Equal("Run 060", Text("LevelText2"));
		// Run 050's 900 downloads with one rating fall in band 6, which BD6 hides; Run 060's 400
		// stay in band 0.
		TestHost.Run("tap BD6");
		Assert.Equal("Run 060", Text("LevelText1"));
		TestHost.Run("tap Newest");
		Until(() => Text("LevelText1") == "Run 110");

		TestHost.Run("tap TopRated");
		// Top rated arrives in pages of 100; each upward drag scrolls the list, up to 40 tries,
		// until the fetch from startLevel=101 lands. Entries start at index 1, so 110 levels end
		// at levelLoaded 111 and levelNames[101] is Run 101.
		for (int n = 0; n < 40 && Sharer.levelLoaded < 111; n++) TestHost.Run("drag 200 80 200 420", "wait 0.3");
		Assert.Equal(111, Sharer.levelLoaded);
		Assert.Equal("Run 101", Sharer.levelNames[101]);
		Assert.Contains(TestHost.Log, l => l.Contains("getTopRatedDownloads.php?startLevel=101"));
		NoErrors();
	}

	[Fact]
	public void DetailsThenDownloadBuildsAndPlaysWithTheMedalTimes()
	{
		// On a device that writes numbers with a decimal comma, which the server's replies don't use.
		using var culture = new DeviceCulture("de-DE");
		// Rating 12 / 3 = 4 shows as "4,00" under de-DE; the extra crate makes five level objects
		// with the two planks, start and finish.
		Server().AddLevel("Canyon Run", "bob", "20", "30.5", "50", Layout + "Prefabs/Crate2\n0,1.5,15/\n0,0,0,1/\n?\n\n\n", downloads: 7, ratingSum: 12, ratingCount: 3);
		// Added without a file, so fetching its layout fails.
		server.AddLevel("Lost File", "bob", "20", "30", "50");
		TestHost.Start();
		TestHost.Run("tap Download");
		Until(() => Text("LevelText2") == "Lost File");
		Assert.Equal("4,00", Text("LevelRating1"));
		// A level whose file the server has lost: the list stays, and the Download button works again.
		TestHost.Run("tap LevelText2", "tap Download");
		// The loading cover fading to alpha 0 marks the end of the failed fetch.
		Until(() => GameObject.Find("LoadingLevel").guiTexture.color.a == 0);
		Assert.True(TestHost.Active("DownloadOff"));
		Assert.NotEqual("Download_Lost File", PlayerPrefs.GetString("CurrentLevel"));
		TestHost.Run("tap LevelText1");
		// The stored "30.5" is parsed from the server's dot form and printed back in the device's
		// comma form.
		Assert.Equal(new[] { "Canyon Run", "Made by bob", "Downloads: 7", "Difficulty: New", "20,00", "30,50", "50,00" },
			new[] { "Level Name", "Level Maker", "Downloaded", "Difficulty", "MGT", "MST", "MBT" }.Select(Text));

		TestHost.Run("tap Download");
		// The download count moves from 7 to 8 once the level has been fetched and built.
		Until(() => !TestHost.Active("DownloadOff") && server.Levels["Canyon Run"].Downloads == 8);
		var bike = GameObject.Find("Bike").GetComponent<BikeControllerstickbike>();
		Assert.Equal((20f, 30.5f, 50f), (bike.dG, bike.dS, bike.dB));
		Assert.Equal(5, GameObject.Find("LevelObjects").transform.childCount);
		Assert.Equal(1.5f, GameObject.Find("Crate2(Clone)").transform.position.y);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("Download_Canyon Run", PlayerPrefs.GetString("CurrentLevel"));
		// A freshly downloaded level starts with its medal pref at -1.
		Assert.Equal(-1, PlayerPrefs.GetInt("Download_Canyon RunMedal"));
		NoErrors();
	}

	[Fact]
	public void FinishWaitsForAStarThenRatesAndReRatingSendsTheChange()
	{
		Server().AddLevel("Canyon Run", "bob", "20", "30", "50", Layout + "?\n\n\n");
		DownloadFirstRow("Canyon Run");
		// Moving the bike onto the start and then the finish completes a run; the star prompt
		// (CMenu4) shows and CMenu2 waits until a star is chosen.
		TestHost.Run("move Bike 0 0.5 3", "wait 1", "move Bike 0 0.5 35", "wait 1");
		Assert.True(TestHost.Active("CMenu4"));
		Assert.False(TestHost.Active("CMenu2"));

		TestHost.Run("tap Star4");
		Until(() => server.Levels["Canyon Run"].RatingCount == 1);
		Assert.Equal(4, server.Levels["Canyon Run"].RatingSum);
		Assert.True(TestHost.Active("CMenu2"));
		Assert.False(TestHost.Active("CMenu4"));
		TestHost.Run("tap Star2");
		// Re-rating sends only the difference, so the sum goes from 4 to 2 while the count stays
		// 1, and the local rating pref becomes 2.
		Until(() => server.Levels["Canyon Run"].RatingSum == 2);
		Assert.Equal((1, 2), (server.Levels["Canyon Run"].RatingCount, PlayerPrefs.GetInt("Download_Canyon Run_Rating")));
		NoErrors();
	}

	[Fact]
	public void SearchListsMatchesOrNoResults()
	{
		var s = Server();
		// Ratings 5, 4 and 3 set the default row order; Loop's 900 downloads put it in the band
		// BD6 hides.
		s.AddLevel("Canyon Run", "bob", "20", "30", "50", Layout + "?", ratingSum: 5, ratingCount: 1);
		s.AddLevel("Loop", "bob", "20", "30", "50", Layout + "?", downloads: 900, ratingSum: 4, ratingCount: 1);
		s.AddLevel("Canyon Drop", "bob", "20", "30", "50", Layout + "?", ratingSum: 3, ratingCount: 1);
		TestHost.Start();
		TestHost.Run("tap Download");
		Until(() => Text("LevelText3") == "Canyon Drop");
		// A filter (BD6 hides the most downloaded band) leaves the rows past the filtered list empty.
		TestHost.Run("tap BD6");
		Assert.Equal(new[] { "Canyon Run", "Canyon Drop", "" }, new[] { "LevelText1", "LevelText2", "LevelText3" }.Select(Text));
		TestHost.Run("tap Search");
		Assert.Equal("Enter Search Here", Text("LevelText1"));

		// Lower-case "canyon" still finds both Canyon levels, in their listed order.
		TestHost.Run("type canyon");
		Until(() => Text("LevelText2") == "Canyon Drop");
		Assert.Equal("Canyon Run", Text("LevelText1"));
		// Six backspaces clear "canyon" before a query with no matches.
		TestHost.Run("type \b\b\b\b\b\bzzz");
		Until(() => Text("LevelText1") == "No Results Found");
		Assert.Equal("", Text("LevelText2"));
		NoErrors();
	}

	[Fact]
	public void UploadScoresSendsBestTimesMedalsAndRatings()
	{
		Server().AddLevel("Canyon Run", "bob", "20", "30", "50", Layout + "?");
		TestHost.Start();
		// Backs up a built-in level's time and medal and a downloaded level's time, medal and
		// rating.
		EncryptedPlayerPrefs.SetFloat("Level3bestH", 42.5f);
		PlayerPrefs.SetInt("Level3Medal", 2);
		EncryptedPlayerPrefs.SetFloat("Download_Canyon RunbestH", 33);
		PlayerPrefs.SetInt("Download_Canyon RunMedal", 3);
		PlayerPrefs.SetInt("Download_Canyon Run_Rating", 4);
		TestHost.Run("tap Options", "tap Upload Scores");
		Until(() => Text("UploadText2") == "Successful.");
		Assert.Equal("Upload", Text("UploadText1"));

		string saved = server.ScoreBackups.Values.Single().Text;
		// The backup is a run of type/key/value entries ended by "?", f for floats and i for ints;
		// an encrypted float is followed by its "_used_key" entry.
		Assert.Contains("f/Level3bestH/42.5?i/Level3bestH_used_key/", saved);
		Assert.Contains("i/Level3Medal/2?", saved);
		Assert.Contains("f/Download_Canyon RunbestH/33?", saved);
		Assert.Contains("i/Download_Canyon RunMedal/3?i/Download_Canyon Run_Rating/4?", saved);
		NoErrors();
	}

	[Fact]
	public void WithoutAServerTheMenuAndTheUploadSayTheyCannotConnect()
	{
		// No Server() call here, so every request fails.
		TestHost.Start();
		// A failed score upload gives the button back.
		TestHost.Run("tap Options", "tap Upload Scores");
		Until(() => TestHost.Log.Any(l => l.StartsWith("Error submitting Level")));
		Assert.Equal(("Upload Scores", "Please Try again later."), (Text("UploadText1"), Text("UploadText2")));
		TestHost.Run("tap Back", "tap Download");
		Until(() => TestHost.Log.Any(l => l.StartsWith("There was an error getting the version number")));
		// Enough frames for the loading screen to give up and show its failure text.
		EngineHost.Step(1250);
		Assert.Equal(("Could not connect to Server.", "Please Try again later."), (Text("LoadingLevel1"), Text("LoadingLevel2")));

		TestHost.Run("key escape", "wait 1", "tap BuildMode", "tap S01");
		// Opening the builder makes a second version check, which fails the same way.
		Until(() => TestHost.Log.Count(l => l.StartsWith("There was an error getting the version number")) == 2);
		TestHost.Run("key escape", "tap UploadLevel");
		Assert.Equal("Could not connect to Server. Please Try again later.", Text("EMessage"));
		NoErrors();
	}

	[Fact]
	public void DifficultyBandsFromRatingsPerDownload()
	{
		// With 9 ratings, 500 downloads stay in band 0 and 501 reach band 6. From 10 ratings the
		// ratio sets the band: 11 / 10 = 1.1 gives 0, 65 / 100 gives 1, 40 / 100 gives 2, 20 / 100
		// gives 3, 10 / 100 gives 4, 10 / 200 gives 5 and 10 / 201 gives 6.
		var sharer = new LevelSharer();
		// fewer than 10 ratings: by downloads only; else by ratings / downloads
		Assert.Equal(new[] { 0, 6, 0, 1, 2, 3, 4, 5, 6 }, new[] {
			sharer.difficultyCalc(500, 9), sharer.difficultyCalc(501, 9), sharer.difficultyCalc(10, 11),
			sharer.difficultyCalc(100, 65), sharer.difficultyCalc(100, 40), sharer.difficultyCalc(100, 20),
			sharer.difficultyCalc(100, 10), sharer.difficultyCalc(200, 10), sharer.difficultyCalc(201, 10) });
	}

	[Fact]
	public void ShortRatingsArePaddedToTwoPlaces()
	{
		var s = Server();
		// The three levels give 4 / 1 = 4, 7 / 2 = 3.5 and 13 / 4 = 3.25, shown as "4.00", "3.50"
		// and "3.25".
		s.AddLevel("Four Stars", "bob", "20", "30", "50", Layout + "?", ratingSum: 4, ratingCount: 1);
		s.AddLevel("Half Way", "bob", "20", "30", "50", Layout + "?", ratingSum: 7, ratingCount: 2);
		s.AddLevel("Quarter", "bob", "20", "30", "50", Layout + "?", ratingSum: 13, ratingCount: 4);
		TestHost.Start();
		TestHost.Run("tap Download");
		Until(() => Text("LevelText3") == "Quarter");
		Assert.Equal(new[] { "4.00", "3.50", "3.25" }, Sharer.levelRatings.Skip(1).Take(3));
		Assert.Equal("4.00", Text("LevelRating1"));
		NoErrors();
	}
}
