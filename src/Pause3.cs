/*
 * Runs the pause menu and its options screen for the bike scene, and an optional frame-rate
 * readout. Pausing is held only in Time.timeScale: PauseGame sets it to 0, UnPauseGame restores
 * the value saved before, and IsGamePaused reads it. While paused, Update polls TouchDetect and
 * passes each new press to OnGUI2. OnGUI2 hit-tests the press against the buttons of the page
 * chosen by Menu. SetGUIMenu switches pages, and the settings it shows are stored in PlayerPrefs
 * as 1 (on) or 2 (off).
 */
using System;
using UnityEngine;

[Serializable]
public class Pause3 : MonoBehaviour
{
	private string copyright = "copyright© 2011 Alex Morgan";
	public bool showfps = true;
	public Color lowFPSColor = Color.red;
	public Color highFPSColor = Color.green;
	/// <summary>
	/// Bounds of the colour ramp in DisplayFPS. At or below lowFPS the label takes lowFPSColor, and
	/// at or above highFPS it takes highFPSColor.
	/// </summary>
	public int lowFPS = 30;
	public int highFPS = 50;
	/// <summary>
	/// Written by PauseGame and read back by UnPauseGame, so unpausing restores whatever scale was
	/// in force when the pause began.
	/// </summary>
	private float savedTimeScale;
	private int[] fpsarray;
	private float fps;
	/// <summary>
	/// Page shown: 0 for none, 1 for the main pause page, 2 for options. 5 is set after an upload
	/// or download starts and stops Update from passing taps to OnGUI2.
	/// </summary>
	public int Menu;
	/// <summary>
	/// True only on the first frame of a press. This lets OnGUI2 act once per tap rather than on
	/// every frame the finger stays down.
	/// </summary>
	public bool touchDown;
	/// <summary>
	/// Stays true for as long as the press is held. TouchDetect uses it to tell a new press from a
	/// held one.
	/// </summary>
	public bool touchDown2;
	/// <summary>
	/// True only on the first frame after a release.
	/// </summary>
	public bool touchUp;
	public Vector2 touchLPos;
	public bool xperiaTap;
	public bool StartScreen;
	public GameObject Bike;

	public void Start()
	{
		fpsarray = new int[Screen.width];
		Time.timeScale = 1;
		Bike = GameObject.Find("Bike");
		if (!StartScreen)
		{
			SetControlsUp();
		}
		// A missing key reads as 0, which matches neither branch and leaves the listener volume as
		// it is.
		if (PlayerPrefs.GetInt("Sound") == 1)
		{
			AudioListener.volume = 1;
		}
		if (PlayerPrefs.GetInt("Sound") == 2)
		{
			AudioListener.volume = 0;
		}
		PlayerPrefs.SetInt("TempHide", 1);
	}

	public virtual void OnAwake()
	{
		xperiaTap = false;
	}

	public virtual void Update()
	{
		// Outside the start screen, any of these inputs clears xperiaTap. Joystick button 3 and
		// the B press count only while paused, and a lost connection counts only while running.
		if (Input.GetKeyDown("escape") || Input.GetKeyDown(KeyCode.Return) || IsGamePaused() && (Input.GetKeyDown("joystick button 3") || Input2.mBPress) || Input2.mStartPress || !IsGamePaused() && Input2.LostConnection)
		{
			if (!StartScreen)
			{
				xperiaTap = false;
				if (!Bike.GetComponent<BikeControllerstickbike>().crashed && !Bike.GetComponent<BikeControllerstickbike>().quit)
				{
					if (Menu != 5)
					{
					}
				}
			}
		}
		// Taps are ignored while Menu is 5, so a running upload or download menu cannot be hit
		// from underneath.
		if (IsGamePaused() && Menu != 5)
		{
			TouchDetect();
			if (touchDown || xperiaTap)
			{
				OnGUI2();
				xperiaTap = false;
			}
		}
	}

	public virtual void SetControlsUp()
	{
		// Does nothing when no active Arrows object exists. GameObject.Find returns only active
		// objects, and so do the Find calls for Left, Right and Analog here. Mode 3 hides Left and
		// Right but leaves Analog as it is.
		if (GameObject.Find("Arrows") != null)
		{
			if (PlayerPrefs.GetInt("CMode") == 1)
			{
				GameObject.Find("Bike").GetComponent<BikeControllerstickbike>().CMode = 1;
				GameObject.Find("Arrows").SetActiveRecursively(true);
				GameObject.Find("Analog").SetActiveRecursively(false);
			}
			if (PlayerPrefs.GetInt("CMode") == 2)
			{
				GameObject.Find("Bike").GetComponent<BikeControllerstickbike>().CMode = 2;
				GameObject.Find("Arrows").SetActiveRecursively(true);
				GameObject.Find("Left").SetActiveRecursively(false);
				GameObject.Find("Right").SetActiveRecursively(false);
				GameObject.Find("Analog").SetActiveRecursively(false);
			}
			if (PlayerPrefs.GetInt("CMode") == 3)
			{
				GameObject.Find("Bike").GetComponent<BikeControllerstickbike>().CMode = 3;
				GameObject.Find("Arrows").SetActiveRecursively(true);
				GameObject.Find("Left").SetActiveRecursively(false);
				GameObject.Find("Right").SetActiveRecursively(false);
			}
		}
	}

	public virtual void UpdateFPS()
	{
		// For example, a smoothed delta of 0.02 s gives 1 / 0.02 = 50 fps. The value is frozen
		// while paused, and a zero delta is skipped rather than divided by.
		float delta = Time.smoothDeltaTime;
		if (!IsGamePaused())
		{
			if (delta != 0)
			{
				fps = 1 / delta;
			}
		}
	}

	public virtual void DisplayFPS()
	{
		if (showfps)
		{
			string fpsString = fps.ToString("#,##0 fps");
			// The ramp position is (fps - lowFPS) / (highFPS - lowFPS). With the defaults, 40 fps
			// gives (40 - 30) / 20 = 0.5, halfway between the two colours. Color.Lerp clamps the
			// position to 0..1. The format rounds to a whole number with group separators, so
			// 1234.6 shows as "1,235 fps".
			GUI.color = Color.Lerp(lowFPSColor, highFPSColor, (fps - lowFPS) / (highFPS - lowFPS));
			GUILayout.Label(fpsString);
		}
	}

	private void HighlightButton(string buttonName)
	{
		// Color is a struct, so it is copied, its blue channel is changed, and the copy is
		// assigned back. Red, green and alpha are kept, and blue is set to 0.51.
		GUITexture button = GameObject.Find(buttonName).guiTexture;
		Color color = button.color;
		color.b = 0.51f;
		button.color = color;
	}

	public virtual void OnGUI2()
	{
		if (IsGamePaused())
		{
			// HitTest takes screen pixels, and TouchDetect stores the press in that form.
			Vector2 touchPos = touchLPos;
			if (Menu == 1)
			{
				// Writes this press into the level builder's own press flags before any button is
				// tested.
				Camera.main.GetComponent<LevelBuildGUI>().touchDown = false;
				Camera.main.GetComponent<LevelBuildGUI>().touchDown2 = true;
				if (GameObject.Find("UploadLevel") != null)
				{
					if (GameObject.Find("UploadLevel").guiTexture.HitTest(touchPos))
					{
						Camera.main.GetComponent<LevelSharer>().UploadLevel();
						Menu = 5;
						GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(true);
					}
				}
				// Acts only when the button's alpha is non-zero, so a button faded to full
				// transparency ignores taps.
				if (GameObject.Find("RemoveAds").guiTexture.HitTest(touchPos))
				{
					if (GameObject.Find("RemoveAds").guiTexture.color.a != 0)
					{
						Camera.main.GetComponent<IABUIManager>().removeAds();
					}
				}
				// The restart buttons work in level mode, or outside build mode, and only when
				// expert mode is off.
				if (Camera.main.GetComponent<LevelBuildGUI>().LevMode || !Camera.main.GetComponent<LevelBuildGUI>().BOn)
				{
					if (!Camera.main.GetComponent<LevelBuildGUI>().expertMode)
					{
						if (GameObject.Find("RestartCheckpoint").guiTexture.HitTest(touchPos))
						{
							UnPauseGame();
							Bike.GetComponent<BikeControllerstickbike>().reset = true;
						}
					}
				}
				if (Camera.main.GetComponent<LevelBuildGUI>().LevMode || !Camera.main.GetComponent<LevelBuildGUI>().BOn)
				{
					if (!Camera.main.GetComponent<LevelBuildGUI>().expertMode)
					{
						// Inside this else-if, a tap on RestartLevel stops the GetLevels test from
						// running.
						if (GameObject.Find("RestartLevel").guiTexture.HitTest(touchPos))
						{
							UnPauseGame();
							Bike.GetComponent<BikeControllerstickbike>().CisS();
							Bike.GetComponent<BikeControllerstickbike>().reset = true;
						}
						else if (GameObject.Find("GetLevels") != null)
						{
							if (GameObject.Find("GetLevels").guiTexture.HitTest(touchPos))
							{
								Bike.GetComponent<BikeControllerstickbike>().CisS();
								Bike.GetComponent<BikeControllerstickbike>().reset = true;
								// Hands control to the download menu coroutine. Menu 5 stops this
								// menu from reading taps meanwhile.
								Camera.main.GetComponent<LevelSharer>().StartCoroutine(Camera.main.GetComponent<LevelSharer>().turnDownloadMenuOn());
								Menu = 5;
							}
						}
					}
				}
				// Options and Exit are exclusive. Every other button on this page is tested
				// separately, so overlapping buttons could all fire from one tap.
				if (GameObject.Find("Options").guiTexture.HitTest(touchPos))
				{
					SetGUIMenu(2);
				}
				else if (GameObject.Find("Exit").guiTexture.HitTest(touchPos))
				{
					// Loads the first scene in the build list. Time.timeScale is not restored on
					// this path, and Start sets it back to 1 in whatever scene runs this script
					// next.
					Application.LoadLevel(0);
				}
				if (!Camera.main.GetComponent<LevelBuildGUI>().LevMode && Camera.main.GetComponent<LevelBuildGUI>().BOn)
				{
					if (GameObject.Find("TestTrack").guiTexture.HitTest(touchPos))
					{
						Camera.main.GetComponent<LevelBuildGUI>().BOn = false;
						SetControlsUp();
						UnPauseGame();
					}
					// Build tools appear only when level mode is off and building is on. Load
					// reads the LevelSave slot for the current BLevel in both forms and then
					// points fileName back at Temp.
					if (GameObject.Find("Load").guiTexture.HitTest(touchPos))
					{
						Camera.main.GetComponent<LevelBuildGUI>().fileName = "LevelSave" + PlayerPrefs.GetInt("BLevel");
						Camera.main.GetComponent<LevelBuildGUI>().Load(string.Empty);
						Camera.main.GetComponent<LevelBuildGUI>().Load("p");
						Camera.main.GetComponent<LevelBuildGUI>().fileName = "Temp";
						UnPauseGame();
					}
					// Save writes the numbered slot with an empty argument and with "p", then
					// writes "p" again under Temp. The builder's next save therefore goes to Temp
					// unless fileName is changed.
					if (GameObject.Find("Save").guiTexture.HitTest(touchPos))
					{
						Camera.main.GetComponent<LevelBuildGUI>().fileName = "LevelSave" + PlayerPrefs.GetInt("BLevel");
						Camera.main.GetComponent<LevelBuildGUI>().Save(string.Empty);
						Camera.main.GetComponent<LevelBuildGUI>().Save("p");
						Camera.main.GetComponent<LevelBuildGUI>().fileName = "Temp";
						Camera.main.GetComponent<LevelBuildGUI>().Save("p");
						UnPauseGame();
						GameObject.Find("LevelSavedOn").SetActiveRecursively(true);
					}
				}
				if (!Camera.main.GetComponent<LevelBuildGUI>().LevMode && !Camera.main.GetComponent<LevelBuildGUI>().BOn)
				{
					if (GameObject.Find("BuildMode").guiTexture.HitTest(touchPos))
					{
						Camera.main.GetComponent<LevelBuildGUI>().BOn = true;
						UnPauseGame();
						GameObject.Find("Bike").GetComponent<BikeControllerstickbike>().ResetRider();
					}
				}
				if (GameObject.Find("Continue") != null)
				{
					if (GameObject.Find("Continue").guiTexture.HitTest(touchPos))
					{
						UnPauseGame();
					}
				}
			}
			else if (Menu == 2)
			{
				// Back and the options below are not chained with else, so each is tested against
				// the same tap.
				if (GameObject.Find("Back").guiTexture.HitTest(touchPos))
				{
					SetGUIMenu(1);
				}
				if (GameObject.Find("RemoveAds").guiTexture.HitTest(touchPos))
				{
					if (GameObject.Find("RemoveAds").guiTexture.color.a != 0)
					{
						Camera.main.GetComponent<IABUIManager>().removeAds();
					}
				}
				// Applies control mode 1 straight away, stores it, and then reruns SetGUIMenu(2)
				// so every options button recolours from the stored values.
				if (GameObject.Find("B1").guiTexture.HitTest(touchPos))
				{
					GameObject.Find("Bike").GetComponent<BikeControllerstickbike>().CMode = 1;
					GameObject.Find("Arrows").SetActiveRecursively(true);
					GameObject.Find("Analog").SetActiveRecursively(false);
					HighlightButton("B1");
					GameObject.Find("B2").guiTexture.color = Color.gray;
					GameObject.Find("B3").guiTexture.color = Color.gray;
					PlayerPrefs.SetInt("CMode", 1);
					PlayerPrefs.Save();
					SetGUIMenu(2);
				}
				if (GameObject.Find("B2").guiTexture.HitTest(touchPos))
				{
					GameObject.Find("Bike").GetComponent<BikeControllerstickbike>().CMode = 2;
					GameObject.Find("Arrows").SetActiveRecursively(true);
					GameObject.Find("Left").SetActiveRecursively(false);
					GameObject.Find("Right").SetActiveRecursively(false);
					GameObject.Find("Analog").SetActiveRecursively(false);
					HighlightButton("B2");
					GameObject.Find("B1").guiTexture.color = Color.gray;
					GameObject.Find("B3").guiTexture.color = Color.gray;
					// Modes 2 and 3 also fix the button position and the camera follow offsets.
					// Mode 2 uses BPos 2 with offsets (12, 2, 5), and mode 3 uses BPos 1 with (9,
					// 0, 0).
					PlayerPrefs.SetInt("BPos", 2);
					gameObject.GetComponent<CamFollow>().z = 5;
					gameObject.GetComponent<CamFollow>().y = 2;
					gameObject.GetComponent<CamFollow>().x = 12;
					PlayerPrefs.SetInt("CMode", 2);
					PlayerPrefs.Save();
					SetGUIMenu(2);
				}
				if (GameObject.Find("B3").guiTexture.HitTest(touchPos))
				{
					GameObject.Find("Bike").GetComponent<BikeControllerstickbike>().CMode = 3;
					GameObject.Find("Arrows").SetActiveRecursively(true);
					GameObject.Find("Left").SetActiveRecursively(false);
					GameObject.Find("Right").SetActiveRecursively(false);
					HighlightButton("B3");
					GameObject.Find("B2").guiTexture.color = Color.gray;
					GameObject.Find("B1").guiTexture.color = Color.gray;
					PlayerPrefs.SetInt("BPos", 1);
					gameObject.GetComponent<CamFollow>().z = 0;
					gameObject.GetComponent<CamFollow>().y = 0;
					gameObject.GetComponent<CamFollow>().x = 9;
					PlayerPrefs.SetInt("CMode", 3);
					PlayerPrefs.Save();
					SetGUIMenu(2);
				}
				// These toggles flip only between 1 and 2. A key that was never set reads as 0, so
				// no branch runs, and the tap only saves the preferences.
				if (GameObject.Find("SB1").guiTexture.HitTest(touchPos))
				{
					if (PlayerPrefs.GetInt("Sound") == 2)
					{
						AudioListener.volume = 1;
						PlayerPrefs.SetInt("Sound", 1);
						HighlightButton("SB1");
					}
					else if (PlayerPrefs.GetInt("Sound") == 1)
					{
						AudioListener.volume = 0;
						PlayerPrefs.SetInt("Sound", 2);
						GameObject.Find("SB1").guiTexture.color = Color.gray;
					}
					PlayerPrefs.Save();
				}
				if (GameObject.Find("XB1").guiTexture.HitTest(touchPos))
				{
					if (PlayerPrefs.GetInt("Explosion") == 2)
					{
						PlayerPrefs.SetInt("Explosion", 1);
						HighlightButton("XB1");
					}
					else if (PlayerPrefs.GetInt("Explosion") == 1)
					{
						PlayerPrefs.SetInt("Explosion", 2);
						GameObject.Find("XB1").guiTexture.color = Color.gray;
					}
					PlayerPrefs.Save();
				}
				if (GameObject.Find("HB1").guiTexture.HitTest(touchPos))
				{
					if (PlayerPrefs.GetInt("HideA") == 2)
					{
						PlayerPrefs.SetInt("HideA", 1);
						GameObject.Find("Arrows").BroadcastMessage("HideArrows");
						HighlightButton("HB1");
					}
					else if (PlayerPrefs.GetInt("HideA") == 1)
					{
						PlayerPrefs.SetInt("HideA", 2);
						GameObject.Find("Arrows").BroadcastMessage("HideArrows");
						GameObject.Find("HB1").guiTexture.color = Color.gray;
					}
					PlayerPrefs.Save();
				}
				if (GameObject.Find("HB2").guiTexture.HitTest(touchPos))
				{
					// Turning this on destroys every object tagged Scaf. Turning it off calls the
					// builder's Load with an empty argument instead.
					if (PlayerPrefs.GetInt("HideS") == 2)
					{
						PlayerPrefs.SetInt("HideS", 1);
						DestroyScaf();
						HighlightButton("HB2");
					}
					else if (PlayerPrefs.GetInt("HideS") == 1)
					{
						PlayerPrefs.SetInt("HideS", 2);
						Camera.main.GetComponent<LevelBuildGUI>().Load(string.Empty);
						GameObject.Find("HB2").guiTexture.color = Color.gray;
					}
					PlayerPrefs.Save();
				}
				if (GameObject.Find("HB3").guiTexture.HitTest(touchPos))
				{
					if (PlayerPrefs.GetInt("HideZ") == 2)
					{
						PlayerPrefs.SetInt("HideZ", 1);
						HighlightButton("HB3");
					}
					else if (PlayerPrefs.GetInt("HideZ") == 1)
					{
						PlayerPrefs.SetInt("HideZ", 2);
						GameObject.Find("HB3").guiTexture.color = Color.gray;
					}
					PlayerPrefs.Save();
				}
				// The B11 and B12 position buttons are tested only in control mode 1. They set the
				// same BPos and camera offsets that modes 3 and 2 set.
				if (PlayerPrefs.GetInt("CMode") == 1)
				{
					if (GameObject.Find("B11").guiTexture.HitTest(touchPos))
					{
						PlayerPrefs.SetInt("BPos", 1);
						HighlightButton("B11");
						GameObject.Find("B12").guiTexture.color = Color.gray;
						GameObject.Find("Arrows").BroadcastMessage("MoveArrows");
						gameObject.GetComponent<CamFollow>().z = 0;
						gameObject.GetComponent<CamFollow>().y = 0;
						gameObject.GetComponent<CamFollow>().x = 9;
						PlayerPrefs.Save();
					}
					if (GameObject.Find("B12").guiTexture.HitTest(touchPos))
					{
						PlayerPrefs.SetInt("BPos", 2);
						HighlightButton("B12");
						GameObject.Find("B11").guiTexture.color = Color.gray;
						GameObject.Find("Arrows").BroadcastMessage("MoveArrows");
						gameObject.GetComponent<CamFollow>().z = 5;
						gameObject.GetComponent<CamFollow>().y = 2;
						gameObject.GetComponent<CamFollow>().x = 12;
						PlayerPrefs.Save();
					}
				}
			}
		}
	}

	public virtual void PauseGame()
	{
		// The current scale is saved before the freeze. A second PauseGame while already paused
		// would save 0, and UnPauseGame would then restore 0.
		savedTimeScale = Time.timeScale;
		Time.timeScale = 0;
		AudioListener.pause = true;
		// TempHide is written before the Arrows broadcast, so any receiver that reads it sees the
		// new value. UnPauseGame sets it back to 1 in the same order.
		PlayerPrefs.SetInt("TempHide", 2);
		if (GameObject.Find("Arrows") != null)
		{
			GameObject.Find("Arrows").BroadcastMessage("HideArrows");
		}
		SetGUIMenu(1);
		GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(false);
	}

	public virtual void UnPauseGame()
	{
		GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(true);
		// Restores the scale saved by PauseGame. savedTimeScale starts at 0, so the game stays
		// paused if no PauseGame came first.
		Time.timeScale = savedTimeScale;
		AudioListener.pause = false;
		PlayerPrefs.SetInt("TempHide", 1);
		if (GameObject.Find("Arrows") != null)
		{
			GameObject.Find("Arrows").BroadcastMessage("HideArrows");
		}
		SetGUIMenu(0);
	}

	public virtual bool IsGamePaused()
	{
		// The pause state is nothing more than a zero time scale, so any other code that sets
		// Time.timeScale to 0 also counts as paused here.
		return Time.timeScale == 0;
	}

	public virtual void SetGUIMenu(int m)
	{
		Menu = m;
		// Recursive activation turns on every child of PMenus. Each branch below must then hide
		// what its page does not use. Because Find sees only active objects, the child lookups
		// below depend on this call coming first.
		GameObject.Find("PMenus").SetActiveRecursively(true);
		if (m == 0)
		{
			GameObject.Find("PMenu2").SetActiveRecursively(false);
			GameObject.Find("PMenu1").SetActiveRecursively(false);
		}
		if (m == 1)
		{
			GameObject.Find("PMenu2").SetActiveRecursively(false);
			if (!Camera.main.GetComponent<LevelBuildGUI>().LevMode)
			{
				if (Camera.main.GetComponent<LevelBuildGUI>().BOn)
				{
					// In build mode the upload button takes the place of RestartLevel. Its
					// position is copied before RestartLevel is hidden, because the hidden object
					// can no longer be found.
					GameObject.Find("UploadLevel").transform.position = GameObject.Find("RestartLevel").transform.position;
					GameObject.Find("RestartLevel").SetActiveRecursively(false);
					GameObject.Find("RestartCheckpoint").SetActiveRecursively(false);
					GameObject.Find("BuildMode").SetActiveRecursively(false);
					GameObject.Find("GetLevels").SetActiveRecursively(false);
				}
				else
				{
					Vector3 uploadPosition = GameObject.Find("UploadLevel").transform.position;
					// GUITexture positions are in viewport units where 0..1 spans the screen, so
					// an x of 100 puts the upload button far off to the right.
					uploadPosition.x = 100;
					GameObject.Find("UploadLevel").transform.position = uploadPosition;
					GameObject.Find("TestTrack").SetActiveRecursively(false);
					GameObject.Find("Save").SetActiveRecursively(false);
					GameObject.Find("Load").SetActiveRecursively(false);
					GameObject.Find("GetLevels").SetActiveRecursively(false);
				}
			}
			else
			{
				GameObject.Find("TestTrack").SetActiveRecursively(false);
				GameObject.Find("BuildMode").SetActiveRecursively(false);
				GameObject.Find("Save").SetActiveRecursively(false);
				GameObject.Find("Load").SetActiveRecursively(false);
				GameObject.Find("UploadLevel").SetActiveRecursively(false);
				if (!Camera.main.GetComponent<LevelBuildGUI>().downloadMode)
				{
					GameObject.Find("GetLevels").SetActiveRecursively(false);
				}
				if (Camera.main.GetComponent<LevelBuildGUI>().expertMode)
				{
					GameObject.Find("RestartLevel").SetActiveRecursively(false);
					GameObject.Find("RestartCheckpoint").SetActiveRecursively(false);
				}
			}
		}
		if (m == 2)
		{
			GameObject.Find("PMenu1").SetActiveRecursively(false);
			// Rebuilds every options highlight from PlayerPrefs. Any stored value other than 1
			// shows grey, including a missing key that reads as 0.
			if (PlayerPrefs.GetInt("CMode") == 1)
			{
				HighlightButton("B1");
				if (PlayerPrefs.GetInt("BPos") == 1)
				{
					HighlightButton("B11");
				}
				else
				{
					GameObject.Find("B11").guiTexture.color = Color.gray;
				}
				if (PlayerPrefs.GetInt("BPos") == 2)
				{
					HighlightButton("B12");
				}
				else
				{
					GameObject.Find("B12").guiTexture.color = Color.gray;
				}
			}
			else
			{
				GameObject.Find("B1").guiTexture.color = Color.gray;
			}
			if (PlayerPrefs.GetInt("CMode") == 2)
			{
				HighlightButton("B2");
				GameObject.Find("B1Off").SetActiveRecursively(false);
			}
			else
			{
				GameObject.Find("B2").guiTexture.color = Color.gray;
			}
			if (PlayerPrefs.GetInt("CMode") == 3)
			{
				HighlightButton("B3");
				GameObject.Find("B1Off").SetActiveRecursively(false);
			}
			else
			{
				GameObject.Find("B3").guiTexture.color = Color.gray;
			}
			if (PlayerPrefs.GetInt("Sound") == 1)
			{
				HighlightButton("SB1");
			}
			else
			{
				GameObject.Find("SB1").guiTexture.color = Color.gray;
			}
			if (PlayerPrefs.GetInt("Explosion") == 1)
			{
				HighlightButton("XB1");
			}
			else
			{
				GameObject.Find("XB1").guiTexture.color = Color.gray;
			}
			if (PlayerPrefs.GetInt("HideA") == 1)
			{
				HighlightButton("HB1");
			}
			else
			{
				GameObject.Find("HB1").guiTexture.color = Color.gray;
			}
			if (PlayerPrefs.GetInt("HideS") == 1)
			{
				HighlightButton("HB2");
			}
			else
			{
				GameObject.Find("HB2").guiTexture.color = Color.gray;
			}
			if (PlayerPrefs.GetInt("HideZ") == 1)
			{
				HighlightButton("HB3");
			}
			else
			{
				GameObject.Find("HB3").guiTexture.color = Color.gray;
			}
		}
	}

	public virtual void TouchDetect()
	{
		// Release: touchUp is raised for one frame only if a press was held, and both press flags
		// are cleared. A mouse button counts as a touch.
		if (Input.touchCount <= 0 && !Input.GetMouseButton(0))
		{
			touchUp = false;
			if (touchDown2)
			{
				touchUp = true;
			}
			touchDown = false;
			touchDown2 = false;
		}
		if (Input.touchCount > 0 || Input.GetMouseButton(0))
		{
			// Example: on the first pressed frame touchDown2 is false, so both flags are set. On
			// the next frame touchDown is cleared and stays false, because touchDown2 is still
			// true.
			if (touchDown)
			{
				touchDown = false;
			}
			if (!touchDown2)
			{
				touchDown = true;
				touchDown2 = true;
			}
			// The position is read from the mouse on every pressed frame, so it tracks the latest
			// point for the whole press.
			touchLPos = Input.mousePosition;
		}
	}

	public virtual void DestroyScaf()
	{
		// Collects every object carrying the Scaf tag. Unity destroys them at the end of the
		// current frame, not during the loop.
		GameObject[] scaffolds = GameObject.FindGameObjectsWithTag("Scaf");
		for (int i = 0; i < scaffolds.Length; i++)
		{
			Destroy(scaffolds[i]);
		}
	}
}
