/*
 * Drives a physics bike rider. Each FixedUpdate reads touch zones, keys, gamepad, tilt or an
 * on-screen analog pad and turns them into torque: on the back wheel to drive, on both wheels to
 * brake, and on the frame to lean. It also steers the rider animation toward a lean target.
 * OnCrash, OnExpertCrash and AtEnd remove the physics constraints, set crashed and show one CMenu
 * submenu through SetCGUI. While crashed, Update turns taps into menu actions through TouchDetect
 * and the DoGUI handlers, which mostly set resetR. FixedUpdate then consumes resetR, restores the
 * constraints and calls ResetRider, which parks the bike at RespawnPosC. Shared state includes
 * crashed, finished, quit, resetR, freeze, the two respawn points and several PlayerPrefs keys
 * that gate which prompt or menu gets input.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class BikeControllerstickbike : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Its rigidbody receives the drive torque and half of the brake torque. Its angular velocity
	/// on x sets the throttle cut-off in FixedUpdate.
	/// </summary>
	public UnityEngine.GameObject BW;
	
	/// <summary>
	/// Its rigidbody receives the other half of the brake torque. ResetRider puts it back at local
	/// z 2.39722.
	/// </summary>
	public UnityEngine.GameObject FW;
	
	public UnityEngine.GameObject BWCube;
	
	public UnityEngine.GameObject FWCube;
	
	public UnityEngine.GameObject Body;
	
	public UnityEngine.GameObject Rider;
	
	/// <summary>
	/// Drive and brake torque per second, before FixedUpdate scales it by deltaTime. Throttle drops
	/// by a third once BW spins faster than 10 and by two thirds above 30.
	/// </summary>
	public int maxForce = 2100;
	
	/// <summary>
	/// Drive torque for the current physics step. FixedUpdate recomputes it from maxForce, the
	/// back-wheel spin and deltaTime, then truncates it to int.
	/// </summary>
	private int tf;
	
	/// <summary>
	/// Lean torque per second toward positive lean. The proportional branch doubles it and
	/// multiplies it by lean, so lean 0.25 gives half of this value per second.
	/// </summary>
	public int torqueForceLeft = 100;
	
	public int torqueForceRight = 50;
	
	private int respawnX;
	
	/// <summary>
	/// Tilt input. Depending on CMode it comes from the accelerometer, the on-screen analog pad or
	/// the pad axis. Negative values lean right and positive values lean left, and the two lean
	/// blocks in FixedUpdate read it.
	/// </summary>
	private float lean;
	
	/// <summary>
	/// Screen x of the touch being examined. Set to -1 when no touch is present, so the zone tests
	/// with strict greater-than fail.
	/// </summary>
	private int touch1X;
	
	private int touch1Y;
	
	private int touch2X;
	
	private int touch2Y;
	
	/// <summary>
	/// Set by ResetRider after the bike is parked kinematic. FixedUpdate clears it and makes the
	/// bodies dynamic again once its release conditions hold.
	/// </summary>
	private bool freeze;
	
	/// <summary>
	/// Screen width in pixels, read once in Start. Every touch-zone boundary is a fraction of it.
	/// </summary>
	private float sx;
	
	/// <summary>
	/// Quarter of the screen width. It is both the width of one touch zone and the centre of the
	/// analog pad, e.g. 200 on an 800 px screen.
	/// </summary>
	private float sxby4;
	
	/// <summary>
	/// Half-range of the analog pad, half of 30% of the width. On an 800 px screen it is 120, so
	/// the pad spans x 80 to 320 around sxby4.
	/// </summary>
	private float sw2;
	
	public UnityEngine.GUIText gui;
	
	/// <summary>
	/// One third of maxForce as an int. With 2100, 2100 * 0.33333 = 699.993 truncates to 699.
	/// </summary>
	private int mxf3;
	
	public UnityEngine.Animation anim;
	
	public float animspeed;
	
	/// <summary>
	/// Cached state of the rider's NewRiderAnim clip, looked up in FixedUpdate the first time it is
	/// missing. Its speed is driven toward animtarget instead of playing freely.
	/// </summary>
	private UnityEngine.AnimationState ast;
	
	/// <summary>
	/// Target time in the lean animation, 0 to 1. 0.5 is upright, 1 is full right lean and 0 is
	/// full left lean.
	/// </summary>
	public float animtarget;
	
	private float animdif;

	/// <summary>
	/// Reset request made while riding, e.g. by QuickReset. FixedUpdate consumes it even in Mode 4,
	/// where the reset buttons are otherwise ignored.
	/// </summary>
	public bool reset;

	public bool crashed;
	
	private UnityEngine.Transform t;
	
	private UnityEngine.GameObject childObject;
	
	/// <summary>
	/// Time of the last crash. Update ignores menu taps for 0.5 s after it.
	/// </summary>
	private float timecrashed;
	
	public UnityEngine.Transform PFRider;
	
	/// <summary>
	/// Four touch-zone flags indexed as FixedUpdate reads them: 0 leans left, 1 leans right, 2
	/// brakes, 3 drives. IsButtonPressed rebuilds them from the touches.
	/// </summary>
	private UnityScript.Lang.Array button = new UnityScript.Lang.Array();
	
	/// <summary>
	/// Respawn request while crashed. Menu handlers, keys and QuickReset set it to 1, and the
	/// crashed branch of FixedUpdate performs the respawn and sets it back to 0.
	/// </summary>
	public int resetR;
	
	/// <summary>
	/// Base gravity on y. tempGravity is the value written into Physics.gravity each step.
	/// AntiGravity flips its sign, and ResetRider copies Gravity back.
	/// </summary>
	public float Gravity = -9.81f;
	
	public float tempGravity;
	
	/// <summary>
	/// True only on the first TouchDetect call of a press. touchDown2 stays true for the whole
	/// press.
	/// </summary>
	public bool touchDown;
	
	public bool touchDown2;
	
	/// <summary>
	/// True only on the first TouchDetect call after a press ends. touchTap is then judged from it.
	/// </summary>
	public bool touchUp;
	
	public bool touchTap;
	
	public float touchTime;
	
	/// <summary>
	/// Position where the current press began. touchLPos is the latest held position, and DoGUI
	/// handlers hit-test against it.
	/// </summary>
	public UnityEngine.Vector2 touchPos;
	
	public UnityEngine.Vector2 touchLPos;
	
	/// <summary>
	/// Extra tap source treated like touchTap in the crash-menu routing. It is cleared after a
	/// handled tap and whenever SetCGUI opens a submenu.
	/// </summary>
	public bool xperiaTap;
	
	/// <summary>
	/// Set by AtEnd before it calls OnCrash or OnExpertCrash, so the crash path can tell a finish
	/// from a fall.
	/// </summary>
	public bool finished;
	
	/// <summary>
	/// True while the quit-confirm submenu (menu 3) is showing. Update sends taps to DoGUI4 while
	/// it is set.
	/// </summary>
	public bool quit;
	
	/// <summary>
	/// Current respawn point. AtCheckpoint moves it. CisS and AtStart copy the start point
	/// RespawnPosS back into it.
	/// </summary>
	public UnityEngine.Vector3 RespawnPosC;
	
	public UnityEngine.Vector3 RespawnPosS;
	
	/// <summary>
	/// Control scheme: 1 uses buttons only, 2 uses accelerometer tilt and disables the lean
	/// buttons, 3 uses the on-screen analog pad through aX.
	/// </summary>
	public int CMode = 1;
	
	public int analogX;
	
	/// <summary>
	/// Analog pad value from -1 to 1, computed in IsButtonPressed and negated into lean when CMode
	/// is 3.
	/// </summary>
	public float aX;
	
	public float maxPitch = 2;
	
	/// <summary>
	/// Highest level number. Start replaces it with lastLevelPro in Pro mode. It limits NextLevel
	/// and the medal scan in MedalAwards.
	/// </summary>
	public int lastLevel = 40;
	
	public int lastLevelPro = 10;
	
	/// <summary>
	/// Remembers that the tutorial was shown, so the hide step in TutorialOn runs once after timing
	/// starts.
	/// </summary>
	private bool turnOffOnce;
	
	/// <summary>
	/// When true, OnGUI draws a six-character text field. DoGUIU31 turns it on.
	/// </summary>
	private bool textBoxOn;
	
	private string textToChange = string.Empty;
	
	private string copyright = "copyright© 2011 Jordan Miles";
	
	/// <summary>
	/// Medal time thresholds for downloaded levels. AtEnd compares the finish time against dG, then
	/// dS, then dB.
	/// </summary>
	public float dB;
	
	public float dS;
	
	public float dG;
	
	/// <summary>
	/// Edge flags for engine sound. audioOnOnce allows one gear-start call per throttle press, and
	/// audioOffOnce allows one return-to-idle call per release.
	/// </summary>
	public bool audioOnOnce;
	
	public bool audioOffOnce;
	
	/// <summary>
	/// Either empty or "Pro". It is used as a prefix for level file names, CurrentLevel keys and
	/// leaderboard names.
	/// </summary>
	public string proTxt = string.Empty;
	
	/// <summary>
	/// Selects the tablet touch layout, with four narrow zones at the screen edges instead of four
	/// equal quarters.
	/// </summary>
	private bool tablet;
	
	public bool SkillzOn;
	
	[NonSerialized]
	public static bool SkillzMode;
	
	public bool showSkillzAd;
	
	/// <summary>
	/// Starts at -180, so the 180 s gap between ad calls in AtEnd has already passed at startup.
	/// </summary>
	private float lastSkillzAd = -180;
	
	/// <summary>
	/// Runs once before the first frame. It resets stale prompt flags, picks the Pro level count,
	/// caches screen geometry and records the start position as both respawn points.
	/// </summary>
	public virtual void Start() 
	{
		SkillzMode = SkillzOn;
		// Update and FixedUpdate stop normal play while Unlock31 or LeaveReview equals 1. Clearing
		// a leftover 1 keeps a prompt left open in a previous session from taking over on launch.
		if ((UnityEngine.PlayerPrefs.GetInt("Unlock31") == 1))
		{
			UnityEngine.PlayerPrefs.SetInt("Unlock31", 0);
		}
		if ((UnityEngine.PlayerPrefs.GetInt("LeaveReview") == 1))
		{
			UnityEngine.PlayerPrefs.SetInt("LeaveReview", 0);
		}
		// Seeds the start of the completion-count window that AtEnd parses for user-level rewards,
		// so DateTime.Parse there has a value.
		if (((UnityEngine.PlayerPrefs.GetString("Time43") == string.Empty) || (UnityEngine.PlayerPrefs.GetString("Time43") == null)))
		{
			UnityEngine.PlayerPrefs.SetString("Time43", System.DateTime.Now.ToString());
		}
		if ((UnityEngine.PlayerPrefs.GetInt("ModeP") == 2))
		{
			proTxt = "Pro";
			lastLevel = lastLevelPro;
		}
		t = this.transform;
		freeze = false;
		int i = 0;
		// Fills all four zone flags with false, so FixedUpdate can read button[2] and button[3]
		// before any touch.
		for (; i < 4; i++)
		{
			button[i] = false;
		}
		// Read only here, so the zone boundaries keep the width at startup. Example: 800 gives
		// sxby4 200 and sw2 120.
		sx = UnityEngine.Screen.width;
		sxby4 = (sx * 0.25f);
		sw2 = ((sx * 0.3f) * 0.5f);
		// Both respawn points start at the spawn position, so the first respawn returns to the
		// start.
		RespawnPosS = this.transform.position;
		RespawnPosC = RespawnPosS;
		audioOnOnce = true;
		if ((UnityEngine.PlayerPrefs.GetInt("Tablet") == 1))
		{
			tablet = true;
		}
		// Starts with normal gravity even if an earlier AntiGravity call flipped it.
		tempGravity = Gravity;
	}
	
	/// <summary>
	/// Runs after Update each frame, so the tutorial overlay follows the timer state of that frame.
	/// </summary>
	public virtual void LateUpdate() 
	{
		TutorialOn();
	}
	
	/// <summary>
	/// Draws the code-entry field while textBoxOn is set. When the text equals one of the three
	/// accepted spellings, it stores Unlock31 = 30, which DoGUI3 needs before leaving level 30, and
	/// hides the prompt.
	/// </summary>
	public virtual void OnGUI() 
	{
		if (textBoxOn)
		{
			textToChange = UnityEngine.GUI.TextField(new UnityEngine.Rect((UnityEngine.Screen.width / 4), (UnityEngine.Screen.height / 4), (UnityEngine.Screen.width / 2), (UnityEngine.Screen.height / 2)), textToChange, 6);
			if ((((textToChange == "Gnar31") || (textToChange == "gnar31")) || (textToChange == "GNAR31")))
			{
				textBoxOn = false;
				UnityEngine.PlayerPrefs.SetInt("Unlock31", 30);
				UnityEngine.GameObject.Find("Unlock31").SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// While riding it only refreshes touch zones. While crashed, one handler gets the tap, checked
	/// in this order: the review prompt, the Unlock31 prompt, then the crash menus. Crash menus are
	/// skipped while the game is paused.
	/// </summary>
	public virtual void Update() 
	{
		if (!(crashed))
		{
			IsButtonPressed();
		}
		else
		{
			// The review prompt has priority over the unlock prompt, and both block the crash
			// menus. FixedUpdate also refuses to respawn while either flag is 1.
			if ((UnityEngine.PlayerPrefs.GetInt("LeaveReview") == 1))
			{
				TouchDetect();
				if (touchTap)
				{
					DoGUIR();
				}
			}
			else
			{
				if ((UnityEngine.PlayerPrefs.GetInt("Unlock31") == 1))
				{
					TouchDetect();
					if (touchTap)
					{
						DoGUIU31();
					}
				}
				else
				{
					if (!(IsGamePaused()))
					{
						TouchDetect();
						// Menu, Pause, pad button 1 or mX request a checkpoint respawn. Mode 4 is
						// excluded, so its menu handles retries itself.
						if ((UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Menu) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Pause) || (UnityEngine.Input.GetKeyDown("joystick button 1") && !(ControllerSupport.PadActive)) || Input2.mXPress) && !((UnityEngine.PlayerPrefs.GetInt("Mode") == 4)))
						{
							resetR = 1;
						}
						// CisS moves the respawn point back to the start and resets the timer
						// first, so this button restarts the whole level.
						if ((((UnityEngine.Input.GetKeyDown("joystick button 2") && !(ControllerSupport.PadActive)) || Input2.mYPress) && !((UnityEngine.PlayerPrefs.GetInt("Mode") == 4))))
						{
							CisS();
							resetR = 1;
						}
						if ((touchTap || xperiaTap))
						{
							// Taps within 0.5 s of the crash are ignored, so a touch that was
							// steering at impact does not land on a menu button.
							if (!((UnityEngine.Time.time - timecrashed) <= 0.5))
							{
								// Mode 4 uses the DoGUI5 menu. Other modes use DoGUI3 after a
								// finish and DoGUI2 after a fall. quit sends input to DoGUI4 in
								// every mode.
								if ((UnityEngine.PlayerPrefs.GetInt("Mode") == 4))
								{
									if (quit)
									{
										DoGUI4();
									}
									else
									{
										DoGUI5();
									}
								}
								else
								{
									if (quit)
									{
										DoGUI4();
									}
									else
									{
										if (finished)
										{
											// Runs as a coroutine because the upload branch in
											// DoGUI3 waits a frame.
											StartCoroutine(DoGUI3());
										}
										else
										{
											DoGUI2();
										}
									}
								}
								// Cleared only inside the 0.5 s guard, so an early xperiaTap stays
								// pending until the guard passes.
								xperiaTap = false;
							}
						}
						// In SkillzMode the Jump button also respawns while crashed.
						if (SkillzMode)
						{
							if (UnityEngine.Input.GetButtonDown("Jump"))
							{
								resetR = 1;
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Each step writes gravity from tempGravity, so AntiGravity takes effect on the next physics
	/// step. While riding it applies the inputs. While crashed it only waits for resetR.
	/// </summary>
	public virtual void FixedUpdate() 
	{
		UnityEngine.Physics.gravity = new UnityEngine.Vector3(0, tempGravity, 0);
		float brakeForce;
		if (!(crashed))
		{
			// Example with maxForce 2100: mxf3 = 699. BW spinning at 35 gives tf = 2100 - 699 -
			// 699 = 702. At deltaTime 0.02 that becomes 14.04, truncated to 14.
			mxf3 = ((int) (maxForce * 0.33333f));
			IsButtonPressed();
			animtarget = 0.5f;
			// Raises the back wheel's spin cap to 100, so spins past the 10 and 30 thresholds
			// below are possible.
			BW.rigidbody.SetMaxAngularVelocity(100);
			tf = maxForce;
			if ((BW.rigidbody.angularVelocity.x > 10))
			{
				tf -= mxf3;
				if ((BW.rigidbody.angularVelocity.x > 30))
				{
					tf -= mxf3;
				}
			}
			// The int cast drops fractions. A product below 1, e.g. maxForce 40 at deltaTime 0.02
			// giving 0.8, yields no drive torque.
			tf = ((int) (tf * UnityEngine.Time.deltaTime));
			if ((UnityEngine.Input.GetButton("Up") || (Input2.mPadData.rightBottom > 0.1f) || RuntimeServices.ToBool(button[3]) || (UnityEngine.Input.GetKey("joystick button 0") && !(ControllerSupport.PadActive)) || UnityEngine.Input.GetKey(UnityEngine.KeyCode.RightShift) || Input2.isADown()))
			{
				// With an active pad, the analog trigger depth scales the torque. Every other
				// throttle input uses the full tf.
				if (((Input2.mPadData.rightBottom > 0.1f) && Input2.isPadActive()))
				{
					BW.rigidbody.AddTorque((tf * Input2.mPadData.rightBottom), 0, 0);
				}
				else
				{
					BW.rigidbody.AddTorque(tf, 0, 0);
				}
				if (audioOnOnce)
				{
					audioOnOnce = false;
					audioOffOnce = true;
					// The gear sound is chosen from body speed at the moment the throttle is
					// pressed: gear 2 above 7, gear 1 otherwise.
					if (((this.rigidbody.velocity.magnitude > 7)))
					{
						GetComponent<EngineSound>().StartCoroutine(GetComponent<EngineSound>().StartGear2());
					}
					else
					{
						GetComponent<EngineSound>().StartCoroutine(GetComponent<EngineSound>().StartGear1());
					}
				}
			}
			else
			{
				// Runs once per release, because audioOffOnce is set only when a press started a
				// gear sound.
				if (audioOffOnce)
				{
					audioOnOnce = true;
					audioOffOnce = false;
					GetComponent<EngineSound>().StartCoroutine(GetComponent<EngineSound>().BackToIdle());
				}
			}
			if ((UnityEngine.Input.GetButton("Down") || (Input2.mPadData.leftBottom > 0.1f) || RuntimeServices.ToBool(button[2]) || (UnityEngine.Input.GetKey("joystick button 3") && !(ControllerSupport.PadActive)) || UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftShift) || Input2.isBDown()))
			{
				// Negative torque opposes forward spin. A pad trigger scales it by its depth, so
				// 0.5 gives half braking.
				brakeForce = (maxForce * -1);
				if (((Input2.mPadData.leftBottom > 0.1f) && Input2.isPadActive()))
				{
					brakeForce = (Input2.mPadData.leftBottom * brakeForce);
				}
				// A wheel still turning forward gets full brake torque. A stopped or reversing
				// wheel gets 30%. Example with 2100 and deltaTime 0.02: -42 versus -12.6.
				if ((FW.rigidbody.angularVelocity.x > 0))
				{
					FW.rigidbody.AddTorque((brakeForce * UnityEngine.Time.deltaTime), 0, 0);
				}
				if ((FW.rigidbody.angularVelocity.x <= 0))
				{
					FW.rigidbody.AddTorque(((brakeForce * UnityEngine.Time.deltaTime) * 0.3f), 0, 0);
				}
				if ((BW.rigidbody.angularVelocity.x > 0))
				{
					BW.rigidbody.AddTorque((brakeForce * UnityEngine.Time.deltaTime), 0, 0);
				}
				if ((BW.rigidbody.angularVelocity.x <= 0))
				{
					BW.rigidbody.AddTorque(((brakeForce * UnityEngine.Time.deltaTime) * 0.3f), 0, 0);
				}
			}
			if ((CMode == 1))
			{
				lean = 0;
			}
			// Tilt mode ignores the two lean zones, so only the accelerometer steers.
			if ((CMode == 2))
			{
				lean = UnityEngine.Input.acceleration.y;
				button[0] = false;
				button[1] = false;
			}
			if ((CMode == 3))
			{
				lean = (-aX);
			}
			// An active pad or controller overrides whatever CMode chose.
			if ((Input2.isMogaActive() || Input2.isPadActive()))
			{
				lean = (-Input2.mAxisX);
			}
			// A negative lean counts as leaning right. Between -0.5 and 0 the torque is proportional
			// to lean, with a dead zone above -0.025. Outside that band, or with digital input, a
			// fixed torque and full animation target are used. animtarget = 0.5 - lean maps tilt onto
			// the 0..1 lean animation, so -0.3 gives 0.8.
			if ((UnityEngine.Input.GetButton("Right") || (lean < 0) || RuntimeServices.ToBool(button[1]) || UnityEngine.Input.GetKey(UnityEngine.KeyCode.RightArrow)))
			{
				if (((lean > -0.5f) && (lean < 0)))
				{
					if ((lean < -0.025f))
					{
						this.rigidbody.AddRelativeTorque((((-torqueForceRight * UnityEngine.Time.deltaTime) * lean) * 2), 0, 0);
					}
					animtarget = (0.5f - lean);
				}
				else
				{
					this.rigidbody.AddRelativeTorque((torqueForceRight * UnityEngine.Time.deltaTime), 0, 0);
					animtarget = 1;
				}
			}
			// This mirrors the right-lean branch for positive lean with torqueForceLeft. The
			// proportional branch uses -torqueForceLeft * dt * lean * 2, so its sign follows lean.
			if ((UnityEngine.Input.GetButton("Left") || (lean > 0) || RuntimeServices.ToBool(button[0]) || UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftArrow)))
			{
				if (((lean < 0.5f) && (lean > 0)))
				{
					if ((lean > 0.025f))
					{
						this.rigidbody.AddRelativeTorque((((-torqueForceLeft * UnityEngine.Time.deltaTime) * lean) * 2), 0, 0);
					}
					animtarget = (0.5f - lean);
				}
				else
				{
					this.rigidbody.AddRelativeTorque((-torqueForceLeft * UnityEngine.Time.deltaTime), 0, 0);
					animtarget = 0;
				}
			}
			// In SkillzMode a frozen bike is released on the next step. Otherwise it stays frozen
			// while the level builder is on and not in LevMode. Release makes every child and the
			// body dynamic again and wakes the level objects through UnFreeze.
			if ((SkillzMode && freeze))
			{
				foreach (UnityEngine.Transform child in t)
				{
					childObject = child.gameObject;
					if ((null != childObject.rigidbody))
					{
						childObject.rigidbody.isKinematic = false;
					}
				}
				this.rigidbody.isKinematic = false;
				this.rigidbody.WakeUp();
				freeze = false;
				UnFreeze();
			}
			else
			{
				if (freeze)
				{
					if ((!UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().BOn || UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().LevMode))
					{
						foreach (UnityEngine.Transform child in t)
						{
							childObject = child.gameObject;
							if ((null != childObject.rigidbody))
							{
								childObject.rigidbody.isKinematic = false;
							}
						}
						this.rigidbody.isKinematic = false;
						this.rigidbody.WakeUp();
						freeze = false;
						UnFreeze();
					}
				}
			}
			// Mode 4 only resets through the reset flag. Other modes also accept Jump, Menu,
			// Pause, pad buttons 1 and 2, and the pad X and Y presses.
			if ((((UnityEngine.PlayerPrefs.GetInt("Mode") != 4) || reset)))
			{
				if ((UnityEngine.Input.GetButtonDown("Jump") || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Menu) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Pause) || ((UnityEngine.Input.GetKeyDown("joystick button 1") || UnityEngine.Input.GetKeyDown("joystick button 2")) && !(ControllerSupport.PadActive)) || Input2.mYPress || Input2.mXPress || reset))
				{
					// Pad button 2 or Y restarts from the start rather than from the checkpoint.
					if ((UnityEngine.Input.GetKey("joystick button 2") && !(ControllerSupport.PadActive)) || Input2.mYPress)
					{
						CisS();
					}
					reset = false;
					if (SkillzMode)
					{
						UnityEngine.Camera.mainCamera.GetComponent<LevelBuildHack>().tapToContinue.SetActiveRecursively(false);
					}
					// A reset on a moving bike respawns it. A second reset while it is still
					// frozen after respawning releases it instead.
					if (!(freeze))
					{
						ResetRider();
					}
					else
					{
						foreach (UnityEngine.Transform child in t)
						{
							childObject = child.gameObject;
							if ((null != childObject.rigidbody))
							{
								childObject.rigidbody.isKinematic = false;
							}
						}
						this.rigidbody.isKinematic = false;
						this.rigidbody.WakeUp();
						freeze = false;
						UnFreeze();
					}
				}
			}
			// Uses Unity's object truth test, so a missing or destroyed state triggers a new
			// lookup on the Player-tagged object.
			if (!ast)
			{
				anim = UnityEngine.GameObject.FindGameObjectWithTag("Player").animation;
				ast = anim["NewRiderAnim"];
			}
			// Speed grows with the squared distance to the target, so the lean eases in. Example:
			// time 0.2 and target 0.8 give animdif 0.36 and speed animspeed * 0.36. Speed is set
			// to 0 only on exact equality.
			animdif = UnityEngine.Mathf.Pow((ast.time - animtarget), 2);
			if ((ast.time == animtarget))
			{
				ast.speed = 0;
			}
			else
			{
				if ((ast.time > animtarget))
				{
					ast.speed = ((-animspeed) * animdif);
				}
				else
				{
					if ((ast.time < animtarget))
					{
						ast.speed = (animspeed * animdif);
					}
				}
			}
		}
		else
		{
			// While either prompt is open, a pending respawn waits and resetR stays set.
			if ((UnityEngine.PlayerPrefs.GetInt("LeaveReview") == 1))
			{
				return;
			}
			if ((UnityEngine.PlayerPrefs.GetInt("Unlock31") == 1))
			{
				return;
			}
			if ((resetR == 1))
			{
				if (SkillzMode)
				{
					UnityEngine.Camera.mainCamera.GetComponent<LevelBuildHack>().tapToContinue.SetActiveRecursively(false);
				}
				// TempHide 1 is stored before the Arrows objects get HideArrows. AtEnd stores 2
				// before the same message.
				UnityEngine.PlayerPrefs.SetInt("TempHide", 1);
				UnityEngine.GameObject.Find("Arrows").BroadcastMessage("HideArrows");
				// Puts back the constraints OnCrash removed: x position and y/z rotation are
				// locked, so the bike stays in its plane and only pitches.
				this.rigidbody.constraints = UnityEngine.RigidbodyConstraints.FreezePositionX | UnityEngine.RigidbodyConstraints.FreezeRotationY | UnityEngine.RigidbodyConstraints.FreezeRotationZ;
				foreach (UnityEngine.Transform child in t)
				{
					childObject = child.gameObject;
					if ((null != childObject.rigidbody))
					{
						childObject.rigidbody.constraints = UnityEngine.RigidbodyConstraints.FreezePositionX | UnityEngine.RigidbodyConstraints.FreezeRotationY | UnityEngine.RigidbodyConstraints.FreezeRotationZ;
					}
				}
				// Respawns first, then shows the attached rider again and destroys the ragdoll
				// clone left by the crash.
				ResetRider();
				UnityEngine.GameObject.Find("RiderOn").SetActiveRecursively(true);
				UnityEngine.GameObject ragdoll = UnityEngine.GameObject.Find("RiderRagDoll(Clone)");
				if (ragdoll)
				{
					UnityEngine.Object.Destroy(ragdoll);
				}
				// Clearing finished here lets a new finish go through OnCrash and AtEnd again.
				crashed = false;
				finished = false;
				resetR = 0;
			}
		}
	}
	
	/// <summary>
	/// Makes every rigidbody under LevelObjectsP dynamic and awake. SkillzMode skips this.
	/// </summary>
	public virtual void UnFreeze() 
	{
		if (!(SkillzMode))
		{
			foreach (UnityEngine.Transform child in UnityEngine.GameObject.Find("LevelObjectsP").transform)
			{
				UnFreezeRecurse(child);
			}
		}
	}
	
	/// <summary>
	/// Walks the hierarchy depth first. Objects without a rigidbody are passed over, but their
	/// children are still visited.
	/// </summary>
	public virtual void UnFreezeRecurse(UnityEngine.Transform src) 
	{
		if ((null != src.gameObject.rigidbody))
		{
			src.gameObject.rigidbody.isKinematic = false;
			src.gameObject.rigidbody.WakeUp();
		}
		foreach (UnityEngine.Transform child in src)
		{
			UnFreezeRecurse(child);
		}
	}
	
	/// <summary>
	/// A time scale of exactly 0 counts as paused. Update then ignores crash-menu input.
	/// </summary>
	public virtual bool IsGamePaused() 
	{
		return (UnityEngine.Time.timeScale == 0);
	}
	
	/// <summary>
	/// Message entry point that crashes the bike the same way a direct OnCrash call does.
	/// </summary>
	public virtual void ApplyDamage() 
	{
		OnCrash();
	}
	
	/// <summary>
	/// The crashed guard makes repeated hits run once. Outside SkillzMode it picks the submenu: a
	/// finish opens 4 in Mode 3 and 2 otherwise, a fall opens 6 in Mode 4 and 1 otherwise. It then
	/// frees all constraints and notifies the rider.
	/// </summary>
	public virtual void OnCrash() 
	{
		if (!(crashed))
		{
			if (!(SkillzMode))
			{
				UnityEngine.GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(false);
			}
			GetComponent<EngineSound>().StartCoroutine(GetComponent<EngineSound>().BackToIdle());
			if (!(SkillzMode))
			{
				if ((finished))
				{
					if ((UnityEngine.PlayerPrefs.GetInt("Mode") == 3))
					{
						SetCGUI(4);
					}
					else
					{
						SetCGUI(2);
					}
				}
				else
				{
					if ((UnityEngine.PlayerPrefs.GetInt("Mode") == 4))
					{
						SetCGUI(6);
					}
					else
					{
						SetCGUI(1);
					}
				}
			}
			// Finds the Player-tagged object if Rider was not assigned, so the OnCrash message has
			// a receiver.
			if (!(Rider))
			{
				Rider = UnityEngine.GameObject.FindGameObjectWithTag("Player");
			}
			Rider.SendMessage("OnCrash", (object) null);
			// Removes every constraint on the body and its children, so the wreck can tumble out
			// of plane until the respawn restores them.
			this.rigidbody.constraints = UnityEngine.RigidbodyConstraints.None;
			foreach (UnityEngine.Transform child in t)
			{
				childObject = child.gameObject;
				if ((null != childObject.rigidbody))
				{
					childObject.rigidbody.constraints = UnityEngine.RigidbodyConstraints.None;
				}
			}
			// Recorded before crashed is set. Update's 0.5 s tap guard measures from here.
			timecrashed = UnityEngine.Time.time;
			crashed = true;
			if (SkillzMode)
			{
				UnityEngine.Camera.mainCamera.GetComponent<LevelBuildHack>().tapToContinue.SetActiveRecursively(true);
			}
		}
	}
	
	/// <summary>
	/// Same crash handling as OnCrash, but it opens no submenu and hides the banner even in
	/// SkillzMode. AtEnd follows it with SetCGUI(5).
	/// </summary>
	public virtual void OnExpertCrash() 
	{
		if (!(crashed))
		{
			UnityEngine.GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(false);
			GetComponent<EngineSound>().StartCoroutine(GetComponent<EngineSound>().BackToIdle());
			if (!(Rider))
			{
				Rider = UnityEngine.GameObject.FindGameObjectWithTag("Player");
			}
			Rider.SendMessage("OnCrash", (object) null);
			this.rigidbody.constraints = UnityEngine.RigidbodyConstraints.None;
			foreach (UnityEngine.Transform child in t)
			{
				childObject = child.gameObject;
				if ((null != childObject.rigidbody))
				{
					childObject.rigidbody.constraints = UnityEngine.RigidbodyConstraints.None;
				}
			}
			timecrashed = UnityEngine.Time.time;
			crashed = true;
		}
	}
	
	/// <summary>
	/// The CMenu root is activated first so that Find can reach its children. Find does not return
	/// inactive objects, so each branch hides the other five submenus. The menu values are 1 = crash,
	/// 2 = finish, 3 = quit confirm, 4 = finish in Mode 3, 5 = expert finish, 6 = expert crash.
	/// </summary>
	public virtual void SetCGUI(int menu) 
	{
		UnityEngine.GameObject.Find("CMenu").SetActiveRecursively(true);
		xperiaTap = false;
		if ((menu == 1))
		{
			UnityEngine.GameObject.Find("CMenu2").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu3").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu4").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu5").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu6").SetActiveRecursively(false);
		}
		if ((menu == 2))
		{
			UnityEngine.GameObject.Find("CMenu1").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu3").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu4").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu5").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu6").SetActiveRecursively(false);
			// NextLevel is hidden outside LevMode. Downloaded levels also hide NextLevel and
			// HighScores. Other levels hide the rating and level-download buttons instead.
			if (!(UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().LevMode))
			{
				UnityEngine.GameObject.Find("NextLevel").SetActiveRecursively(false);
			}
			if (UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().downloadMode)
			{
				UnityEngine.GameObject.Find("NextLevel").SetActiveRecursively(false);
				UnityEngine.GameObject.Find("HighScores").SetActiveRecursively(false);
			}
			else
			{
				UnityEngine.GameObject.Find("RatingD").SetActiveRecursively(false);
				UnityEngine.GameObject.Find("GetLevels").SetActiveRecursively(false);
			}
			if (!(UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().BuildMode))
			{
				UnityEngine.GameObject.Find("UploadLevel").SetActiveRecursively(false);
				UnityEngine.GameObject.Find("BuildMode").SetActiveRecursively(false);
			}
			else
			{
				// Checked for existence because the downloadMode branch above may already have
				// hidden HighScores, and Find returns null for inactive objects.
				if (UnityEngine.GameObject.Find("HighScores"))
				{
					UnityEngine.GameObject.Find("HighScores").SetActiveRecursively(false);
				}
			}
		}
		if ((menu == 3))
		{
			UnityEngine.GameObject.Find("CMenu2").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu1").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu4").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu5").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu6").SetActiveRecursively(false);
		}
		if ((menu == 4))
		{
			UnityEngine.GameObject.Find("CMenu2").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu1").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu3").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu5").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu6").SetActiveRecursively(false);
		}
		if ((menu == 5))
		{
			UnityEngine.GameObject.Find("CMenu2").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu1").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu3").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu4").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu6").SetActiveRecursively(false);
		}
		if ((menu == 6))
		{
			UnityEngine.GameObject.Find("CMenu2").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu1").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu3").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu4").SetActiveRecursively(false);
			UnityEngine.GameObject.Find("CMenu5").SetActiveRecursively(false);
			// Ends the timer and shows the distance times 100 as a whole number, e.g. 12.345 shows
			// as 1,235 with the group separator of the current culture.
			GetComponent<Timer>().AtEnd();
			float currentScore = UnityEngine.Camera.main.GetComponent<Distance>().currentD;
			UnityEngine.GameObject.Find("GUIScore1").guiText.text = (currentScore * 100).ToString("N0");
			// The stored best is raised to the current score before it is shown and written back.
			float bestScore = EncryptedPlayerPrefs.GetFloat("ExpertbestH", 0);
			if ((bestScore < currentScore))
			{
				bestScore = currentScore;
			}
			UnityEngine.GameObject.Find("GUIScore2").guiText.text = (bestScore * 100).ToString("N0");
			EncryptedPlayerPrefs.SetFloat("ExpertbestH", bestScore);
			UnityEngine.PlayerPrefs.Save();
			// Reports the integer score and a text with the elapsed time to two decimals.
			OpenFeintController.ReportScoreExpert((int) (currentScore * 100), (currentScore * 100).ToString("N0") + " in " + GetComponent<Timer>().k.ToString("F2") + " Seconds.");
		}
	}
	
	/// <summary>
	/// Requests a respawn in the form the current state consumes: resetR while crashed, reset while
	/// riding.
	/// </summary>
	public virtual void QuickReset() 
	{
		if (crashed)
		{
			resetR = 1;
		}
		else
		{
			reset = true;
		}
	}
	
	/// <summary>
	/// Parks the bike: zeroes velocities, makes every body kinematic, moves the root to RespawnPosC
	/// and restores the fixed pose of the wheels, wheel boxes and frame. It then sets freeze so
	/// FixedUpdate or a second reset releases it.
	/// </summary>
	public virtual void ResetRider() 
	{
		tempGravity = Gravity;
		respawnX = 0;
		if (!(SkillzMode))
		{
			UnityEngine.GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(true);
		}
		foreach (UnityEngine.Transform child in t)
		{
			childObject = child.gameObject;
			if ((null != childObject.rigidbody))
			{
				childObject.rigidbody.velocity = UnityEngine.Vector3.zero;
				childObject.rigidbody.angularVelocity = UnityEngine.Vector3.zero;
				childObject.rigidbody.isKinematic = true;
			}
		}
		// The timer restarts only when the respawn point is the start. Only z is compared, so a
		// checkpoint with the start's z also counts. Mode 4 keeps timing across respawns.
		if ((!(SkillzMode) && (RespawnPosC.z == RespawnPosS.z)))
		{
			this.gameObject.GetComponent<Timer>().k = 0;
			if ((UnityEngine.PlayerPrefs.GetInt("Mode") != 4))
			{
				this.gameObject.GetComponent<Timer>().timing = false;
			}
		}
		this.rigidbody.velocity = UnityEngine.Vector3.zero;
		this.rigidbody.angularVelocity = UnityEngine.Vector3.zero;
		this.rigidbody.isKinematic = true;
		// Puts the body to sleep after zeroing it, so it stays put until a release wakes it.
		this.rigidbody.Sleep();
		this.rigidbody.transform.position = RespawnPosC;
		this.rigidbody.transform.rotation = UnityEngine.Quaternion.identity;
		BW.rigidbody.transform.rotation = UnityEngine.Quaternion.identity;
		FW.rigidbody.transform.rotation = UnityEngine.Quaternion.identity;
		BWCube.rigidbody.transform.rotation = UnityEngine.Quaternion.identity;
		// These rotations and local offsets are the rest pose of the rig relative to the root.
		// They must match the prefab, or the bike respawns bent.
		FWCube.rigidbody.transform.rotation = UnityEngine.Quaternion.Euler(338.6955f, 0, 0);
		Body.rigidbody.transform.rotation = UnityEngine.Quaternion.Euler(320f, 0, 0);
		BW.rigidbody.transform.localPosition = new UnityEngine.Vector3(0, 0.0262804f, -0.05781686f);
		FW.rigidbody.transform.localPosition = new UnityEngine.Vector3(0, 0, 2.39722f);
		BWCube.rigidbody.transform.localPosition = new UnityEngine.Vector3(0, 0.0262804f, -0.05781686f);
		FWCube.rigidbody.transform.localPosition = new UnityEngine.Vector3(0, 0, 2.39722f);
		Body.rigidbody.transform.localPosition = new UnityEngine.Vector3(0, 0.743986f, 1.394613f);
		// Outside the level builder, FixedUpdate releases the bike on the next physics step.
		freeze = true;
		if (!(SkillzMode))
		{
			CloseCrashMenu();
		}
		if (!(SkillzMode))
		{
			// Reloads the level objects in the "p" form used throughout this class and closes the
			// crash menu first. SkillzMode skips both.
			UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().Load("p");
		}
		// Lets level objects undo their own gravity effects. Objects without a GravityReset
		// handler are skipped without error.
		UnityEngine.GameObject.Find("LevelObjects").BroadcastMessage("GravityReset", UnityEngine.SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Activates the CMenu root so Find can reach the six submenus, then hides all of them. The
	/// root itself stays active.
	/// </summary>
	public virtual void CloseCrashMenu() 
	{
		UnityEngine.GameObject.Find("CMenu").SetActiveRecursively(true);
		UnityEngine.GameObject.Find("CMenu1").SetActiveRecursively(false);
		UnityEngine.GameObject.Find("CMenu2").SetActiveRecursively(false);
		UnityEngine.GameObject.Find("CMenu3").SetActiveRecursively(false);
		UnityEngine.GameObject.Find("CMenu4").SetActiveRecursively(false);
		UnityEngine.GameObject.Find("CMenu5").SetActiveRecursively(false);
		UnityEngine.GameObject.Find("CMenu6").SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Reads up to two touches and sets the four zone flags from them. On phones the zones are
	/// screen quarters. On tablets they are four edge strips: 0 to 13.75%, 13.75 to 30%, 70 to
	/// 86.25% and 86.25 to 100% of the width. It then sets the analog pad from a left-half touch.
	/// </summary>
	public virtual void IsButtonPressedOld() 
	{
		touch1X = -1;
		touch1Y = -1;
		touch2X = -1;
		touch2Y = -1;
		aX = 0;
		analogX = 0;
		if ((UnityEngine.Input.touchCount > 0))
		{
			touch1X = ((int) UnityEngine.Input.GetTouch(0).position.x);
			touch1Y = ((int) UnityEngine.Input.GetTouch(0).position.y);
		}
		if ((UnityEngine.Input.touchCount > 1))
		{
			touch2X = ((int) UnityEngine.Input.GetTouch(1).position.x);
			touch2Y = ((int) UnityEngine.Input.GetTouch(1).position.y);
		}
		if (!(tablet))
		{
			int i = 0;
			for (; i < 4; i++)
			{
				button[i] = false;
				// Strict bounds, so a touch exactly on a boundary sets neither flag. On an 800 px
				// screen zone 1 is x 201 to 399.
				if ((((i * sxby4) < touch1X) && (touch1X < ((i + 1) * sxby4))) || (((i * sxby4) < touch2X) && (touch2X < ((i + 1) * sxby4))))
				{
					button[i] = true;
				}
			}
		}
		else
		{
			int i = 0;
			for (; i < 4; i++)
			{
				button[i] = false;
			}
			i = touch1X;
			int touchIndex = 0;
			for (; touchIndex < 2; touchIndex++)
			{
				if ((touchIndex == 1))
				{
					i = touch2X;
				}
				// Example on an 800 px screen: x 100 sets button 0, 200 sets 1, 600 sets 2 and 750
				// sets 3. 400 sets nothing.
				if ((i > 0f))
				{
					if ((i < (0.1375f * sx)))
					{
						button[0] = true;
					}
				}
				if ((i > (0.1375f * sx)))
				{
					if ((i < (0.3f * sx)))
					{
						button[1] = true;
					}
				}
				if ((i > (0.7f * sx)))
				{
					if ((i < (0.8625f * sx)))
					{
						button[2] = true;
					}
				}
				if ((i > (0.8625f * sx)))
				{
					if ((i < (1 * sx)))
					{
						button[3] = true;
					}
				}
			}
		}
		if ((touch1X < (sx * 0.5f)))
		{
			if ((touch1X > 0))
			{
				analogX = touch1X;
			}
		}
		// The second touch overrides the first when both lie in the left half.
		if ((touch2X < (sx * 0.5f)))
		{
			if ((touch2X > 0))
			{
				analogX = touch2X;
			}
		}
		// Maps the touch linearly onto -1 to 1 around sxby4 and clamps it outside the pad.
		// Example: sx 800, analogX 260 gives (260 - 200) / 120 = 0.5, and the knob goes to 0.25 +
		// 0.075 = 0.325 in viewport units.
		if (((CMode == 3) && (analogX > 0)))
		{
			aX = ((analogX - sxby4) / sw2);
			if ((analogX < (sxby4 - sw2)))
			{
				aX = -1;
			}
			if ((analogX > (sxby4 + sw2)))
			{
				aX = 1;
			}
			float knobX = (0.25f + (aX * 0.15f));
			UnityEngine.Vector3 analogPos = UnityEngine.GameObject.Find("AnalogB").transform.position;
			analogPos.x = knobX;
			UnityEngine.GameObject.Find("AnalogB").transform.position = analogPos;
		}
	}
	
	/// <summary>
	/// Clears the zone flags and then ORs in every current touch, so several zones can be active
	/// together. touch1X ends up as the x of the last touch, and analogX as the last touch in the
	/// left half.
	/// </summary>
	public virtual void IsButtonPressed() 
	{
		touch1X = -1;
		touch1Y = -1;
		aX = 0;
		analogX = 0;
		int n = 0;
		for (; n < 4; n++)
		{
			button[n] = false;
		}
		int i = 0;
		for (; i < UnityEngine.Input.touchCount; i++)
		{
			touch1X = ((int) UnityEngine.Input.GetTouch(i).position.x);
			touch1Y = ((int) UnityEngine.Input.GetTouch(i).position.y);
			if (!(tablet))
			{
				n = 0;
				for (; n < 4; n++)
				{
					if ((((n * sxby4) < touch1X) && (touch1X < ((n + 1) * sxby4))) || (((n * sxby4) < touch2X) && (touch2X < ((n + 1) * sxby4))))
					{
						button[n] = true;
					}
				}
			}
			else
			{
				n = touch1X;
				if ((n > 0f))
				{
					if ((n < (0.1375f * sx)))
					{
						button[0] = true;
					}
				}
				if ((n > (0.1375f * sx)))
				{
					if ((n < (0.3f * sx)))
					{
						button[1] = true;
					}
				}
				if ((n > (0.7f * sx)))
				{
					if ((n < (0.8625f * sx)))
					{
						button[2] = true;
					}
				}
				if ((n > (0.8625f * sx)))
				{
					if ((n < (1 * sx)))
					{
						button[3] = true;
					}
				}
			}
			if ((touch1X < (sx * 0.5f)))
			{
				if ((touch1X > 0))
				{
					analogX = touch1X;
				}
			}
		}
		// Skips the pad math when the AnalogB object is absent, so a layout without it leaves aX
		// at 0.
		if (((CMode == 3) && (analogX > 0)) && UnityEngine.GameObject.Find("AnalogB"))
		{
			aX = ((analogX - sxby4) / sw2);
			if ((analogX < (sxby4 - sw2)))
			{
				aX = -1;
			}
			if ((analogX > (sxby4 + sw2)))
			{
				aX = 1;
			}
			float knobX = (0.25f + (aX * 0.15f));
			UnityEngine.Vector3 analogPos = UnityEngine.GameObject.Find("AnalogB").transform.position;
			analogPos.x = knobX;
			UnityEngine.GameObject.Find("AnalogB").transform.position = analogPos;
		}
	}
	
	/// <summary>
	/// A hit on Yes stores LeaveReview = 2. Update and FixedUpdate only block on 1, so the prompt
	/// stops taking input. It then hides the prompt and opens the store page.
	/// </summary>
	public virtual void DoGUIR() 
	{
		UnityEngine.Vector2 pos = touchLPos;
		if (((UnityEngine.GameObject.Find("Yes").guiTexture).HitTest((UnityEngine.Vector3) pos)))
		{
			UnityEngine.PlayerPrefs.SetInt("LeaveReview", 2);
			UnityEngine.GameObject.Find("LeaveReview").SetActiveRecursively(false);
			UnityEngine.Application.OpenURL("market://details?id=com.example.biketrials");
		}
	}
	
	/// <summary>
	/// Three buttons: one opens the code page, Enter Code turns on the OnGUI text field, and Cancel
	/// stores 0 and hides the prompt, which lets Unlock31 show it again later.
	/// </summary>
	public virtual void DoGUIU31() 
	{
		UnityEngine.Vector2 pos = touchLPos;
		if (((UnityEngine.GameObject.Find("Get Code").guiTexture).HitTest((UnityEngine.Vector3) pos)))
		{
			UnityEngine.Application.OpenURL("http://biketrials.example/code");
		}
		if (((UnityEngine.GameObject.Find("Enter Code").guiTexture).HitTest((UnityEngine.Vector3) pos)))
		{
			textBoxOn = true;
		}
		if (((UnityEngine.GameObject.Find("Cancel").guiTexture).HitTest((UnityEngine.Vector3) pos)))
		{
			UnityEngine.PlayerPrefs.SetInt("Unlock31", 0);
			UnityEngine.GameObject.Find("Unlock31").SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Handles a tap on the crash menu (submenu 1). It returns at once when Exit is not active,
	/// because the hit tests below would find nothing.
	/// </summary>
	public virtual void DoGUI2() 
	{
		UnityEngine.Vector2 pos = touchLPos;
		if (!(UnityEngine.GameObject.Find("Exit")))
		{
			return;
		}
		if (((UnityEngine.GameObject.Find("Exit").guiTexture).HitTest((UnityEngine.Vector3) pos)))
		{
			SetCGUI(3);
			quit = true;
			PocketChangeAndroid.DisplayNotification();
		}
		else
		{
			if (((UnityEngine.GameObject.Find("RemoveAds").guiTexture).HitTest((UnityEngine.Vector3) pos)))
			{
				// The remove-ads button counts only while it is visible (non-zero alpha). A
				// purchase tap ends handling, so it cannot also trigger a restart.
				if ((UnityEngine.GameObject.Find("RemoveAds").guiTexture.color.a != 0))
				{
					((IABUIManager) UnityEngine.Camera.main.GetComponent(typeof(IABUIManager))).removeAds();
					return;
				}
			}
			if (((UnityEngine.GameObject.Find("RestartCheckpoint").guiTexture).HitTest((UnityEngine.Vector3) pos)))
			{
				resetR = 1;
			}
			else
			{
				// Restarting the level shows a full-screen ad, then CisS moves the respawn point
				// to the start so the pending respawn begins the level over.
				if (((UnityEngine.GameObject.Find("RestartLevel").guiTexture).HitTest((UnityEngine.Vector3) pos)))
				{
					UnityEngine.GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().DisplayFullScreen();
					resetR = 1;
					CisS();
				}
			}
		}
	}
	
	/// <summary>
	/// Handles a tap on the finish menu. The first block picks exactly one action from Exit,
	/// RestartLevel, RemoveAds, HighScores and NextLevel. The BuildMode, UploadLevel and GetLevels
	/// checks after it run regardless, each only if its button is active.
	/// </summary>
	public virtual System.Collections.IEnumerator DoGUI3() 
	{
		UnityEngine.Vector2 pos = touchLPos;
		if (UnityEngine.GameObject.Find("Exit"))
		{
			if (((UnityEngine.GameObject.Find("Exit").guiTexture).HitTest((UnityEngine.Vector3) pos)))
			{
				SetCGUI(3);
				quit = true;
				PocketChangeAndroid.DisplayNotification();
			}
			else
			{
				if (((UnityEngine.GameObject.Find("RestartLevel").guiTexture).HitTest((UnityEngine.Vector3) pos)))
				{
					UnityEngine.GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().DisplayFullScreen();
					resetR = 1;
					CisS();
					LocalyticsController.tagEvent("RestartFinishedLevel");
				}
				else
				{
					bool adsRemoved = false;
					if (((UnityEngine.GameObject.Find("RemoveAds").guiTexture).HitTest((UnityEngine.Vector3) pos)))
					{
						if ((UnityEngine.GameObject.Find("RemoveAds").guiTexture.color.a != 0))
						{
							((IABUIManager) UnityEngine.Camera.main.GetComponent(typeof(IABUIManager))).removeAds();
							adsRemoved = true;
						}
					}
					// High scores and next level apply only to built-in levels in LevMode, and not
					// when the tap bought ad removal.
					if (!adsRemoved && ((UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().LevMode && !(UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().downloadMode))))
					{
						if (((UnityEngine.GameObject.Find("HighScores").guiTexture).HitTest((UnityEngine.Vector3) pos)))
						{
							string leaderboardName = "Level " + UnityEngine.PlayerPrefs.GetInt("PLevel").ToString();
							if ((proTxt == "Pro"))
							{
								leaderboardName = "Pro Level " + UnityEngine.PlayerPrefs.GetInt("PLevel").ToString();
							}
							OpenFeintController.ViewLevelDashboard(leaderboardName.ToString());
						}
						else
						{
							// Next level needs three things: the current level is not the last,
							// the tap hit NextLevel, and the current level has a medal above 0.
							if (((((UnityEngine.PlayerPrefs.GetInt("PLevel") != lastLevel) && ((UnityEngine.GameObject.Find("NextLevel").guiTexture).HitTest((UnityEngine.Vector3) pos))) && (UnityEngine.PlayerPrefs.GetInt(UnityEngine.PlayerPrefs.GetString("CurrentLevel") + "Medal") > 0))))
							{
								// In Pro mode, leaving level 4 is blocked unless the encrypted
								// SoundH value equals the constant tested here. AtEnd shows LockOn
								// under the same test.
								if (!(((proTxt == "Pro") && (UnityEngine.PlayerPrefs.GetInt("PLevel") == 4)) && (EncryptedPlayerPrefs.GetInt("SoundH", 15234) != 51868)))
								{
									PocketChangeAndroid.DisplayNotification();
									// Level 30 outside Pro mode advances only after code entry has
									// stored Unlock31 = 30. Otherwise the Unlock31 prompt opens
									// instead.
									if (((((UnityEngine.PlayerPrefs.GetInt("PLevel") == 30) && (UnityEngine.PlayerPrefs.GetInt("Unlock31") == 30)) || (((UnityEngine.PlayerPrefs.GetInt("PLevel") != 30) || (proTxt == "Pro"))))))
									{
										resetR = 1;
										CisS();
										// Example: Pro at level 4 becomes 5, the file name
										// "ProLevel5", and CurrentLevel "ProLevel5". The level
										// then loads with both arguments in this order.
										UnityEngine.PlayerPrefs.SetInt("PLevel", (UnityEngine.PlayerPrefs.GetInt("PLevel") + 1));
										UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().fileName = proTxt + "Level" + UnityEngine.PlayerPrefs.GetInt("PLevel");
										UnityEngine.PlayerPrefs.SetString("CurrentLevel", proTxt + "Level" + UnityEngine.PlayerPrefs.GetInt("PLevel").ToString());
										UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().Load(string.Empty);
										UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().Load("p");
									}
									else
									{
										Unlock31();
									}
								}
							}
						}
					}
				}
			}
		}
		if (UnityEngine.GameObject.Find("BuildMode"))
		{
			if (((UnityEngine.GameObject.Find("BuildMode").guiTexture).HitTest((UnityEngine.Vector3) pos)))
			{
				UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().BOn = true;
				resetR = 1;
				CisS();
			}
		}
		if (UnityEngine.GameObject.Find("UploadLevel"))
		{
			if (((UnityEngine.GameObject.Find("UploadLevel").guiTexture).HitTest((UnityEngine.Vector3) pos)))
			{
				UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().BOn = true;
				resetR = 1;
				CisS();
				UnityEngine.Camera.main.GetComponent<LevelSharer>().UploadLevel();
				// Waits one frame after starting the upload, then pauses and switches the pause
				// menu to 5.
				yield return 1;
				UnityEngine.Camera.main.GetComponent<Pause2>().PauseGame();
				UnityEngine.Camera.main.GetComponent<Pause2>().Menu = 5;
				UnityEngine.GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(true);
			}
		}
		if (UnityEngine.GameObject.Find("GetLevels"))
		{
			if (((UnityEngine.GameObject.Find("GetLevels").guiTexture).HitTest((UnityEngine.Vector3) pos)))
			{
				resetR = 1;
				CisS();
				UnityEngine.Camera.main.GetComponent<Pause2>().PauseGame();
				UnityEngine.Camera.main.GetComponent<LevelSharer>().StartCoroutine(UnityEngine.Camera.main.GetComponent<LevelSharer>().turnDownloadMenuOn());
				UnityEngine.Camera.main.GetComponent<Pause2>().Menu = 5;
				CloseCrashMenu();
			}
		}
	}
	
	/// <summary>
	/// Handles the quit confirmation. No reopens the submenu that was showing before, based on
	/// finished and Mode, and clears quit. Yes destroys the banner and loads scene 0.
	/// </summary>
	public virtual void DoGUI4() 
	{
		UnityEngine.Vector2 pos = touchLPos;
		if (((UnityEngine.GameObject.Find("No").guiTexture).HitTest((UnityEngine.Vector3) pos)))
		{
			if ((finished))
			{
				SetCGUI(2);
				if ((UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().LevMode && UnityEngine.GameObject.Find("Lock")))
				{
					UnityEngine.GameObject.Find("Lock").SetActiveRecursively(false);
				}
			}
			else
			{
				if ((UnityEngine.PlayerPrefs.GetInt("Mode") == 4))
				{
					SetCGUI(6);
				}
				else
				{
					SetCGUI(1);
				}
			}
			quit = false;
		}
		else
		{
			if (((UnityEngine.GameObject.Find("Yes").guiTexture).HitTest((UnityEngine.Vector3) pos)))
			{
				MobclixAndroidAdapter.destroyBanner();
				UnityEngine.Application.LoadLevel(0);
			}
		}
	}
	
	/// <summary>
	/// Handles a tap on the Mode 4 menu. Retry resets the carried-over distance, sets the level
	/// back to 1, reloads it, zeroes the timer's preTime and shows an ad.
	/// </summary>
	public virtual void DoGUI5() 
	{
		UnityEngine.Vector2 pos = touchLPos;
		if (((UnityEngine.GameObject.Find("Exit").guiTexture).HitTest((UnityEngine.Vector3) pos)))
		{
			SetCGUI(3);
			quit = true;
			UnityEngine.GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().DisplayFullScreen();
		}
		else
		{
			if (((UnityEngine.GameObject.Find("RemoveAds").guiTexture).HitTest((UnityEngine.Vector3) pos)))
			{
				if ((UnityEngine.GameObject.Find("RemoveAds").guiTexture.color.a != 0))
				{
					((IABUIManager) UnityEngine.Camera.main.GetComponent(typeof(IABUIManager))).removeAds();
					return;
				}
			}
			if (((UnityEngine.GameObject.Find("Retry").guiTexture).HitTest((UnityEngine.Vector3) pos)))
			{
				UnityEngine.Camera.main.GetComponent<Distance>().dAtStart = 0;
				resetR = 1;
				CisS();
				UnityEngine.PlayerPrefs.SetInt("PLevel", 1);
				UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().fileName = "Level" + UnityEngine.PlayerPrefs.GetInt("PLevel");
				UnityEngine.PlayerPrefs.SetString("CurrentLevel", "Level" + UnityEngine.PlayerPrefs.GetInt("PLevel").ToString());
				UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().Load(string.Empty);
				UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().Load("p");
				this.GetComponent<Timer>().preTime = 0;
				UnityEngine.GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().DisplayFullScreen();
			}
			else
			{
				if (((UnityEngine.GameObject.Find("HighScores").guiTexture).HitTest((UnityEngine.Vector3) pos)))
				{
					OpenFeintController.ViewLevelDashboard("Expert");
				}
			}
		}
	}
	
	/// <summary>
	/// Moves the respawn point back to the start and, outside SkillzMode, zeroes and stops the
	/// timer. The next respawn then restarts the level.
	/// </summary>
	public virtual void CisS() 
	{
		RespawnPosC = RespawnPosS;
		if (!(SkillzMode))
		{
			this.gameObject.GetComponent<Timer>().k = 0;
			this.gameObject.GetComponent<Timer>().timing = false;
		}
	}
	
	/// <summary>
	/// Moves the respawn point back to the start, like CisS, but leaves the timer alone.
	/// </summary>
	public virtual void AtStart() 
	{
		RespawnPosC = RespawnPosS;
	}
	
	/// <summary>
	/// Runs when the finish is reached. Expert mode hands over to the countdown. Other modes show
	/// the finish menu, record the time and medals, and grant rewards. In Mode 3 it first waits
	/// until the player has rated the level.
	/// </summary>
	public virtual System.Collections.IEnumerator AtEnd() 
	{
		if (!(SkillzMode))
		{
			if (!(crashed))
			{
				if (UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().expertMode)
				{
					finished = true;
					OnExpertCrash();
					SetCGUI(5);
					StartCoroutine(ExpertNextLevel());
				}
				else
				{
					finished = true;
					OnCrash();
					// A Mode 3 level with no rating yet waits each frame until a rating is stored,
					// then 0.5 s more before the finish menu opens.
					if ((((UnityEngine.PlayerPrefs.GetInt("Mode") == 3) && (UnityEngine.PlayerPrefs.GetInt(UnityEngine.PlayerPrefs.GetString("CurrentLevel") + "_Rating") == 0))))
					{
						while ((UnityEngine.PlayerPrefs.GetInt(UnityEngine.PlayerPrefs.GetString("CurrentLevel") + "_Rating") == 0))
						{
							yield return null;
						}
						yield return new UnityEngine.WaitForSeconds(0.5f);
						SetCGUI(2);
						// Example: if the window began 13 hours ago it is restarted, and this
						// completion makes the count 1. Only a third completion within 12 hours
						// grants the reward.
						System.DateTime windowStart = System.DateTime.Parse(UnityEngine.PlayerPrefs.GetString("Time43"));
						int ULC = UnityEngine.PlayerPrefs.GetInt("UserLevelsCompleted");
						// The completion counter resets when more than 12 hours have passed, so this
						// completion counts as the first of the new window.
						if ((windowStart.AddHours(12).CompareTo(System.DateTime.Now) < 0))
						{
							UnityEngine.PlayerPrefs.SetString("Time43", System.DateTime.Now.ToString());
							UnityEngine.PlayerPrefs.SetInt("UserLevelsCompleted", 0);
							ULC = 0;
						}
						ULC++;
						UnityEngine.PlayerPrefs.SetInt("UserLevelsCompleted", ULC);
						if ((ULC > 2))
						{
							PocketChangeAndroid.GrantReward("complete_3_user_created_levels", 1);
						}
						UnityEngine.Camera.main.GetComponent<LevelSharer>().StartCoroutine(UnityEngine.Camera.main.GetComponent<LevelSharer>().RateLevel(UnityEngine.PlayerPrefs.GetString("CurrentLevelDownload"), UnityEngine.PlayerPrefs.GetInt(UnityEngine.PlayerPrefs.GetString("CurrentLevel") + "_Rating")));
					}
					else
					{
						SetCGUI(2);
					}
					UnityEngine.PlayerPrefs.SetInt("TempHide", 2);
					UnityEngine.GameObject.Find("Arrows").BroadcastMessage("HideArrows");
					float cTime = this.gameObject.GetComponent<Timer>().k;
					string CLevel = UnityEngine.PlayerPrefs.GetString("CurrentLevel");
					float bestTime = EncryptedPlayerPrefs.GetFloat(CLevel + "bestH", 999999);
					bool levelSaved = !(UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().levelChanged);
					// A time replaces the best only if it is at most the stored best and over 2 s.
					// The default of 999999 lets the first finish over 2 s count. A stored 0, or a
					// plain best of 99999, is replaced by any time.
					if ((((cTime <= bestTime) && (cTime > 2))))
					{
						bestTime = cTime;
						showSkillzAd = true;
					}
					if ((bestTime == 0))
					{
						bestTime = cTime;
						showSkillzAd = false;
					}
					if ((UnityEngine.PlayerPrefs.GetFloat(CLevel + "best") == 99999))
					{
						bestTime = cTime;
						showSkillzAd = false;
					}
					UnityEngine.GameObject.Find("Time").guiText.text = string.Empty + cTime.ToString("F2");
					// An unsaved level shows "Level Not Saved" instead of a best time, moves the
					// label, and skips storing the best at the end.
					if ((levelSaved))
					{
						UnityEngine.GameObject.Find("BestTime").guiText.text = string.Empty + bestTime.ToString("F2");
						UnityEngine.GameObject.Find("BestTimeT").guiText.text = "BEST";
						float labelX = 0.3102818f;
						UnityEngine.Vector3 labelPos = UnityEngine.GameObject.Find("BestTimeT").transform.localPosition;
						labelPos.x = labelX;
						UnityEngine.GameObject.Find("BestTimeT").transform.localPosition = labelPos;
					}
					else
					{
						UnityEngine.GameObject.Find("BestTime").guiText.text = string.Empty;
						UnityEngine.GameObject.Find("BestTimeT").guiText.text = "Level Not Saved";
						float labelX = 0.5592988f;
						UnityEngine.Vector3 labelPos = UnityEngine.GameObject.Find("BestTimeT").transform.localPosition;
						labelPos.x = labelX;
						UnityEngine.GameObject.Find("BestTimeT").transform.localPosition = labelPos;
					}
					if ((UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().LevMode))
					{
						// Downloaded levels use dG, dS and dB. All three medal icons start dimmed
						// at alpha 0.05 and earned ones rise to 0.5. A stored medal of 0 becomes
						// -1. A medal is never lowered, e.g. silver writes 2 only when below 3.
						if ((UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().downloadMode))
						{
							float b = dB;
							float s = dS;
							float g = dG;
							UnityEngine.GameObject.Find("MBronze").guiText.text = string.Empty + b;
							UnityEngine.GameObject.Find("MSilver").guiText.text = string.Empty + s;
							UnityEngine.GameObject.Find("MGold").guiText.text = string.Empty + g;
							UnityEngine.GameObject.Find("MG").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.05f);
							UnityEngine.GameObject.Find("MS").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.05f);
							UnityEngine.GameObject.Find("MB").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.05f);
							if ((UnityEngine.PlayerPrefs.GetInt(CLevel + "Medal") == 0))
							{
								UnityEngine.PlayerPrefs.SetInt(CLevel + "Medal", -1);
							}
							// Example with dG 20, dS 25 and dB 30: a time of 22 lights silver and
							// bronze and stores 2, unless gold (3) is already stored.
							if ((cTime < dG))
							{
								UnityEngine.GameObject.Find("MG").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
								UnityEngine.GameObject.Find("MS").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
								UnityEngine.GameObject.Find("MB").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
								UnityEngine.PlayerPrefs.SetInt(CLevel + "Medal", 3);
							}
							else
							{
								if ((cTime < dS))
								{
									UnityEngine.GameObject.Find("MS").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
									UnityEngine.GameObject.Find("MB").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
									if ((UnityEngine.PlayerPrefs.GetInt(CLevel + "Medal") < 3))
									{
										UnityEngine.PlayerPrefs.SetInt(CLevel + "Medal", 2);
									}
								}
								else
								{
									if ((cTime < dB))
									{
										UnityEngine.GameObject.Find("MB").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
										if ((UnityEngine.PlayerPrefs.GetInt(CLevel + "Medal") < 2))
										{
											UnityEngine.PlayerPrefs.SetInt(CLevel + "Medal", 1);
										}
									}
								}
							}
						}
						else
						{
							// Built-in thresholds come as strings from LevelBSG, or LevelBSGPro in
							// Pro mode, indexed by PLevel - 1, and are parsed with float.Parse
							// before comparing.
							string b = UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().LevelBSG[(UnityEngine.PlayerPrefs.GetInt("PLevel") - 1)].b;
							string s = UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().LevelBSG[(UnityEngine.PlayerPrefs.GetInt("PLevel") - 1)].s;
							string g = UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().LevelBSG[(UnityEngine.PlayerPrefs.GetInt("PLevel") - 1)].g;
							if ((proTxt == "Pro"))
							{
								b = UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().LevelBSGPro[(UnityEngine.PlayerPrefs.GetInt("PLevel") - 1)].b;
								s = UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().LevelBSGPro[(UnityEngine.PlayerPrefs.GetInt("PLevel") - 1)].s;
								g = UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().LevelBSGPro[(UnityEngine.PlayerPrefs.GetInt("PLevel") - 1)].g;
							}
							UnityEngine.GameObject.Find("MBronze").guiText.text = string.Empty + b;
							UnityEngine.GameObject.Find("MSilver").guiText.text = string.Empty + s;
							UnityEngine.GameObject.Find("MGold").guiText.text = string.Empty + g;
							UnityEngine.GameObject.Find("MG").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.05f);
							UnityEngine.GameObject.Find("MS").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.05f);
							UnityEngine.GameObject.Find("MB").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.05f);
							if ((cTime < float.Parse(g)))
							{
								UnityEngine.GameObject.Find("MG").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
								UnityEngine.GameObject.Find("MS").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
								UnityEngine.GameObject.Find("MB").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
								// A gold time grants both the gold and the silver reward and
								// stores 3 without checking the old medal.
								PocketChangeAndroid.GrantReward("race_for_gold", 1);
								PocketChangeAndroid.GrantReward("race_for_silver", 1);
								UnityEngine.PlayerPrefs.SetInt(CLevel + "Medal", 3);
							}
							else
							{
								if ((cTime < float.Parse(s)))
								{
									UnityEngine.GameObject.Find("MS").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
									UnityEngine.GameObject.Find("MB").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
									PocketChangeAndroid.GrantReward("race_for_silver", 1);
									if ((UnityEngine.PlayerPrefs.GetInt(CLevel + "Medal") < 3))
									{
										UnityEngine.PlayerPrefs.SetInt(CLevel + "Medal", 2);
									}
								}
								else
								{
									if ((cTime < float.Parse(b)))
									{
										UnityEngine.GameObject.Find("MB").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
										if ((UnityEngine.PlayerPrefs.GetInt(CLevel + "Medal") < 2))
										{
											UnityEngine.PlayerPrefs.SetInt(CLevel + "Medal", 1);
										}
									}
								}
							}
							string leaderboardName = "Level " + UnityEngine.PlayerPrefs.GetInt("PLevel").ToString();
							if ((proTxt == "Pro"))
							{
								leaderboardName = "Pro Level " + UnityEngine.PlayerPrefs.GetInt("PLevel").ToString();
							}
							// The score is sent in hundredths of a second, e.g. 23.456 s becomes
							// 2345.
							OpenFeintController.ReportScore((int) (cTime * 100), cTime.ToString("F2"), leaderboardName);
							MedalAwards();
							// Hides the Lock when the best time is under the bronze threshold.
							if ((bestTime < float.Parse(b)))
							{
								UnityEngine.GameObject.Find("Lock").SetActiveRecursively(false);
							}
							if ((UnityEngine.PlayerPrefs.GetInt("PLevel") == 3))
							{
								PocketChangeAndroid.GrantReward("race_through_level_3", 1);
							}
							if ((UnityEngine.PlayerPrefs.GetInt("PLevel") == 15))
							{
								PocketChangeAndroid.GrantReward("Level15", 1);
								PleaseLeaveReview();
							}
							if ((UnityEngine.PlayerPrefs.GetInt("PLevel") == 30))
							{
								PocketChangeAndroid.GrantReward("Level30", 1);
							}
							if ((UnityEngine.PlayerPrefs.GetInt("PLevel") == 45))
							{
								PocketChangeAndroid.GrantReward("Level45", 1);
							}
							// Silver or gold on this level, or a new best time, requests the ad.
							// It appears at most once every 180 s, and the request is cleared
							// after each finish.
							if ((UnityEngine.PlayerPrefs.GetInt(CLevel + "Medal") > 1))
							{
								showSkillzAd = true;
							}
							if ((showSkillzAd && !(((lastSkillzAd + 180) >= UnityEngine.Time.time))))
							{
								UnityEngine.MonoBehaviour.print("TurnSkillzOn");
								SkillzAdControl.SkillzAdOn();
								lastSkillzAd = UnityEngine.Time.time;
							}
							showSkillzAd = false;
							// On the last level NextLevel is hidden. The Lock is hidden too when
							// no medal has been stored for it.
							if ((UnityEngine.PlayerPrefs.GetInt("PLevel") == lastLevel))
							{
								if ((UnityEngine.PlayerPrefs.GetInt(CLevel + "Medal") == 0))
								{
									UnityEngine.GameObject.Find("Lock").SetActiveRecursively(false);
								}
								UnityEngine.GameObject.Find("NextLevel").SetActiveRecursively(false);
							}
							if ((((proTxt == "Pro") && (UnityEngine.PlayerPrefs.GetInt("PLevel") == 4)) && (EncryptedPlayerPrefs.GetInt("SoundH", 15234) != 51868)))
							{
								UnityEngine.GameObject.Find("LockOn").SetActiveRecursively(true);
							}
						}
					}
					else
					{
						UnityEngine.GameObject.Find("MBronze").guiText.text = string.Empty + "N/A";
						UnityEngine.GameObject.Find("MSilver").guiText.text = string.Empty + "N/A";
						UnityEngine.GameObject.Find("MGold").guiText.text = string.Empty + "N/A";
						UnityEngine.GameObject.Find("MG").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.05f);
						UnityEngine.GameObject.Find("MS").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.05f);
						UnityEngine.GameObject.Find("MB").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.05f);
					}
					// The best time is written to both the encrypted and the plain prefs only for
					// saved levels.
					if ((levelSaved))
					{
						EncryptedPlayerPrefs.SetFloat(CLevel + "bestH", bestTime);
						UnityEngine.PlayerPrefs.SetFloat(CLevel + "best", bestTime);
						UnityEngine.PlayerPrefs.Save();
					}
					UnityEngine.GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().DisplayFullScreen();
				}
			}
		}
	}

	/// <summary>
	/// Counts down five seconds while ExpertNextLevelAwards runs alongside. It then keeps the
	/// current distance as the new starting distance, advances PLevel (41 wraps to 1), loads that
	/// level and restarts the timer from now.
	/// </summary>
	public virtual System.Collections.IEnumerator ExpertNextLevel() 
	{
		UnityEngine.GameObject.Find("GUIText1").guiText.text = "Level " + UnityEngine.PlayerPrefs.GetInt("PLevel") + " Completed";
		UnityEngine.GameObject.Find("GUIText2").guiText.text = "Next Level in  5";
		StartCoroutine(ExpertNextLevelAwards());
		yield return new UnityEngine.WaitForSeconds(1);
		UnityEngine.GameObject.Find("GUIText2").guiText.text = "Next Level in  4";
		yield return new UnityEngine.WaitForSeconds(1);
		UnityEngine.GameObject.Find("GUIText2").guiText.text = "Next Level in  3";
		yield return new UnityEngine.WaitForSeconds(1);
		UnityEngine.GameObject.Find("GUIText2").guiText.text = "Next Level in  2";
		yield return new UnityEngine.WaitForSeconds(1);
		UnityEngine.GameObject.Find("GUIText2").guiText.text = "Next Level in  1";
		yield return new UnityEngine.WaitForSeconds(1);
		UnityEngine.Camera.main.GetComponent<Distance>().dAtStart = UnityEngine.Camera.main.GetComponent<Distance>().currentD;
		resetR = 1;
		CisS();
		UnityEngine.PlayerPrefs.SetInt("PLevel", (UnityEngine.PlayerPrefs.GetInt("PLevel") + 1));
		if ((UnityEngine.PlayerPrefs.GetInt("PLevel") > 40))
		{
			UnityEngine.PlayerPrefs.SetInt("PLevel", 1);
		}
		UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().fileName = "Level" + UnityEngine.PlayerPrefs.GetInt("PLevel");
		UnityEngine.PlayerPrefs.SetString("CurrentLevel", "Level" + UnityEngine.PlayerPrefs.GetInt("PLevel").ToString());
		UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().Load(string.Empty);
		UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().Load("p");
		this.GetComponent<Timer>().timing = true;
		this.GetComponent<Timer>().i = UnityEngine.Time.time;
	}

	/// <summary>
	/// Gives bonus distance for each medal time beaten, 10, 50 or 100 units, shown times 100 as
	/// +1,000, +5,000 or +10,000. The tests are independent, so a time under all three adds 160.
	/// The score text then counts up to the new total over 2 s of real time.
	/// </summary>
	public virtual System.Collections.IEnumerator ExpertNextLevelAwards() 
	{
		float tempD = UnityEngine.Camera.main.GetComponent<Distance>().currentD;
		float bonus = 0;
		UnityEngine.GUIText scoreText = UnityEngine.GameObject.Find("GUIText3").guiText;
		scoreText.text = "Score: " + (tempD * 100).ToString("N0");
		string b = UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().LevelBSG[(UnityEngine.PlayerPrefs.GetInt("PLevel") - 1)].b;
		string s = UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().LevelBSG[(UnityEngine.PlayerPrefs.GetInt("PLevel") - 1)].s;
		string g = UnityEngine.Camera.main.GetComponent<LevelBuildGUI>().LevelBSG[(UnityEngine.PlayerPrefs.GetInt("PLevel") - 1)].g;
		float cTime = this.GetComponent<Timer>().l;
		UnityEngine.GameObject.Find("MGold2").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.1f);
		UnityEngine.GameObject.Find("MSilver2").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.1f);
		UnityEngine.GameObject.Find("MBronze2").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.1f);
		UnityEngine.GameObject.Find("MGold").guiText.text = string.Empty;
		UnityEngine.GameObject.Find("MSilver").guiText.text = string.Empty;
		UnityEngine.GameObject.Find("MBronze").guiText.text = string.Empty;
		if ((cTime < float.Parse(b)))
		{
			UnityEngine.GameObject.Find("MBronze2").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
			UnityEngine.GameObject.Find("MBronze").guiText.text = "+1,000";
			bonus += 10;
			yield return new UnityEngine.WaitForSeconds(0.5f);
		}
		if ((cTime < float.Parse(s)))
		{
			UnityEngine.GameObject.Find("MSilver2").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
			UnityEngine.GameObject.Find("MSilver").guiText.text = "+5,000";
			bonus += 50;
			yield return new UnityEngine.WaitForSeconds(0.5f);
		}
		if ((cTime < float.Parse(g)))
		{
			UnityEngine.GameObject.Find("MGold2").guiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
			UnityEngine.GameObject.Find("MGold").guiText.text = "+10,000";
			bonus += 100;
			yield return new UnityEngine.WaitForSeconds(0.5f);
		}
		UnityEngine.Camera.main.GetComponent<Distance>().currentD = UnityEngine.Camera.main.GetComponent<Distance>().currentD + bonus;
		float tempD2 = tempD;
		float realTime = UnityEngine.Time.realtimeSinceStartup;
		float timeLeft = 0;
		while ((realTime + 2) > UnityEngine.Time.realtimeSinceStartup)
		{
			yield return 1;
			timeLeft = (realTime + 2) - UnityEngine.Time.realtimeSinceStartup;
			// Linear count-up: with 1 s left, timeLeft / 2 is 0.5, so half the bonus is shown.
			// Real time keeps it running while the time scale is 0.
			tempD2 = tempD + ((1 - (timeLeft / 2)) * bonus);
			scoreText.text = "Score: " + (tempD2 * 100).ToString("N0");
		}
	}

	/// <summary>
	/// A checkpoint reached while crashed, e.g. by the tumbling wreck, does not move the respawn
	/// point.
	/// </summary>
	public virtual void AtCheckpoint(UnityEngine.Vector3 position) 
	{
		if (!(crashed))
		{
			RespawnPosC = position;
		}
	}

	/// <summary>
	/// Turns touch or left-mouse state into edge flags. touchDown is set for the first call of a
	/// press and touchUp for the first call after it. A tap is a release within 1.5 s of the press,
	/// with the start and last held positions less than 40 px apart.
	/// </summary>
	public virtual void TouchDetect() 
	{
		if (((UnityEngine.Input.touchCount <= 0) && !(UnityEngine.Input.GetMouseButton(0))))
		{
			touchUp = false;
			if (touchDown2)
			{
				touchUp = true;
			}
			touchDown = false;
			touchDown2 = false;
			touchTap = false;
		}
		if (((UnityEngine.Input.touchCount > 0) || UnityEngine.Input.GetMouseButton(0)))
		{
			if (touchDown)
			{
				touchDown = false;
			}
			if (!(touchDown2))
			{
				touchDown = true;
				touchDown2 = true;
			}
			// Updated every call while held, so after release it holds the last contact point. The
			// DoGUI hit tests use it.
			touchLPos = (UnityEngine.Input.touchCount > 0) ? UnityEngine.Input.GetTouch(0).position : (UnityEngine.Vector2) UnityEngine.Input.mousePosition;
		}
		if (touchDown)
		{
			touchPos = (UnityEngine.Input.touchCount > 0) ? UnityEngine.Input.GetTouch(0).position : (UnityEngine.Vector2) UnityEngine.Input.mousePosition;
			touchTime = UnityEngine.Time.time;
		}
		if (((touchUp && ((UnityEngine.Time.time - touchTime) < 1.5f)) && (UnityEngine.Vector2.Distance(touchPos, touchLPos) < 40)))
		{
			touchTap = true;
		}
	}

	/// <summary>
	/// Opens the review prompt only when it has never been answered (0). Storing 1 makes Update
	/// send taps to DoGUIR. It hides the Unlock31 prompt so the two don't overlap.
	/// </summary>
	public virtual void PleaseLeaveReview() 
	{
		if ((UnityEngine.PlayerPrefs.GetInt("LeaveReview") == 0))
		{
			UnityEngine.PlayerPrefs.SetInt("LeaveReview", 1);
			UnityEngine.GameObject.Find("Messages").SetActiveRecursively(true);
			UnityEngine.GameObject.Find("Unlock31").SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Opens the unlock prompt only while the flag is below 2. Code entry stores 30, so it does not
	/// reopen after that. It hides the review prompt so the two don't overlap.
	/// </summary>
	public virtual void Unlock31() 
	{
		if ((UnityEngine.PlayerPrefs.GetInt("Unlock31") < 2))
		{
			UnityEngine.PlayerPrefs.SetInt("Unlock31", 1);
			UnityEngine.GameObject.Find("Messages").SetActiveRecursively(true);
			UnityEngine.GameObject.Find("LeaveReview").SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Scans the Level1 to lastLevel medal keys and unlocks each award whose medal every level has
	/// reached. The keys have no proTxt prefix.
	/// </summary>
	public virtual void MedalAwards() 
	{
		bool allBronze = true;
		bool allSilver = true;
		bool allGold = true;
		for (int level = 1; level < (lastLevel + 1); level++)
		{
			int medal = UnityEngine.PlayerPrefs.GetInt("Level" + level.ToString() + "Medal");
			if ((medal < 3))
			{
				allGold = false;
			}
			if ((medal < 2))
			{
				allSilver = false;
			}
			if ((medal < 1))
			{
				allBronze = false;
			}
		}
		if (allBronze)
		{
			OpenFeintController.UnlockAward(1286392);
		}
		if (allSilver)
		{
			OpenFeintController.UnlockAward(1286382);
		}
		if (allGold)
		{
			OpenFeintController.UnlockAward(1286372);
		}
	}

	/// <summary>
	/// Before the timer starts, it shows the tutorial on Level1 with button controls in Mode 1,
	/// hiding whichever overlays don't match the device or button layout. Once timing starts it
	/// hides the remaining overlays once.
	/// </summary>
	public virtual void TutorialOn() 
	{
		if (SkillzMode)
		{
			return;
		}
		if (!(this.gameObject.GetComponent<Timer>().timing))
		{
			if ((((!(crashed) && (UnityEngine.PlayerPrefs.GetString("CurrentLevel") == "Level1")) && (UnityEngine.PlayerPrefs.GetInt("CMode") == 1)) && (UnityEngine.PlayerPrefs.GetInt("Mode") == 1)))
			{
				UnityEngine.GameObject.Find("Tutorial").SetActiveRecursively(true);
				turnOffOnce = true;
				if (XperiaMode())
				{
					UnityEngine.GameObject.Find("TutorialOff").SetActiveRecursively(false);
				}
				else
				{
					UnityEngine.GameObject.Find("XperiaOff").SetActiveRecursively(false);
					if (((UnityEngine.PlayerPrefs.GetInt("BPos") == 1) && UnityEngine.GameObject.Find("Layout2Off")))
					{
						UnityEngine.GameObject.Find("Layout2Off").SetActiveRecursively(false);
					}
					if (((UnityEngine.PlayerPrefs.GetInt("BPos") == 2) && UnityEngine.GameObject.Find("Layout1Off")))
					{
						UnityEngine.GameObject.Find("Layout1Off").SetActiveRecursively(false);
					}
				}
			}
		}
		else
		{
			if (turnOffOnce)
			{
				turnOffOnce = false;
				if (UnityEngine.GameObject.Find("XperiaOff"))
				{
					UnityEngine.GameObject.Find("XperiaOff").SetActiveRecursively(false);
				}
				if (UnityEngine.GameObject.Find("TutorialOff"))
				{
					UnityEngine.GameObject.Find("TutorialOff").SetActiveRecursively(false);
				}
			}
		}
	}

	/// <summary>
	/// Reads the flag from the Xperia object. The object must exist, since its component is read
	/// directly.
	/// </summary>
	public virtual bool XperiaMode() 
	{
		return UnityEngine.GameObject.Find("Xperia").GetComponent<Xperia>().XperiaOn;
	}

	/// <summary>
	/// Flips the sign of the applied gravity, e.g. -9.81 becomes 9.81, from the next physics step
	/// on. A second call restores it, and so does ResetRider.
	/// </summary>
	public virtual void AntiGravity() 
	{
		tempGravity *= -1;
	}
}
