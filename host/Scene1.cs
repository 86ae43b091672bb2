// Scene 1 (level / builder / download scene): the objects Unity's scene file would hold, with the inspector values
// the scripts read but never set. PlayerPrefs "Mode" chooses what the scripts make of it: 1 campaign, 2 builder,
// 3 downloaded levels, 4 expert.
//
// Layout of the screen (GUI positions are fractions of the screen):
//   builder toolbar (GUIControls/Menu0, palette Menu1) in a strip at x 0.05; object buttons Physics/Delete/Minus/Plus
//   in a strip at x 0.95 (both outside the builder's tap-to-select area 0.15..0.95);
//   pause, crash and finish menus in the middle; the download list on the left, its details on the right.
// World: the build plane is x = 0; the bike rides along +z from its spawn at the origin; the camera looks along -x.
using UnityEngine;

public static class Scene1
{
	static readonly Color Clear = new Color(0.5f, 0.5f, 0.5f, 0);

	public static void Build()
	{
		var cam = MainCamera();
		// Pop-up menus first: where a name repeats (Back, RemoveAds...) the modal menu's copy is found first.
		PauseMenus();
		var levelObjects = Make.Obj("LevelObjects", null);
		var levelObjectsP = Make.Obj("LevelObjectsP", null);
		var bike = Bike();
		Hud(cam, bike);
		GuiControls();
		CrashMenus();
		Popups();
		Download(cam, levelObjects, levelObjectsP);
		Make.Add<MobclixAndroidAdapter>(Make.Obj("MobclixAndroidBanner", null));
		Make.Add<Xperia>(Make.Obj("Xperia", null));
	}

	// The tournament scene, loaded by the tournament SDK when a player joins a match: the level-play scene with the bike
	// in tournament mode (SkillzOn, Timer.SkillZMode) and the tournament level (Levels/Level1) already in place. Its
	// camera's level loader is off, set for level play (the pause menu reads it); LevelBuildHack holds the level and
	// the tap-to-continue prompt a crash shows.
	public static void BuildTournament()
	{
		Build();
		var cam = GameObject.Find("Main Camera");
		var build = cam.GetComponent<LevelBuildGUI>();
		build.enabled = false;
		build.LevMode = true;
		build.BOn = false;
		var hack = Make.Add<LevelBuildHack>(cam);
		hack.tapToContinue = Make.Text("TapToContinue", null, 0.5f, 0.6f, "Tap to continue", 0.4f);
		hack.LevMode = true;
		hack.LOn = GameObject.Find("LevelObjects");
		hack.LOp = GameObject.Find("LevelObjectsP");
		hack.Load("Level1");
		hack.Load("p", "Level1");
		hack.SetGUIMenu(10);
		var bike = GameObject.Find("Bike");
		bike.GetComponent<BikeControllerstickbike>().SkillzOn = true;
		bike.GetComponent<Timer>().SkillZMode = true;
	}

	// ---------------------------------------------------------------- camera and bike

	static GameObject MainCamera()
	{
		// CamFollow.Start places it (at x 9 or 15 for play, x 14 looking along -x in the builder).
		var cam = Make.Obj("Main Camera", null, 14, 0, 0);
		cam.transform.rotation = Quaternion.Euler(0, 270, 0);
		cam.tag = "MainCamera";
		Make.Add<Camera>(cam);
		// Pause2 before LevelBuildGUI: a tap on the pause menu clears the builder's touch flags (Pause2.OnGUI2)
		// before the builder would take the same tap as a pick in the level.
		Make.Add<Pause2>(cam).StartScreen = false;
		var build = Make.Add<LevelBuildGUI>(cam);
		build.LevelBSG = new BSG[40];    // Levels/BSG has a line for each of the 40 levels
		build.LevelBSGPro = new BSG[10];
		Make.Add<LevelSharer>(cam);
		Make.Add<CamFollow>(cam);
		Make.Add<Distance>(cam);
		Make.Add<IABUIManager>(cam);
		Make.Add<OpenFeintController>(cam);
		return cam;
	}

	static GameObject Bike()
	{
		// The spawn of every level (RespawnPosS). Parked (kinematic) as the controller's reset leaves it.
		var bike = Make.Obj("Bike", null, 0, 0, 0);
		Body(bike);
		var box = Make.Add<BoxCollider>(bike);
		box.size = new Vector3(0.6f, 1, 3);
		// Timer first: on the finish, SendMessage("AtEnd") reaches Timer.AtEnd before the controller's AtEnd
		// marks the bike crashed.
		Make.Add<Timer>(bike);
		var controller = Make.Add<BikeControllerstickbike>(bike);
		controller.reset = true;
		controller.SkillzOn = false;
		controller.lastLevel = 40;
		controller.lastLevelPro = 10;
		controller.animspeed = 10;
		var sound = Make.Add<EngineSound>(bike);
		sound.idle = new AudioClip("idle", 2);
		sound.gear1 = new AudioClip("gear1", 2);
		sound.gear2 = new AudioClip("gear2", 2);
		sound.gear3 = new AudioClip("gear3", 2);
		sound.idleDown = new AudioClip("idleDown", 2.5f);
		var audio = Make.Add<AudioSource>(bike);
		audio.clip = sound.idle;
		audio.loop = true;

		// The parts ResetRider puts back (same local poses as it uses).
		controller.BW = Part("BW", bike, 0, 0.0262804f, -0.05781686f, 0);
		controller.FW = Part("FW", bike, 0, 0, 2.39722f, 0);
		controller.BWCube = Part("BWCube", bike, 0, 0.0262804f, -0.05781686f, 0);
		controller.FWCube = Part("FWCube", bike, 0, 0, 2.39722f, 338.6955f);
		controller.Body = Part("Body", bike, 0, 0.743986f, 1.394613f, 320);
		// The wheels' colliders (Ignore Raycast: a builder tap picks a level object, not a wheel).
		foreach (var wheel in new GameObject[] { controller.BW, controller.FW })
		{
			Make.Add<BoxCollider>(wheel).size = new Vector3(0.3f, 1.3f, 1.3f);
			wheel.layer = 2;
		}

		// The rider: RiderOn stays active (a crash hides only Rider, the restart re-activates RiderOn).
		var riderOn = Make.Obj("RiderOn", bike, 0, 0, 0);
		var rider = Make.Obj("Rider", riderOn, 0, 1, 1);
		rider.tag = "Player";
		var anim = Make.Add<Animation>(rider);
		var clip = new AnimationClip();
		clip.name = "NewRiderAnim";
		anim.AddClip(clip, "NewRiderAnim");
		anim.clip = clip;
		Make.Obj("Torso", rider, 0, 0.5f, 0);
		Make.Obj("Head", rider, 0, 1.1f, 0);
		var replace = Make.Add<ReplacementCrash>(rider);
		replace.deadReplacement = ((GameObject)Resources.Load("Prefabs/RiderRagDoll")).transform;

		// The crash sensor at the rider's head: a trigger that crashes the bike when it meets anything solid.
		var crash = Make.Obj("Crash", bike, 0, 1.8f, 1.2f);
		var sensor = Make.Add<BoxCollider>(crash);
		sensor.size = new Vector3(0.4f, 0.4f, 0.4f);
		sensor.isTrigger = true;
		Make.Add<Crash>(crash);
		// The sensor never meets the bike's own wheels.
		Make.Add<IgnoreCollision>(crash).wheel = controller.BW;
		Make.Add<IgnoreCollision>(crash).wheel = controller.FW;
		return bike;
	}

	static GameObject Part(string name, GameObject bike, float x, float y, float z, float pitch)
	{
		var go = Make.Obj(name, bike, x, y, z);
		go.transform.rotation = Quaternion.Euler(pitch, 0, 0);
		Body(go);
		return go;
	}

	static Rigidbody Body(GameObject go)
	{
		var rb = Make.Add<Rigidbody>(go);
		rb.isKinematic = true;
		rb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		return rb;
	}

	static void Hud(GameObject cam, GameObject bike)
	{
		// Timer.gui (Distance moves it to x 0.2 in expert mode) and Distance.gui.
		bike.GetComponent<Timer>().gui = Make.Text("Timer GUI", null, 0.5f, 0.95f, "0.00", 0.15f, 0.06f).guiText;
		var distance = cam.GetComponent<Distance>();
		distance.Bike = bike;
		distance.gui = Make.Text("Distance GUI", null, 0.75f, 0.95f, "", 0.15f, 0.06f).guiText;
	}

	// ---------------------------------------------------------------- builder controls

	static void GuiControls()
	{
		var controls = Make.Obj("GUIControls", null);

		// Toolbar (LevelBuildGUI.DoGUI2, menu 0). ButtonPressed/PhysicsP are state marks over BMode/Physics.
		var menu0 = Make.Obj("Menu0", controls);
		string[] tools = { "PreviousItem", "Build", "BMode", "XDrag", "Rotate", "GLockOn", "GLockOff" };
		for (int i = 0; i < tools.Length; i++)
			Strip(tools[i], menu0, 0.05f, i);
		Make.Tex("ButtonPressed", menu0, 0.05f, StripY(2), 0.05f, 0.07f);
		Make.Tex("PhysicsP", menu0, 0.95f, StripY(1), 0.05f, 0.07f);

		// Palette (menu 1), in the same strip (the toolbar is hidden meanwhile).
		var menu1 = Make.Obj("Menu1", controls);
		string[] palette = { "Plank", "Crate", "Barrel", "Gate", "Prop", "Back" };
		for (int i = 0; i < palette.Length; i++)
			Strip(palette[i], menu1, 0.05f, i);

		// Backgrounds (menu 2): "0".."14" must be direct children of Menu2.
		var menu2 = Make.Obj("Menu2", controls);
		for (int i = 0; i < 15; i++)
			Make.Tex(i.ToString(), menu2, 0.25f + 0.125f * (i % 5), 0.7f - 0.2f * (i / 5), 0.1f, 0.15f);
		Strip("Back", menu2, 0.05f, 0);

		// The object buttons LevelBuildMover.Start looks up for every object it edits, also while menu 10 (test
		// play) hides Menu0: so they sit directly under GUIControls, which is never hidden.
		// (Hidden until LevelBuildMover shows them for the object being edited.)
		string[] objectButtons = { "Physics", "Delete", "Minus", "Plus" };
		for (int i = 0; i < objectButtons.Length; i++)
			Strip(objectButtons[i], controls, 0.95f, i + 1).guiTexture.color = Clear;

		// Riding controls (hidden in the builder's menus). The bike reads screen quarters, these only show them:
		// Left/Right lean (on-screen buttons mode), Analog (analog mode; the bike moves the knob AnalogB), Brake/Gas.
		var arrows = Make.Obj("Arrows", controls);
		Arrow("Left", arrows, 0.125f, 0.07f, true);
		Arrow("Right", arrows, 0.375f, 0.22f, true);
		var analog = Make.Obj("Analog", arrows);
		Arrow("AnalogPad", analog, 0.25f, 0.25f, false).transform.localScale = new Vector3(0.3f, 0.02f, 1);
		Arrow("AnalogB", analog, 0.25f, 0.25f, false).transform.localScale = new Vector3(0.05f, 0.05f, 1);
		Arrow("Brake", arrows, 0.625f, 0.78f, false);
		Arrow("Gas", arrows, 0.875f, 0.93f, false);

		Make.Off(menu1);
		Make.Off(menu2);
	}

	static float StripY(int slot)
	{
		return 0.84f - 0.12f * slot;
	}

	static GameObject Strip(string name, GameObject parent, float x, int slot)
	{
		return Make.Tex(name, parent, x, StripY(slot), 0.07f, 0.1f);
	}

	static GameObject Arrow(string name, GameObject parent, float x, float tabletX, bool lean)
	{
		var go = Make.Tex(name, parent, x, 0.15f, 0.1f, 0.1f);
		var setup = Make.Add<ArrowSetup>(go);
		setup.lean = lean;
		setup.arrowTPos = tabletX;
		return go;
	}

	// ---------------------------------------------------------------- pause menu

	static void PauseMenus()
	{
		var pmenus = Make.Obj("PMenus", null);

		var pmenu1 = Make.Obj("PMenu1", pmenus);
		string[,] grid = {
			{ "RestartLevel", "RestartCheckpoint", "Continue" },
			{ "Options", "TestTrack", "BuildMode" },
			{ "Save", "Load", "UploadLevel" },
			{ "GetLevels", "Exit", "RemoveAds" },
		};
		for (int row = 0; row < 4; row++)
			for (int col = 0; col < 3; col++)
			{
				var button = Make.Tex(grid[row, col], pmenu1, 0.3f + 0.2f * col, 0.75f - 0.15f * row, 0.18f, 0.12f);
				if (button.name != "RemoveAds") Make.Add<ButtonPress2>(button);
			}
		// BuildMode (shown in test play) takes TestTrack's place (shown in building): the camera's pan reads the
		// return tap as the continuation of the press that started the test run.
		pmenu1.transform.Find("BuildMode").position = pmenu1.transform.Find("TestTrack").position;
		Make.Text("PausedText", pmenu1, 0.5f, 0.88f, "Paused");
		// The slide-out gamepad's cursor over the grid (XperiaMouse, Pause2 taps at its point).
		Cursor(pmenu1, new float[] { 0.3f, 0.5f, 0.7f }, new float[] { 0.75f, 0.6f, 0.45f, 0.3f }).PauseMenu = true;

		var pmenu2 = Make.Obj("PMenu2", pmenus);
		Make.Tex("Back", pmenu2, 0.07f, 0.94f, 0.1f, 0.08f);
		Make.Tex("RemoveAds", pmenu2, 0.93f, 0.94f, 0.1f, 0.08f);
		Scene0.OptionsPage(pmenu2).PauseMenu = true;

		Make.Off(pmenu1);
		Make.Off(pmenu2);
	}

	// ---------------------------------------------------------------- crash / finish menus (BikeControllerstickbike.SetCGUI)

	static void CrashMenus()
	{
		var cmenu = Make.Obj("CMenu", null);

		var crashed = Make.Obj("CMenu1", cmenu);
		Make.Text("CrashedText", crashed, 0.5f, 0.75f, "Crashed!");
		Make.Add<ButtonPress2>(Make.Tex("RestartCheckpoint", crashed, 0.35f, 0.55f, 0.2f, 0.12f));
		Make.Add<ButtonPress2>(Make.Tex("RestartLevel", crashed, 0.65f, 0.55f, 0.2f, 0.12f));
		Make.Add<ButtonPress2>(Make.Tex("Exit", crashed, 0.35f, 0.35f, 0.2f, 0.12f));
		Make.Tex("RemoveAds", crashed, 0.65f, 0.35f, 0.2f, 0.12f);
		Cursor(crashed, new float[] { 0.35f, 0.65f }, new float[] { 0.55f, 0.35f }).CrashMenu = true;
		// The gamepad's restart buttons beside their menu buttons: shown (pulsing) while the gamepad is open, with the
		// pad's own letters for a MOGA pad.
		PadLetter("XLetter", crashed, 0.21f, 0.55f, "MogaX");
		PadLetter("YLetter", crashed, 0.79f, 0.55f, "MogaY");

		var finished = Make.Obj("CMenu2", cmenu);
		Make.Text("Time", finished, 0.5f, 0.88f);
		Make.Text("BestTimeT", finished, 0.31f, 0.8f, "BEST", 0.15f);
		Make.Text("BestTime", finished, 0.5f, 0.8f, "", 0.15f);
		string[] medals = { "MG", "MS", "MB" };
		string[] medalTimes = { "MGold", "MSilver", "MBronze" };
		for (int i = 0; i < 3; i++)
		{
			Make.Tex(medals[i], finished, 0.3f + 0.2f * i, 0.66f, 0.06f, 0.08f).guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.05f);
			Make.Text(medalTimes[i], finished, 0.3f + 0.2f * i, 0.57f, "", 0.15f);
		}
		string[,] buttons = {
			{ "RestartLevel", "NextLevel", "HighScores", "Exit" },
			{ "BuildMode", "UploadLevel", "GetLevels", "RemoveAds" },
		};
		for (int row = 0; row < 2; row++)
			for (int col = 0; col < 4; col++)
			{
				var button = Make.Tex(buttons[row, col], finished, 0.2f + 0.2f * col, 0.38f - 0.16f * row, 0.16f, 0.12f);
				if (button.name == "HighScores") Make.Add<HighScoreOn>(button).start = true;
				if (button.name != "RemoveAds") Make.Add<ButtonPress2>(button);
			}
		Cursor(finished, new float[] { 0.2f, 0.4f, 0.6f, 0.8f }, new float[] { 0.38f, 0.22f }).CrashMenu = true;
		// The lock drawn over NextLevel until the level has been finished under the bronze time.
		Make.Tex("Lock", finished, 0.4f, 0.38f, 0.05f, 0.07f);
		// Rating of a downloaded level (re-rating reports the change).
		var ratingD = Make.Obj("RatingD", finished);
		Stars(ratingD, 0.08f, false);

		var quit = Make.Obj("CMenu3", cmenu);
		Make.Text("QuitText", quit, 0.5f, 0.65f, "Quit to the menu?");
		Make.Add<ButtonPress2>(Make.Tex("Yes", quit, 0.35f, 0.45f, 0.2f, 0.12f));
		Make.Add<ButtonPress2>(Make.Tex("No", quit, 0.65f, 0.45f, 0.2f, 0.12f));
		Cursor(quit, new float[] { 0.35f, 0.65f }, new float[] { 0.45f }).CrashMenu = true;

		// First rating of a downloaded level: the finish menu waits for it.
		var rate = Make.Obj("CMenu4", cmenu);
		Make.Text("RateText", rate, 0.5f, 0.7f, "Rate this level");
		Stars(rate, 0.5f, true);

		var expertNext = Make.Obj("CMenu5", cmenu);
		Make.Text("GUIText1", expertNext, 0.5f, 0.8f);
		Make.Text("GUIText2", expertNext, 0.5f, 0.7f);
		Make.Text("GUIText3", expertNext, 0.5f, 0.6f);
		string[] expertMedals = { "MGold2", "MSilver2", "MBronze2" };
		for (int i = 0; i < 3; i++)
		{
			Make.Tex(expertMedals[i], expertNext, 0.3f + 0.2f * i, 0.45f, 0.06f, 0.08f).guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.1f);
			Make.Text(medalTimes[i], expertNext, 0.3f + 0.2f * i, 0.35f, "", 0.15f);
		}

		var expertCrash = Make.Obj("CMenu6", cmenu);
		Make.Text("GUIScore1", expertCrash, 0.5f, 0.75f);
		Make.Text("GUIScore2", expertCrash, 0.5f, 0.65f);
		Make.Add<ButtonPress2>(Make.Tex("Retry", expertCrash, 0.3f, 0.4f, 0.18f, 0.12f));
		var expertScores = Make.Tex("HighScores", expertCrash, 0.5f, 0.4f, 0.18f, 0.12f);
		Make.Add<HighScoreOn>(expertScores).start = true;
		Make.Add<ButtonPress2>(expertScores);
		Make.Add<ButtonPress2>(Make.Tex("Exit", expertCrash, 0.7f, 0.4f, 0.18f, 0.12f));
		Cursor(expertCrash, new float[] { 0.3f, 0.5f, 0.7f }, new float[] { 0.4f }).CrashMenu = true;
		Make.Tex("RemoveAds", expertCrash, 0.5f, 0.22f, 0.18f, 0.12f);

		foreach (string page in new string[] { "CMenu1", "CMenu2", "CMenu3", "CMenu4", "CMenu5", "CMenu6" })
			Make.Off(cmenu.transform.Find(page).gameObject);
	}

	static XperiaMouse Cursor(GameObject page, float[] columns, float[] rows)
	{
		var cursor = Make.Add<XperiaMouse>(Make.Obj("XperiaM", page));
		cursor.columns = columns;
		cursor.rows = rows;
		return cursor;
	}

	static void PadLetter(string name, GameObject page, float x, float y, string mogaLetter)
	{
		var letter = Make.Tex(name, page, x, y, 0.05f, 0.08f);
		Make.Add<XperiaHide>(letter);
		Make.Add<LetterChange>(letter).letter = new Texture { name = mogaLetter };
	}

	static void Stars(GameObject parent, float y, bool first)
	{
		var on = new Texture { name = "StarOn" };
		var off = new Texture { name = "StarOff" };
		for (int i = 1; i <= 5; i++)
		{
			var star = Make.Add<RatingStars>(Make.Tex("Star" + i, parent, 0.3f + 0.1f * (i - 1), y, 0.08f, 0.1f));
			star.starNum = i;
			star.first = first;
			star.StarOn = on;
			star.StarOff = off;
		}
	}

	// ---------------------------------------------------------------- pop-ups (XOn active, XOff inactive)

	static void Popups()
	{
		var messages = Make.Obj("Messages", null);
		var unlock31 = Make.Obj("Unlock31", messages);
		Make.Text("Unlock31Text", unlock31, 0.5f, 0.6f, "Enter the code to unlock level 31", 0.6f);
		Make.Tex("Get Code", unlock31, 0.3f, 0.4f, 0.18f, 0.1f);
		Make.Tex("Enter Code", unlock31, 0.5f, 0.4f, 0.18f, 0.1f);
		Make.Tex("Cancel", unlock31, 0.7f, 0.4f, 0.18f, 0.1f);
		Make.Off(unlock31);
		var review = Make.Obj("LeaveReview", messages);
		Make.Text("LeaveReviewText", review, 0.5f, 0.6f, "Enjoying the game? Leave a review", 0.6f);
		Make.Tex("Yes", review, 0.5f, 0.4f, 0.18f, 0.1f);
		Make.Off(review);

		// Level 1's first-run help (BikeControllerstickbike.TutorialOn): the layouts sit inside TutorialOff, so
		// hiding it once the timer starts hides them too.
		var tutorial = Make.Obj("Tutorial", null);
		var tutorialOff = Make.Obj("TutorialOff", tutorial);
		Make.Text("TutorialText", tutorialOff, 0.5f, 0.6f, "Hold the right side to ride, the left side to lean", 0.7f);
		var layout1 = Make.Tex("Layout1Off", tutorialOff, 0.5f, 0.15f, 0.9f, 0.2f);
		var tablet1 = Make.Add<TabletTutorial>(layout1);
		tablet1.tabletX = 0.5f;
		var layout2 = Make.Tex("Layout2Off", tutorialOff, 0.5f, 0.8f, 0.9f, 0.2f);
		var tablet2 = Make.Add<TabletTutorial>(layout2);
		tablet2.tabletX = 0.5f;
		Make.Off(tutorialOff);
		var xperiaOff = Make.Obj("XperiaOff", tutorial);
		Make.Text("XperiaText", xperiaOff, 0.5f, 0.6f, "Use the game pad to ride", 0.7f);
		// The pad's layout: the slide-out gamepad's, a MOGA's, or a MOGA Pro's.
		var padLayout = Make.Tex("PadLayout", xperiaOff, 0.5f, 0.3f, 0.5f, 0.25f);
		Make.Add<LetterChange>(padLayout).letter = new Texture { name = "MogaLayout" };
		Make.Add<LetterChange1>(padLayout).letter = new Texture { name = "MogaProLayout" };
		Make.Off(xperiaOff);

		var savedOn = Make.Obj("LevelSavedOn", null);
		var saved = Make.Text("LevelSaved", savedOn, 0.5f, 0.5f, "Level Saved");
		Make.Add<TurnOff>(saved).seconds = 1.5f;
		Make.Off(saved);

		var lockOn = Make.Obj("LockOn", null);
		var lockOff = Make.Text("LockOff", lockOn, 0.5f, 0.1f, "Get the Pro version to play the next levels", 0.7f);
		Make.Add<TurnOff>(lockOff).seconds = 3;
		Make.Off(lockOff);

		// Level upload (LevelSharer.UploadLevel / registerUser / readyToUpload).
		var shareOn = Make.Obj("ShareOn", null);
		var shareOff = Make.Obj("ShareOff", shareOn);
		Make.Text("EMessage", shareOff, 0.5f, 0.85f, "", 0.8f);
		Make.Text("ErrorMessage", shareOff, 0.5f, 0.75f, "", 0.8f);
		Make.Tex("Cancel", shareOff, 0.35f, 0.2f, 0.2f, 0.12f);
		var submit = Make.Tex("Submit", shareOff, 0.65f, 0.2f, 0.2f, 0.12f);
		var submitPress = Make.Add<ButtonPressSliderSubmit>(submit);
		submitPress.SliderB = new Texture { name = "Submit" };
		submitPress.SliderBP = new Texture { name = "Pressed" };
		Make.Tex("SubmitCover", submit, 0, 0, 1, 1).guiTexture.color = Clear;
		var register = Make.Obj("RegisterPanel", shareOff);
		Make.Text("RegisterTitle", register, 0.5f, 0.6f, "Register a user name", 0.6f);
		Make.Text("RegisterHint", register, 0.5f, 0.5f, "User name, password and email", 0.6f);
		var upload = Make.Obj("UploadPanel", shareOff);
		Make.Text("UploadTitle", upload, 0.5f, 0.6f, "Upload your level", 0.6f);
		Make.Text("UploadHint", upload, 0.5f, 0.5f, "Name your level", 0.6f);
		Make.Off(shareOff);
	}

	// ---------------------------------------------------------------- level download browser (LevelSharer, Mode 3)

	static void Download(GameObject cam, GameObject levelObjects, GameObject levelObjectsP)
	{
		var sharer = cam.GetComponent<LevelSharer>();
		sharer.LOn = levelObjects;
		sharer.LOp = levelObjectsP;
		sharer.D1 = new bool[] { true, true, true, true, true, true, true };
		sharer.difNames = new string[] { "New", "Easy", "Medium", "Hard", "Very Hard", "Expert", "Insane" };
		// As Unity's serialiser leaves public arrays: strings empty, LDetails objects present with empty fields.
		sharer.levelNames = Strings(1000);
		sharer.levelRatings = Strings(1000);
		sharer.levelNamesNew = Strings(1000);
		sharer.levelRatingsNew = Strings(1000);
		sharer.levelNamesRated = Strings(1000);
		sharer.levelRatingsRated = Strings(1000);
		sharer.levelNamesDownloads = Strings(1000);
		sharer.levelRatingsDownloads = Strings(1000);
		sharer.LevelDetails = Details(1001);
		sharer.LevelDetailsNew = Details(1001);
		sharer.LevelDetailsRated = Details(1001);
		sharer.LevelDetailsDownloads = Details(1001);

		var downloadOn = Make.Obj("DownloadOn", null);
		var downloadOff = Make.Obj("DownloadOff", downloadOn);

		// The chosen level, on the right.
		var description = Make.Obj("Level Description", downloadOff);
		Make.Text("Level Name", description, 0.78f, 0.78f, "", 0.3f);
		Make.Text("Level Maker", description, 0.78f, 0.7f, "", 0.3f);
		Make.Text("Downloaded", description, 0.78f, 0.62f, "", 0.3f);
		Make.Text("Difficulty", description, 0.78f, 0.54f, "", 0.3f);
		Make.Text("MGT", description, 0.68f, 0.44f, "0.00", 0.08f);
		Make.Text("MST", description, 0.78f, 0.44f, "0.00", 0.08f);
		Make.Text("MBT", description, 0.88f, 0.44f, "0.00", 0.08f);
		// XperiaDownloadMenu's second column taps (0.75, 0.267): the Download button's spot.
		Make.Add<ButtonPress2>(Make.Tex("Download", description, 0.75f, 0.267f, 0.2f, 0.1f));
		Make.Tex("LoadingLevel", downloadOff, 0.75f, 0.267f, 0.2f, 0.1f).guiTexture.color = Clear;
		Make.Text("LoadingLevel1", downloadOff, 0.78f, 0.62f, "", 0.3f);
		Make.Text("LoadingLevel2", downloadOff, 0.78f, 0.54f, "", 0.3f);

		// Difficulty filters, and the list orders (1 top rated, 2 most downloaded, 3 new, 4 search), along the top.
		for (int j = 1; j <= 6; j++)
			Make.Tex("BD" + j, downloadOff, 0.05f + 0.075f * (j - 1), 0.94f, 0.065f, 0.08f);
		var buttons = Make.Obj("Buttons", downloadOff);
		string[] orders = { "TopRated", "MostDownloaded", "Newest", "Search" };
		for (int k = 1; k <= 4; k++)
		{
			var sort = Make.Add<ButtonPressLevelSort>(Make.Tex(orders[k - 1], buttons, 0.6f + 0.1f * (k - 1), 0.94f, 0.09f, 0.08f));
			sort.ObjectNum = k;
			sort.B = new Texture { name = orders[k - 1] };
			sort.BP = new Texture { name = "Active" };
			sort.isActive = k == 1;
			sort.guiTexture.texture = sort.isActive ? sort.BP : sort.B;
		}

		// The scrolling list: nine recycled rows 0.11 apart, row 1 in the "current" band [0.74, 0.85).
		var menu = Make.Obj("DownloadMenu", downloadOff);
		var bronze = new Texture { name = "Bronze" };
		var silver = new Texture { name = "Silver" };
		var gold = new Texture { name = "Gold" };
		var tick = new Texture { name = "Tick" };
		for (int k = 1; k <= 9; k++)
		{
			float y = 0.75f - 0.11f * (k - 1);
			Make.Add<DownloadMenuText>(Make.Text("LevelText" + k, menu, 0.23f, y, "", 0.44f, 0.09f)).startNum = k;
			Make.Add<DownloadMenuRating>(Make.Text("LevelRating" + k, menu, 0.5f, y, "", 0.08f, 0.09f)).startNum = k;
			var medal = Make.Add<DownloadMenuMedal>(Make.Tex("LevelMedal" + k, menu, 0.57f, y, 0.04f, 0.07f));
			medal.startNum = k;
			medal.bronzeT = bronze;
			medal.silverT = silver;
			medal.goldT = gold;
			medal.tickT = tick;
			Make.Add<SeperatorJumper>(Make.Tex("Seperator" + k, menu, 0.3f, y + 0.055f, 0.58f, 0.004f));
		}
		// The game-pad highlight over the list (a child of DownloadMenu: it moves by localPosition).
		var highlighter = Make.Tex("XperiaHighlighter", menu, 0.23f, 0.75f, 0.45f, 0.1f);
		highlighter.guiTexture.color = Clear;
		Make.Add<XperiaDownloadMenu>(highlighter);

		Make.Off(downloadOff);
	}

	static string[] Strings(int n)
	{
		var a = new string[n];
		for (int i = 0; i < n; i++) a[i] = "";
		return a;
	}

	static LDetails[] Details(int n)
	{
		var a = new LDetails[n];
		for (int i = 0; i < n; i++) a[i] = new LDetails("", "", "", "", "", "");
		return a;
	}
}
