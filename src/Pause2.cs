/*
 * Runs the in-game pause menu and options screen, and doubles as the back-button handler on the
 * start screen. Pausing means setting Time.timeScale to 0, and IsGamePaused reads that same global
 * value back. Update toggles pause from keys, gamepad or Input2 flags. While paused, TouchDetect
 * turns a press into a one-frame touchDown edge, and OnGUI2 hit-tests the stored position against
 * named GUITexture buttons for Menu 1 (pause) or Menu 2 (options). SetGUIMenu shows the matching
 * objects and repaints option buttons from PlayerPrefs, where most switches are stored as 1 (on)
 * or 2 (off).
 */
using UnityEngine;

[System.Serializable]
 public class Pause2 : MonoBehaviour
{
	private string copyright = "copyright© 2011 Sample Studio";
	 public bool showfps = true;
	 public Color lowFPSColor = Color.red;
	 public Color highFPSColor = Color.green;
	 /// <summary>
	 /// Lower end of the colour ramp in DisplayFPS; at or below this the label is pure lowFPSColor,
	 /// because Color.Lerp clamps its factor to 0..1.
	 /// </summary>
	 public int lowFPS = 30;
	 /// <summary>
	 /// Upper end of the ramp; with the defaults, 40 fps gives (40-30)/(50-30) = 0.5, halfway
	 /// between red and green.
	 /// </summary>
	 public int highFPS = 50;

	/// <summary>
	/// Time scale captured by PauseGame and written back by UnPauseGame.
	/// </summary>
	private float	savedTimeScale;
	private int[] fpsarray;
	/// <summary>
	/// Only refreshed while unpaused, so during a pause the label keeps the last running value.
	/// </summary>
	private float fps;
	/// <summary>
	/// Current screen: 0 none, 1 pause menu, 2 options; 5 is set when the download menu opens or an
	/// upload starts, and in that state Update neither toggles pause nor handles touches.
	/// </summary>
	public int Menu;
	/// <summary>
	/// True only on the first frame of a press; TouchDetect clears it on the next frame even if the
	/// finger stays down.
	/// </summary>
	public bool touchDown;
	/// <summary>
	/// Stays true for as long as the press is held, which is how TouchDetect knows not to raise
	/// touchDown again.
	/// </summary>
	public bool touchDown2;
	/// <summary>
	/// True only on the frame after a release is noticed.
	/// </summary>
	public bool touchUp;
	/// <summary>
	/// Screen-pixel position of the latest press, passed to GUITexture.HitTest in OnGUI2.
	/// </summary>
	public Vector2 touchLPos;
	/// <summary>
	/// When true while paused, Update runs OnGUI2 once as if tapped, then clears it.
	/// </summary>
	public bool xperiaTap;
	/// <summary>
	/// Switches Update's back-key handling to the StartGUI menus and makes Start skip control and
	/// download setup.
	/// </summary>
	public bool StartScreen;
	public GameObject Bike;


	  public void Start ()
	{
		fpsarray = new int[Screen.width];
		// Time.timeScale is global, and Exit in the pause menu loads scene 0 while it is still 0,
		// so it is reset here so the new scene runs.
		Time.timeScale = 1;

		Bike = GameObject.Find("Bike");

		// PlayerPrefs.GetInt returns 0 for a missing key, so 0 means never set; these lines store
		// defaults, with HideA and HideS starting at 2 (off).
		if(PlayerPrefs.GetInt("CMode") == 0) { PlayerPrefs.SetInt("CMode",1); }
		if(PlayerPrefs.GetInt("BPos") == 0) { PlayerPrefs.SetInt("BPos",1); }
		if(PlayerPrefs.GetInt("Sound") == 0) { PlayerPrefs.SetInt("Sound",1); }
		if(PlayerPrefs.GetInt("Explosion") == 0) { PlayerPrefs.SetInt("Explosion",1); }
		if(PlayerPrefs.GetInt("HideA") == 0) { PlayerPrefs.SetInt("HideA",2); }
		if(PlayerPrefs.GetInt("HideS") == 0) { PlayerPrefs.SetInt("HideS",2); }

		// Control objects and the download shortcut exist only in the game scene.
		if(!StartScreen) {
			SetControlsUp();

			// Mode 3 opens the level download menu at once; Menu = 5 must come after PauseGame,
			// because PauseGame calls SetGUIMenu(1), which overwrites Menu.
			if(PlayerPrefs.GetInt("Mode") == 3){
				PauseGame();
				Camera.main.GetComponent<LevelSharer>().StartCoroutine(Camera.main.GetComponent<LevelSharer>().turnDownloadMenuOn());
				Menu = 5;
			}
		}

		// Sound uses 1 for on and 2 for off; other values leave the volume unchanged.
		if(PlayerPrefs.GetInt("Sound") == 1){ AudioListener.volume = 1; }
		if(PlayerPrefs.GetInt("Sound") == 2){ AudioListener.volume = 0; }

		// TempHide is 1 while running and 2 while paused, matching what PauseGame and UnPauseGame
		// write.
		PlayerPrefs.SetInt("TempHide",1);

	}

	 public void OnAwake(){
		xperiaTap = false;
	}

	 public void Update ()
	{
		UpdateFPS();

		// Escape, Return and Input2.mStartPress always fire; joystick button 3 or Input2.mBPress
		// fire only while paused; a lost connection fires only while running, so it can pause the
		// game but never resume it.
		if (Input.GetKeyDown("escape") || Input.GetKeyDown(KeyCode.Return) || ( IsGamePaused() && ( Input.GetKeyDown("joystick button 3") || Input2.mBPress) || Input2.mStartPress || (!IsGamePaused() && Input2.LostConnection)) ) {
			if(StartScreen){
				// On the start screen, the Start press and a lost connection are ignored; back
				// closes a StartGUI submenu, or quits when already at menu 0.
				if(!Input2.mStartPress && !Input2.LostConnection){
					if(GetComponent<StartGUI>().Menu == 0){
						// Chooses between AppLiftController.QuitApp and Application.Quit by
						// comparing the encrypted SoundH value with the fixed number.
						if(EncryptedPlayerPrefs.GetInt("SoundH", 15234) != 51868){ AppLiftController.QuitApp(); } else { Application.Quit(); }
					}else{
						GetComponent<StartGUI>().SetGUIMenu(0);
					}
				}
			}else{
				xperiaTap = false;
				// Pause cannot be toggled after a crash, after the bike has quit, or while Menu is
				// 5.
				if(!Bike.GetComponent<BikeControllerstickbike>().crashed && !Bike.GetComponent<BikeControllerstickbike>().quit && Menu != 5){
					if (!IsGamePaused()){ PauseGame(); }else{ UnPauseGame(); }
				}
			}
		}

		if(IsGamePaused() && Menu != 5){
			TouchDetect();
			// Runs OnGUI2 only on the press frame, so holding a finger on a button triggers it
			// once.
			if(touchDown || xperiaTap ){ OnGUI2(); xperiaTap = false; }

		}


	}
	 public void OnGUI ()
	{
		DisplayFPS();
	}

	 /// <summary>
	 /// Applies the stored CMode to the on-screen controls: 1 shows the arrows and hides Analog, 2
	 /// also hides Left and Right, and 3 hides Left and Right but leaves Analog as it is. Does
	 /// nothing when Arrows is not present.
	 /// </summary>
	 public void SetControlsUp ()
	{
		if(GameObject.Find("Arrows")){
			if(PlayerPrefs.GetInt("CMode") == 1){
				GameObject.Find("Bike").GetComponent<BikeControllerstickbike>().CMode = 1;
				GameObject.Find("Arrows").SetActiveRecursively(true);
				GameObject.Find("Analog").SetActiveRecursively(false);
			}
			if(PlayerPrefs.GetInt("CMode") == 2){
				GameObject.Find("Bike").GetComponent<BikeControllerstickbike>().CMode = 2;
				GameObject.Find("Arrows").SetActiveRecursively(true);
				GameObject.Find("Left").SetActiveRecursively(false);
				GameObject.Find("Right").SetActiveRecursively(false);
				GameObject.Find("Analog").SetActiveRecursively(false);
			}
			if(PlayerPrefs.GetInt("CMode") == 3){
				GameObject.Find("Bike").GetComponent<BikeControllerstickbike>().CMode = 3;
				GameObject.Find("Arrows").SetActiveRecursively(true);
				GameObject.Find("Left").SetActiveRecursively(false);
				GameObject.Find("Right").SetActiveRecursively(false);
			}
		}
	}

	 /// <summary>
	 /// Time.smoothDeltaTime is scaled, so it drops to 0 under a paused time scale; the checks skip
	 /// that case and avoid dividing by zero. Example: 0.02 s gives 50 fps.
	 /// </summary>
	 public void UpdateFPS ()
	{
		// Sample the framerate, eliminating vsync spikes
		float deltaTime = Time.smoothDeltaTime;

		// Show the framerate
		if (!IsGamePaused() && deltaTime != 0)
			fps = 1 / deltaTime;
	}

	 public void DisplayFPS ()
	{
		// The "#,##0 fps" format rounds to whole frames and groups thousands, e.g. 1234.6 becomes
		// "1,235 fps". GUI.color is left set after the label, so later GUI drawing in the same
		// pass uses that tint.
		if (showfps)
		{
			// Convert framerate to string
			string fpsString = fps.ToString("#,##0 fps");

			// Set GUI text color
			GUI.color = Color.Lerp(lowFPSColor, highFPSColor, (fps - lowFPS) / (highFPS - lowFPS));

			// Render the fps label
			GUILayout.Label(fpsString);
		}
	}

	 /// <summary>
	 /// Handles one tap while paused. Each button is found by name and tested with HitTest at
	 /// touchLPos. Branches that change menu or resume return at once, so later buttons are not
	 /// tested against the same tap.
	 /// </summary>
	 public void OnGUI2 (){
		if(IsGamePaused()){
			Vector2 touchPos = touchLPos;


			if(Menu == 1){
				// Puts LevelBuildGUI's touch flags in the held state, with the press edge already
				// used.
				Camera.main.GetComponent<LevelBuildGUI>().touchDown = false;
				Camera.main.GetComponent<LevelBuildGUI>().touchDown2 = true;

				// UploadLevel may be inactive or moved off screen by SetGUIMenu, so it is checked
				// for before testing. An upload sets Menu to 5, which stops further pause handling
				// in Update.
				if(GameObject.Find("UploadLevel")){
					if(GameObject.Find("UploadLevel").guiTexture.HitTest(touchPos)){
						Camera.main.GetComponent<LevelSharer>().UploadLevel();
						Menu = 5;
						GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(true);
					}
				}

				if(GameObject.Find("RemoveAds").guiTexture.HitTest( touchPos )) {
					// Acts only while the button is visible, i.e. its alpha is not zero.
					if(GameObject.Find("RemoveAds").guiTexture.color.a != 0){ Camera.main.GetComponent<IABUIManager>().removeAds(); }
				}

				// Restart buttons apply only when playing a level or when out of build mode, and
				// never in expert mode.
				if(Camera.main.GetComponent<LevelBuildGUI>().LevMode || !Camera.main.GetComponent<LevelBuildGUI>().BOn){
					if(!Camera.main.GetComponent<LevelBuildGUI>().expertMode){
						if(GameObject.Find("RestartCheckpoint").guiTexture.HitTest( touchPos )) {
							UnPauseGame();
							Bike.GetComponent<BikeControllerstickbike>().reset = true;
							return;
						}
					}
				}

				if(Camera.main.GetComponent<LevelBuildGUI>().LevMode || !Camera.main.GetComponent<LevelBuildGUI>().BOn){
					if(!Camera.main.GetComponent<LevelBuildGUI>().expertMode){



						if(GameObject.Find("RestartLevel").guiTexture.HitTest( touchPos )) {
							UnPauseGame();
							// CisS is called before reset when restarting the whole level; the
							// checkpoint restart above sets reset only.
							Bike.GetComponent<BikeControllerstickbike>().CisS();
							Bike.GetComponent<BikeControllerstickbike>().reset = true;
							return;
						}else if(GameObject.Find("GetLevels")){
							if(GameObject.Find("GetLevels").guiTexture.HitTest( touchPos )) {
								Bike.GetComponent<BikeControllerstickbike>().CisS();
								Bike.GetComponent<BikeControllerstickbike>().reset = true;
								Camera.main.GetComponent<LevelSharer>().StartCoroutine(Camera.main.GetComponent<LevelSharer>().turnDownloadMenuOn());
								// Sets Menu on the Pause2 of Camera.main, which is this instance
								// only when this component sits on the main camera.
								Camera.main.GetComponent<Pause2>().Menu = 5;
							}
						}
					}
				}

				if(GameObject.Find("Options").guiTexture.HitTest( touchPos )) {
					SetGUIMenu(2);
					return;
				}else if(GameObject.Find("Exit").guiTexture.HitTest( touchPos )) {
					// Has no return, so the build-mode and Continue checks below still run for
					// this tap before the scene changes.
					MobclixAndroidAdapter.destroyBanner();
					Application.LoadLevel(0);
				}

				// Build-mode buttons: shown only when building outside a level.
				if(!Camera.main.GetComponent<LevelBuildGUI>().LevMode && Camera.main.GetComponent<LevelBuildGUI>().BOn){

					if(GameObject.Find("TestTrack").guiTexture.HitTest( touchPos )) {
						Camera.main.GetComponent<LevelBuildGUI>().BOn = false;
						SetControlsUp();
						UnPauseGame();
						return;
					}
					if(GameObject.Find("Load").guiTexture.HitTest( touchPos )) {
						// The save slot name comes from BLevel, e.g. BLevel 3 gives "LevelSave3".
						// Load runs with "" and then "p", and fileName is reset to "Temp"
						// afterwards.
						Camera.main.GetComponent<LevelBuildGUI>().fileName = "LevelSave" + PlayerPrefs.GetInt("BLevel");
						Camera.main.GetComponent<LevelBuildGUI>().Load("");
						Camera.main.GetComponent<LevelBuildGUI>().Load("p");

						Camera.main.GetComponent<LevelBuildGUI>().fileName = "Temp";
						UnPauseGame();
						return;
					}
					if(GameObject.Find("Save").guiTexture.HitTest( touchPos )) {
						Camera.main.GetComponent<LevelBuildGUI>().fileName = "LevelSave" + PlayerPrefs.GetInt("BLevel");
						Camera.main.GetComponent<LevelBuildGUI>().Save("");
						Camera.main.GetComponent<LevelBuildGUI>().Save("p");

						Camera.main.GetComponent<LevelBuildGUI>().fileName = "Temp";
						// After saving the slot, the "p" save is also written under "Temp".
						Camera.main.GetComponent<LevelBuildGUI>().Save("p");
						UnPauseGame();
						GameObject.Find("LevelSavedOn").SetActiveRecursively(true);
					}
				}

				if(!Camera.main.GetComponent<LevelBuildGUI>().LevMode && !Camera.main.GetComponent<LevelBuildGUI>().BOn){
					if(GameObject.Find("BuildMode").guiTexture.HitTest( touchPos )) {
						// Entering build mode resumes play and resets the rider.
						Camera.main.GetComponent<LevelBuildGUI>().BOn = true;
						UnPauseGame();
						GameObject.Find("Bike").GetComponent<BikeControllerstickbike>().ResetRider();
					}
				}

				if(GameObject.Find("Continue")){
					if(GameObject.Find("Continue").guiTexture.HitTest( touchPos )) {
						UnPauseGame();
					}
				}

			}else if(Menu == 2){
				// Options screen: Back returns to the pause menu.
				if(GameObject.Find("Back").guiTexture.HitTest( touchPos )) {
					SetGUIMenu(1);
					return;
				}

				if(GameObject.Find("RemoveAds").guiTexture.HitTest( touchPos )) {
					if(GameObject.Find("RemoveAds").guiTexture.color.a != 0){ Camera.main.GetComponent<IABUIManager>().removeAds(); }
				}

				// B1 to B3 choose the control scheme, store CMode and call SetGUIMenu(2) to
				// repaint the other buttons. B2 and B3 also set BPos and the CamFollow offset; B1
				// keeps the current BPos.
				if(GameObject.Find("B1").guiTexture.HitTest( touchPos )) {
					GameObject.Find("Bike").GetComponent<BikeControllerstickbike>().CMode = 1;
					GameObject.Find("Arrows").SetActiveRecursively(true);
					GameObject.Find("Analog").SetActiveRecursively(false);

					// A selected button keeps its colour with blue set to 0.51; unselected buttons
					// are plain gray.
					Color b1Col = GameObject.Find("B1").guiTexture.color; b1Col.b = .51f; GameObject.Find("B1").guiTexture.color = b1Col;
					GameObject.Find("B2").guiTexture.color = Color.gray;
					GameObject.Find("B3").guiTexture.color = Color.gray;

					PlayerPrefs.SetInt("CMode",1);

					PlayerPrefs.Save();
					SetGUIMenu(2);
				}
				if(GameObject.Find("B2").guiTexture.HitTest( touchPos )) {
					GameObject.Find("Bike").GetComponent<BikeControllerstickbike>().CMode = 2;
					GameObject.Find("Arrows").SetActiveRecursively(true);
					GameObject.Find("Left").SetActiveRecursively(false);
					GameObject.Find("Right").SetActiveRecursively(false);
					GameObject.Find("Analog").SetActiveRecursively(false);

					Color b2Col = GameObject.Find("B2").guiTexture.color; b2Col.b = .51f; GameObject.Find("B2").guiTexture.color = b2Col;

					GameObject.Find("B1").guiTexture.color = Color.gray;
					GameObject.Find("B3").guiTexture.color = Color.gray;
					PlayerPrefs.SetInt("BPos",2);

					GetComponent<CamFollow>().z = 5;
					GetComponent<CamFollow>().y = 2;
					GetComponent<CamFollow>().x = 12;

					PlayerPrefs.SetInt("CMode",2);

					PlayerPrefs.Save();
					SetGUIMenu(2);
				}

				if(GameObject.Find("B3").guiTexture.HitTest( touchPos )) {
					GameObject.Find("Bike").GetComponent<BikeControllerstickbike>().CMode = 3;
					GameObject.Find("Arrows").SetActiveRecursively(true);
					GameObject.Find("Left").SetActiveRecursively(false);
					GameObject.Find("Right").SetActiveRecursively(false);

					Color b3Col = GameObject.Find("B3").guiTexture.color; b3Col.b = .51f; GameObject.Find("B3").guiTexture.color = b3Col;
					GameObject.Find("B2").guiTexture.color = Color.gray;
					GameObject.Find("B1").guiTexture.color = Color.gray;
					PlayerPrefs.SetInt("BPos",1);

					GetComponent<CamFollow>().z = 0;
					GetComponent<CamFollow>().y = 0;
					GetComponent<CamFollow>().x = 9;
					PlayerPrefs.SetInt("CMode",3);

					PlayerPrefs.Save();
					SetGUIMenu(2);
				}

				// Sound flips between 1 and 2 and sets the listener volume to match.
				if(GameObject.Find("SB1").guiTexture.HitTest( touchPos )) {
					if(PlayerPrefs.GetInt("Sound") == 2){
						AudioListener.volume = 1;
						PlayerPrefs.SetInt("Sound",1);
						Color sb1Col = GameObject.Find("SB1").guiTexture.color; sb1Col.b = .51f; GameObject.Find("SB1").guiTexture.color = sb1Col;
					}else if(PlayerPrefs.GetInt("Sound") == 1){
						AudioListener.volume = 0;
						PlayerPrefs.SetInt("Sound",2);
						GameObject.Find("SB1").guiTexture.color = Color.gray;
					}
					PlayerPrefs.Save();
				}

					if(GameObject.Find("XB1").guiTexture.HitTest( touchPos )) {
						if(PlayerPrefs.GetInt("Explosion") == 2){
							PlayerPrefs.SetInt("Explosion",1);
							Color xb1Col = GameObject.Find("XB1").guiTexture.color; xb1Col.b = .51f; GameObject.Find("XB1").guiTexture.color = xb1Col;
						}else if(PlayerPrefs.GetInt("Explosion") == 1){
							PlayerPrefs.SetInt("Explosion",2);
							GameObject.Find("XB1").guiTexture.color = Color.gray;
						}
						PlayerPrefs.Save();
					}


					// The same HideArrows message is broadcast whichever way the switch flips.
					if(GameObject.Find("HB1").guiTexture.HitTest( touchPos )) {
						if(PlayerPrefs.GetInt("HideA") == 2){
							PlayerPrefs.SetInt("HideA",1);
							GameObject.Find("Arrows").BroadcastMessage("HideArrows");
							Color hb1Col = GameObject.Find("HB1").guiTexture.color; hb1Col.b = .51f; GameObject.Find("HB1").guiTexture.color = hb1Col;
						}else if(PlayerPrefs.GetInt("HideA") == 1){
							PlayerPrefs.SetInt("HideA",2);
							GameObject.Find("Arrows").BroadcastMessage("HideArrows");
							GameObject.Find("HB1").guiTexture.color = Color.gray;
						}
						PlayerPrefs.Save();
					}

					// Turning HideS on destroys every Scaf-tagged object; turning it off reloads
					// the level through LevelBuildGUI.Load("").
					if(GameObject.Find("HB2").guiTexture.HitTest( touchPos )) {
						if(PlayerPrefs.GetInt("HideS") == 2){
							PlayerPrefs.SetInt("HideS",1);
							DestroyScaf();
							Color hb2Col = GameObject.Find("HB2").guiTexture.color; hb2Col.b = .51f; GameObject.Find("HB2").guiTexture.color = hb2Col;
						}else if(PlayerPrefs.GetInt("HideS") == 1){
							PlayerPrefs.SetInt("HideS",2);
							Camera.main.GetComponent<LevelBuildGUI>().Load("");
							GameObject.Find("HB2").guiTexture.color = Color.gray;
						}
						PlayerPrefs.Save();
					}

					if(GameObject.Find("HB3").guiTexture.HitTest( touchPos )) {
						if(PlayerPrefs.GetInt("HideZ") == 2){
							PlayerPrefs.SetInt("HideZ",1);
							Color hb3Col = GameObject.Find("HB3").guiTexture.color; hb3Col.b = .51f; GameObject.Find("HB3").guiTexture.color = hb3Col;
						}else if(PlayerPrefs.GetInt("HideZ") == 1){
							PlayerPrefs.SetInt("HideZ",2);
							GameObject.Find("HB3").guiTexture.color = Color.gray;
						}
						PlayerPrefs.Save();
					}

				// Arrow placement (B11/B12) is offered only for scheme 1. It stores BPos,
				// broadcasts MoveArrows and applies the same camera offsets as B3 and B2.
				if(PlayerPrefs.GetInt("CMode") == 1){
					if(GameObject.Find("B11").guiTexture.HitTest( touchPos )) {
						PlayerPrefs.SetInt("BPos",1);
						Color b11Col = GameObject.Find("B11").guiTexture.color; b11Col.b = .51f; GameObject.Find("B11").guiTexture.color = b11Col;
						GameObject.Find("B12").guiTexture.color = Color.gray;
						GameObject.Find("Arrows").BroadcastMessage("MoveArrows");
						GetComponent<CamFollow>().z = 0;
						GetComponent<CamFollow>().y = 0;
						GetComponent<CamFollow>().x = 9;

						PlayerPrefs.Save();
					}
					if(GameObject.Find("B12").guiTexture.HitTest( touchPos )) {
						PlayerPrefs.SetInt("BPos",2);
						Color b12Col = GameObject.Find("B12").guiTexture.color; b12Col.b = .51f; GameObject.Find("B12").guiTexture.color = b12Col;
						GameObject.Find("B11").guiTexture.color = Color.gray;
						GameObject.Find("Arrows").BroadcastMessage("MoveArrows");
						GetComponent<CamFollow>().z = 5;
						GetComponent<CamFollow>().y = 2;
						GetComponent<CamFollow>().x = 12;

						PlayerPrefs.Save();
					}
				}

			}

		}
	}

	 /// <summary>
	 /// Pausing shows the ad banner and the pause menu. Callers that need another menu must set
	 /// Menu after this call, since SetGUIMenu(1) sets it to 1.
	 /// </summary>
	 public void PauseGame ()
	{
		// Cache the timescale before pausing.
		savedTimeScale = Time.timeScale;
		// Set the timescale to 0
		Time.timeScale = 0;
		AudioListener.pause = true;
		// TempHide is written before the HideArrows broadcast, the same order UnPauseGame uses
		// with the value 1.
		PlayerPrefs.SetInt("TempHide",2);
		if(GameObject.Find("Arrows")){ GameObject.Find("Arrows").BroadcastMessage("HideArrows"); }
		SetGUIMenu(1);
		GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(false);
	}

	 /// <summary>
	 /// Reverses PauseGame: hides the banner, restores the saved time scale and audio, and returns
	 /// Menu to 0.
	 /// </summary>
	 public void UnPauseGame ()
	{
		GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(true);
		Time.timeScale = savedTimeScale;
		AudioListener.pause = false;
		PlayerPrefs.SetInt("TempHide",1);
		if(GameObject.Find("Arrows")){ GameObject.Find("Arrows").BroadcastMessage("HideArrows"); }
		SetGUIMenu(0);
	}

	 public bool IsGamePaused ()
	{
		// Pause state is the time scale itself, so any other code that sets it to 0 also makes
		// this class treat the game as paused.
		return (Time.timeScale == 0);
	}

	 public void SetGUIMenu (int m)
	{
		Menu = m;
		// GameObject.Find only returns active objects, so the whole menu tree is activated first,
		// letting each branch find and switch off the parts it does not need.
		GameObject.Find("PMenus").SetActiveRecursively(true);
		if(m == 0){
			GameObject.Find("PMenu2").SetActiveRecursively(false);
			GameObject.Find("PMenu1").SetActiveRecursively(false);
		}

		if(m == 1){
			GameObject.Find("PMenu2").SetActiveRecursively(false);

			if(!Camera.main.GetComponent<LevelBuildGUI>().LevMode){
				if(Camera.main.GetComponent<LevelBuildGUI>().BOn){
					// In build mode, UploadLevel takes the slot of the hidden RestartLevel button.
					GameObject.Find("UploadLevel").transform.position =  GameObject.Find("RestartLevel").transform.position;
					GameObject.Find("RestartLevel").SetActiveRecursively(false);
					GameObject.Find("RestartCheckpoint").SetActiveRecursively(false);
					GameObject.Find("BuildMode").SetActiveRecursively(false);
					GameObject.Find("GetLevels").SetActiveRecursively(false);
				}else{
					Vector3 uploadPos = GameObject.Find("UploadLevel").transform.position;
					// GUITexture positions are viewport coordinates (0..1), so x = 100 puts the
					// button far outside the screen where HitTest cannot reach it.
					uploadPos.x = 100;
					GameObject.Find("UploadLevel").transform.position = uploadPos;

					GameObject.Find("TestTrack").SetActiveRecursively(false);
					GameObject.Find("Save").SetActiveRecursively(false);
					GameObject.Find("Load").SetActiveRecursively(false);
					GameObject.Find("GetLevels").SetActiveRecursively(false);
				}
			}else{
				GameObject.Find("TestTrack").SetActiveRecursively(false);
				GameObject.Find("BuildMode").SetActiveRecursively(false);
				GameObject.Find("Save").SetActiveRecursively(false);
				GameObject.Find("Load").SetActiveRecursively(false);
				GameObject.Find("UploadLevel").SetActiveRecursively(false);
				if(!Camera.main.GetComponent<LevelBuildGUI>().downloadMode){ GameObject.Find("GetLevels").SetActiveRecursively(false); }
				if(Camera.main.GetComponent<LevelBuildGUI>().expertMode){
					GameObject.Find("RestartLevel").SetActiveRecursively(false);
					GameObject.Find("RestartCheckpoint").SetActiveRecursively(false);
				}
			}
		}


		if(m == 2){
			GameObject.Find("PMenu1").SetActiveRecursively(false);
			if(PlayerPrefs.GetInt("CMode") == 1){ //Set button color as last played
				Color b1Col = GameObject.Find("B1").guiTexture.color; b1Col.b = 0.51f; GameObject.Find("B1").guiTexture.color = b1Col;
				if(PlayerPrefs.GetInt("BPos") == 1){
					Color b11Col = GameObject.Find("B11").guiTexture.color; b11Col.b = 0.51f; GameObject.Find("B11").guiTexture.color = b11Col;
				}else{
					GameObject.Find("B11").guiTexture.color = Color.gray;
				}
				if(PlayerPrefs.GetInt("BPos") == 2){
					Color b12Col = GameObject.Find("B12").guiTexture.color; b12Col.b = 0.51f; GameObject.Find("B12").guiTexture.color = b12Col;
				}else{
					GameObject.Find("B12").guiTexture.color = Color.gray;
				}
			}else{
				GameObject.Find("B1").guiTexture.color = Color.gray;
			}

			if(PlayerPrefs.GetInt("CMode") == 2){
				Color b2Col = GameObject.Find("B2").guiTexture.color; b2Col.b = 0.51f; GameObject.Find("B2").guiTexture.color = b2Col;
				// B1Off is switched off for schemes 2 and 3 only.
				GameObject.Find("B1Off").SetActiveRecursively(false);
			}else{
				GameObject.Find("B2").guiTexture.color = Color.gray;
			}
			if(PlayerPrefs.GetInt("CMode") == 3){
				Color b3Col = GameObject.Find("B3").guiTexture.color; b3Col.b = 0.51f; GameObject.Find("B3").guiTexture.color = b3Col;
				GameObject.Find("B1Off").SetActiveRecursively(false);
			}else{
				GameObject.Find("B3").guiTexture.color = Color.gray;
			}

			if(PlayerPrefs.GetInt("Sound") == 1){
				Color sb1Col = GameObject.Find("SB1").guiTexture.color; sb1Col.b = 0.51f; GameObject.Find("SB1").guiTexture.color = sb1Col;
			}else{
				GameObject.Find("SB1").guiTexture.color = Color.gray;
			}

					// Each toggle is repainted from its stored value: 1 is highlighted, and
					// anything else is gray.
					if(PlayerPrefs.GetInt("Explosion") == 1){
						Color xb1Col = GameObject.Find("XB1").guiTexture.color; xb1Col.b = 0.51f; GameObject.Find("XB1").guiTexture.color = xb1Col;
					}else{
						GameObject.Find("XB1").guiTexture.color = Color.gray;
					}
					if(PlayerPrefs.GetInt("HideA") == 1){
						Color hb1Col = GameObject.Find("HB1").guiTexture.color; hb1Col.b = 0.51f; GameObject.Find("HB1").guiTexture.color = hb1Col;
					}else{
						GameObject.Find("HB1").guiTexture.color = Color.gray;
					}
					if(PlayerPrefs.GetInt("HideS") == 1){
						Color hb2Col = GameObject.Find("HB2").guiTexture.color; hb2Col.b = 0.51f; GameObject.Find("HB2").guiTexture.color = hb2Col;
					}else{
						GameObject.Find("HB2").guiTexture.color = Color.gray;
					}
					if(PlayerPrefs.GetInt("HideZ") == 1){
						Color hb3Col = GameObject.Find("HB3").guiTexture.color; hb3Col.b = 0.51f; GameObject.Find("HB3").guiTexture.color = hb3Col;
					}else{
						GameObject.Find("HB3").guiTexture.color = Color.gray;
					}
		}
	}

	 /// <summary>
	 /// Edge detection across frames: a press sets touchDown and touchDown2; the next held frame
	 /// clears touchDown; the first frame with no input sets touchUp and clears both; the frame
	 /// after that clears touchUp.
	 /// </summary>
	 public void TouchDetect ()
	{
		if(Input.touchCount <= 0 && !Input.GetMouseButton(0)){
			touchUp = false;
			if(touchDown2){ touchUp = true; }
			touchDown = false;
			touchDown2 = false;
		}

		if ( Input.touchCount > 0 || Input.GetMouseButton(0)){
			if(touchDown){ touchDown = false; }
			if(!touchDown2){ touchDown = true; touchDown2 = true; }
			// The position comes from Input.mousePosition, for touches as well as mouse clicks.
			touchLPos = Input.mousePosition;
		}
	}

	 /// <summary>
	 /// Destroys every active object tagged "Scaf"; Unity carries out Destroy at the end of the
	 /// frame.
	 /// </summary>
	 public void DestroyScaf() {
		GameObject[] scaffolds;
        scaffolds = GameObject.FindGameObjectsWithTag( "Scaf" );

        foreach (GameObject scaffold in scaffolds){
			Destroy(scaffold);
		}
    }
}
