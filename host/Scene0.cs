// Scene 0 "Start": the objects Unity's scene file would hold, with the inspector values the scripts read but never set.
using UnityEngine;

public static class Scene0
{
	public static void Build()
	{
		var cam = Make.Obj("Main Camera", null, 15, 7, 5);
		cam.tag = "MainCamera";
		Make.Add<Camera>(cam);
		var startGUI = Make.Add<StartGUI>(cam);
		startGUI.sliderNumber = 3;
		startGUI.sliderNumberPro = 1;
		startGUI.Loading = new Texture { name = "Loading" };
		Make.Add<Pause2>(cam).StartScreen = true;
		Make.Add<IABUIManager>(cam);
		Make.Add<OpenFeintController>(cam);
		// Scene 0 has no bike to follow: the camera's follow script is there for the options page only.
		Make.Add<CamFollow>(cam).enabled = false;

		var menus = Make.Obj("Menus", null);
		Color clear = new Color(0.5f, 0.5f, 0.5f, 0);
		Make.Tex("Loading", menus, 0.5f, 0.5f, 0.2f, 0.2f).guiTexture.color = clear;

		var menu0 = Make.Obj("Menu0", menus);
		Make.Add<ButtonPress>(Make.Tex("StartGame", menu0, 0.5f, 0.8f, 0.3f, 0.1f));
		Make.Add<ButtonPress>(Make.Tex("BuildMode", menu0, 0.5f, 0.65f, 0.3f, 0.1f));
		var skillzMode = Make.Tex("SkillzMode", menu0, 0.5f, 0.5f, 0.3f, 0.1f);
		Make.Add<SkillzOnGUI>(skillzMode);
		// The tournaments' logo on the button, dimmed and lit with it.
		Make.Add<Copya>(Make.Tex("SkillzLogo", menu0, 0.4f, 0.5f, 0.05f, 0.08f)).objectA = skillzMode;
		var openFeint = Make.Tex("OpenFeint", menu0, 0.15f, 0.15f, 0.2f, 0.1f);
		Make.Add<HighScoreOn>(openFeint).OFButton = true;
		Make.Add<ButtonPress>(Make.Tex("Download", menu0, 0.5f, 0.35f, 0.3f, 0.1f));
		Make.Add<ButtonPress>(Make.Tex("Options", menu0, 0.85f, 0.15f, 0.2f, 0.1f));
		Make.Add<ButtonPress>(Make.Tex("PocketChange", menu0, 0.5f, 0.15f, 0.2f, 0.1f));
		// The slide-out gamepad's cursor over each page's cells (XperiaMouse, StartGUI taps at its point).
		Cursor(menu0, new float[] { 0.15f, 0.5f, 0.85f }, new float[] { 0.8f, 0.65f, 0.5f, 0.35f, 0.15f }, 1);

		var menu1 = Make.Obj("Menu1", menus);
		PageButtons(menu1, true);
		LevelSliders(menu1, new int[] { 0, 15, 30 }, new int[] { 15, 30, 40 });
		// Over the level buttons of one slider page; past the last column it pages the Sliders.
		var sliderCursor = Cursor(menu1, new float[] { 0.1886f, 0.3443f, 0.5f, 0.6557f, 0.8114f }, new float[] { 0.7833f, 0.5333f, 0.2833f }, 0);
		sliderCursor.slider = true;
		sliderCursor.sliderNumber = 3;

		var menu2 = Make.Obj("Menu2", menus);
		PageButtons(menu2, true);
		var slots = Make.Obj("Slider1", menu2, 0.5f, 0.5f);
		for (int i = 0; i < 10; i++)
			Make.Add<ButtonPress>(Make.Tex("S" + (i + 1).ToString("00"), slots, -0.3f + 0.15f * (i % 5), 0.15f - 0.3f * (i / 5), 0.12f, 0.2f));
		Cursor(menu2, new float[] { 0.2f, 0.35f, 0.5f, 0.65f, 0.8f }, new float[] { 0.65f, 0.35f }, 0);

		var menu3 = Make.Obj("Menu3", menus);
		PageButtons(menu3, true);
		OptionsPage(menu3).StartMenu = true;
		var upload = Make.Tex("Upload Scores", menu3, 0.85f, 0.2f, 0.2f, 0.1f);
		var uploadScores = Make.Add<UploadScores>(upload);
		uploadScores.gui1 = Make.Text("UploadText1", upload, 0, 0.1f, "Upload Scores", 0, 0).guiText;
		uploadScores.gui2 = Make.Text("UploadText2", upload, 0, -0.1f, "", 0, 0).guiText;

		var menu4 = Make.Obj("Menu4", menus);
		PageButtons(menu4, true);
		Make.Tex("Free", menu4, 0.3f, 0.65f, 0.25f, 0.15f);
		Make.Tex("Pro", menu4, 0.7f, 0.65f, 0.25f, 0.15f);
		Make.Tex("ExpertMode", menu4, 0.5f, 0.35f, 0.6f, 0.15f);
		Make.Tex("TryIt", menu4, 0.7f, 0.5f, 0.15f, 0.06f);
		Cursor(menu4, new float[] { 0.3f, 0.7f }, new float[] { 0.65f, 0.35f }, 0);

		var menu6 = Make.Obj("Menu6", menus);
		PageButtons(menu6, false);
		LevelSliders(menu6, new int[] { 0 }, new int[] { 10 });
		var proCursor = Cursor(menu6, new float[] { 0.1886f, 0.3443f, 0.5f, 0.6557f, 0.8114f }, new float[] { 0.7833f, 0.5333f }, 0);
		proCursor.slider = true;
		proCursor.sliderNumber = 1;

		var messages = Make.Obj("Messages", null);
		var unlock31 = Make.Obj("Unlock31", messages);
		Make.Tex("Get Code", unlock31, 0.3f, 0.4f, 0.2f, 0.1f);
		Make.Tex("Enter Code", unlock31, 0.5f, 0.4f, 0.2f, 0.1f);
		Make.Tex("Cancel", unlock31, 0.7f, 0.4f, 0.2f, 0.1f);
		Make.Off(unlock31);

		var unlockAllOn = Make.Obj("UnlockAllOn", null);
		var unlockAllOff = Make.Obj("UnlockAllOff", unlockAllOn);
		// The pop-ups' buttons sit below the level buttons: the tap that opens a pop-up is also checked against them.
		Make.Tex("Cancel", unlockAllOff, 0.3f, 0.08f, 0.2f, 0.1f);
		Make.Tex("UnlockA", unlockAllOff, 0.7f, 0.08f, 0.2f, 0.1f);
		Make.Text("GUI Text2", unlockAllOff, 0.5f, 0.6f);
		Make.Off(unlockAllOff);

		var getProOn = Make.Obj("GetProOn", null);
		var getProOff = Make.Obj("GetProOff", getProOn);
		Make.Text("Cancel", getProOff, 0.3f, 0.08f, "Cancel");
		Make.Tex("YesPro", getProOff, 0.7f, 0.08f, 0.2f, 0.1f);
		Make.Off(getProOff);

		var arrows = Make.Obj("Arrows", null);
		foreach (string name in new string[] { "LeanBack", "LeanForward" })
		{
			var setup = Make.Add<ArrowSetup>(Make.Tex(name, arrows, name == "LeanBack" ? 0.05f : 0.15f, 0.15f, 0.08f, 0.08f));
			setup.lean = true;
			// Where a tablet puts them (as the level scene's lean arrows).
			setup.arrowTPos = name == "LeanBack" ? 0.07f : 0.22f;
		}

		// The dated promotion's notice (MakeThisPro shows it inside its window); a tap after two seconds closes it.
		var appOfTheDay = Make.Obj("AppOfTheDayUnlocked", null);
		Make.Add<DeactivateOnTOuch>(Make.Off(Make.Text("AppOfTheDayText", appOfTheDay, 0.5f, 0.5f, "Pro unlocked: app of the day", 0.8f)));

		Make.Add<MobclixAndroidAdapter>(Make.Obj("MobclixAndroidBanner", null));
		Make.Add<Xperia>(Make.Obj("Xperia", null));
		var starter = Make.Obj("FirstStart", null);
		Make.Add<FirstStart>(starter);
		Make.Add<FirstStart2>(starter);
		Make.Add<MakeThisPro>(starter);
	}

	static XperiaMouse Cursor(GameObject page, float[] columns, float[] rows, int startColumn)
	{
		var cursor = Make.Add<XperiaMouse>(Make.Obj("XperiaM", page));
		cursor.StartMenu = true;
		cursor.columns = columns;
		cursor.rows = rows;
		cursor.startColumn = startColumn;
		return cursor;
	}

	static void PageButtons(GameObject page, bool removeAds)
	{
		Make.Tex("Back", page, 0.07f, 0.94f, 0.1f, 0.08f);
		if (removeAds) Make.Tex("RemoveAds", page, 0.93f, 0.94f, 0.1f, 0.08f);
	}

	// One slider page a screen apart; each CreateSlider makes the level buttons from startI to endI.
	static void LevelSliders(GameObject page, int[] startI, int[] endI)
	{
		var sliders = Make.Obj("Sliders", page);
		for (int i = 0; i < startI.Length; i++)
		{
			var slider = Make.Obj("Slider" + (i + 1), sliders, 0.5f + 0.75f * i, 0.5f);
			if (endI[i] == 0) continue;
			var create = Make.Add<CreateSlider>(slider);
			create.ButtonPre = (GameObject)Resources.Load("Prefabs/ButtonPre");
			create.startI = startI[i];
			create.endI = endI[i];
			create.xDif = 0.1557f;
			create.yDif = 0.25f;
		}
	}

	// The options page, the same toggles on the start screen and in the pause menu, laid out for the gamepad cursor's
	// options rows (XperiaMouse.Options: rows 2 to 4 one toggle each, rows 3 and 4 at x 0.68, row 5 from x 0.44).
	public static XperiaMouse OptionsPage(GameObject page)
	{
		var b1Off = Make.Obj("B1Off", page);
		foreach (var b in new (string name, float x, float y)[] { ("B1", 0.25f, 0.75f), ("B2", 0.6f, 0.75f), ("B3", 0.85f, 0.75f),
			("B11", 0.25f, 0.62f), ("B12", 0.6f, 0.62f), ("SB1", 0.25f, 0.49f), ("XB1", 0.68f, 0.36f), ("HB1", 0.68f, 0.23f),
			("HB2", 0.44f, 0.1f), ("HB3", 0.6f, 0.1f) })
		{
			var parent = b.name.Length == 3 && b.name.StartsWith("B1") ? b1Off : page;
			var toggle = Make.Tex(b.name, parent, b.x, b.y, 0.12f, 0.1f);
			if (parent == page) Make.Add<TickScript>(toggle);
			// The frame that lights over the toggle under the finger or the gamepad cursor.
			var frame = Make.Tex(b.name + "Frame", parent, b.x, b.y, 0.14f, 0.12f);
			frame.guiTexture.color = new Color(1, 1, 1, 0);
			Make.Add<ButtonPressTickBox>(frame);
		}
		var cursor = Make.Add<XperiaMouse>(Make.Obj("XperiaM", page));
		cursor.Options = true;
		cursor.columns = new float[] { 0.25f, 0.6f, 0.85f };
		cursor.rows = new float[] { 0.75f, 0.62f, 0.49f, 0.36f, 0.23f, 0.1f };
		return cursor;
	}
}
