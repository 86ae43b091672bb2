/*
 * Drives a physics vehicle with an animated rider and the crash, finish and level menus around it.
 * Each physics step it reads touch, key, joystick, tilt and Input2 input, applies torque to BW, FW
 * and the body, and moves the rider animation toward a lean target. A crash (OnCrash, or AtEnd
 * when a level is finished) releases rigidbody constraints, sets crashed and opens one CMenu
 * panel. While crashed, Update turns taps into actions through the DoGUI methods, which mostly set
 * resetR; the next FixedUpdate turns that into ResetRider. ResetRider freezes all rigidbodies at
 * RespawnPosC, and FixedUpdate later releases them. Progress, best times, medals and prompt states
 * are kept in PlayerPrefs and EncryptedPlayerPrefs keys that other methods read back.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BikeControllerstickbike2 : MonoBehaviour
{
	public GameObject BW;
	public GameObject FW;
	public GameObject BWCube;
	public GameObject FWCube;
	public GameObject Body;
	public GameObject Rider;
	/// <summary>
	/// Base drive torque per second. FixedUpdate lowers it in steps of a third as the BW angular
	/// velocity rises, and the brake uses it too.
	/// </summary>
	public int maxForce = 2100;
	/// <summary>
	/// Drive torque for the current physics step, rebuilt from maxForce every FixedUpdate.
	/// </summary>
	int tf;
	public int torqueForceLeft = 100;
	public int torqueForceRight = 50;
	/// <summary>
	/// Only ever set to 0, in ResetRider.
	/// </summary>
	int respawnX;
	/// <summary>
	/// Lean input in the range used by FixedUpdate: negative leans right, positive leans left. It
	/// is rebuilt from the control mode every step.
	/// </summary>
	float lean;
	/// <summary>
	/// Touch coordinates in pixels, or -1 when that touch is absent. IsButtonPressed refreshes
	/// them.
	/// </summary>
	int touch1X;
	int touch1Y;
	int touch2X;
	int touch2Y;
	/// <summary>
	/// Set by ResetRider while every rigidbody is kinematic. FixedUpdate clears it and releases the
	/// bodies once the level builder allows it.
	/// </summary>
	bool freeze;
	/// <summary>
	/// sx is the screen width at Start, sxby4 a quarter of it, and sw2 the half-width of the analog
	/// stick zone. For an 800 px screen these are 800, 200 and 120.
	/// </summary>
	float sx;float sxby4;float sw2;
	public GUIText gui;
	/// <summary>
	/// One third of maxForce, truncated. For 2100 this is 699.
	/// </summary>
	int mxf3;
	public Animation anim;
	public float animspeed;
	/// <summary>
	/// Cached "NewRiderAnim" state, looked up on the first FixedUpdate that finds it unset.
	/// </summary>
	AnimationState ast;
	public float animtarget;
	float animdif;
	/// <summary>
	/// Set by QuickReset and consumed by the next FixedUpdate reset check, even in mode 4 where the
	/// reset keys are ignored.
	/// </summary>
	public bool reset;
	/// <summary>
	/// True from OnCrash or OnExpertCrash until the resetR handling in FixedUpdate clears it. It
	/// switches both Update and FixedUpdate into their menu branches.
	/// </summary>
	public bool crashed;
	Transform t;
	GameObject childObject;
	/// <summary>
	/// Time.time of the crash. Taps are ignored for 0.5 s after it.
	/// </summary>
	float timecrashed;
	public Transform PFRider;
	/// <summary>
	/// Four touch-zone flags. Index 0 and 1 lean, 2 brakes and 3 drives. Start fills it, so
	/// indexing before Start would throw.
	/// </summary>
	ArrayList button=new ArrayList();
	/// <summary>
	/// Set to 1 to ask for a respawn. Only the crashed branch of FixedUpdate acts on it and then
	/// sets it back to 0.
	/// </summary>
	public int resetR;
	public float Gravity = -9.81f;
	/// <summary>
	/// Gravity actually applied each step. AntiGravity flips its sign and ResetRider restores it
	/// from Gravity.
	/// </summary>
	public float tempGravity;
	/// <summary>
	/// Tap state kept by TouchDetect: touchDown lasts one frame, touchDown2 lasts for the whole
	/// press, and touchUp and touchTap last one frame after release.
	/// </summary>
	public bool touchDown;
	public bool touchDown2;
	public bool touchUp;
	public bool touchTap;
	public float touchTime;
	public Vector2 touchPos;
	public Vector2 touchLPos;
	/// <summary>
	/// Handled like touchTap in the crashed menu branch and cleared after any accepted tap and in
	/// SetCGUI.
	/// </summary>
	public bool xperiaTap;
    /// <summary>
    /// Set by AtEnd before it calls OnCrash, so OnCrash and the menus treat the stop as a level
    /// finish.
    /// </summary>
    public bool finished;
    /// <summary>
    /// While true, crash-menu taps go to DoGUI4.
    /// </summary>
    public bool quit;
    /// <summary>
    /// RespawnPosS is the start position from Start. RespawnPosC is the current respawn point,
    /// moved by AtCheckpoint and put back to the start by CisS and AtStart.
    /// </summary>
    public Vector3 RespawnPosC;
    public Vector3 RespawnPosS;
    /// <summary>
    /// Set from outside, with the values listed. Only 1 and 3 change how lean is read in this class.
    /// </summary>
    public int CMode = 1;//1=BUTTON 2=TILT 3=ANALOG
    /// <summary>
    /// analogX is the x of a left-half touch in pixels. aX is the stick value derived from it,
    /// limited to -1..1 and left at 0 outside mode 3.
    /// </summary>
    public int analogX;
    public float aX;
    public float maxPitch = 2;
    /// <summary>
    /// Number of the final level. It becomes lastLevelPro in Pro mode and bounds MedalAwards and
    /// the NextLevel button.
    /// </summary>
    public int lastLevel = 40;
    public int lastLevelPro = 10;
    /// <summary>
    /// Set while the tutorial is shown, so TutorialOn hides the tutorial overlays once when timing
    /// starts.
    /// </summary>
    bool turnOffOnce;
    bool textBoxOn;
    string textToChange = "";
    string copyright = "copyright© 2011 Jane Doe";
    /// <summary>
    /// Bronze, silver and gold time limits used when the finished level is a downloaded one.
    /// </summary>
    public float dB;public float dS;public float dG;
    /// <summary>
    /// This pair makes the engine sound change once per press and once per release, not every step.
    /// </summary>
    public bool audioOnOnce;
    public bool audioOffOnce;
    /// <summary>
    /// "Pro" in Pro mode, otherwise empty. It is put in front of level file names and CurrentLevel
    /// keys.
    /// </summary>
    public string proTxt = "";
    bool tablet; 
    /// <summary>
    /// Prompt flags left at 1 by an unanswered prompt go back to 0 here, so they can be raised
    /// again later. The value 30 for Unlock31 and the value 2 for LeaveReview stay.
    /// </summary>
    public void Start()
    {
        if (PlayerPrefs.GetInt("Unlock31") == 1)
        PlayerPrefs.SetInt("Unlock31", 0);
        if (PlayerPrefs.GetInt("LeaveReview") == 1)
        PlayerPrefs.SetInt("LeaveReview", 0);
        // Starts the 12-hour window that AtEnd uses to count completed user levels.
        if (PlayerPrefs.GetString("Time43") == "" || PlayerPrefs.GetString("Time43") == null)
        PlayerPrefs.SetString("Time43", System.DateTime.Now.ToString());
        if (PlayerPrefs.GetInt("ModeP") == 2)
        {
            proTxt = "Pro";
            lastLevel = lastLevelPro;
        }
		// Cached transform whose children are walked when freezing, unfreezing and changing
		// constraints.
		t=transform;
		freeze=false;
		for(int a=0;a<4;a++)button.Add(false);

        // Touch zones are worked out from the width at Start and are not updated if the screen
        // size changes later.
        sx = Screen.width;
		sxby4=sx*0.25f;
		sw2=sx*0.3f*0.5f;
        // Both respawn points start at the spawn position, so the first ResetRider also resets the
        // timer.
        RespawnPosS = transform.position;
        RespawnPosC = RespawnPosS;

        audioOnOnce = true;

        // With Tablet set, IsButtonPressed uses four narrow edge zones instead of four equal
        // strips.
        if (PlayerPrefs.GetInt("Tablet") == 1)
        {
            tablet = true;
        }
		
		tempGravity = Gravity;
    }

    /// <summary>
    /// Runs after Update every frame, so tutorial overlays follow the timer state for that frame.
    /// </summary>
    public void LateUpdate()
    {
        TutorialOn();
    }

    public void OnGUI()
    {
        // Draws a field of at most 6 characters. When the text matches one of the accepted
        // spellings of the unlock code, Unlock31 is set to 30, which lets DoGUI3 go past level 30.
        if (textBoxOn)
        {
            textToChange = GUI.TextField(new Rect(Screen.width / 4, Screen.height / 4, Screen.width / 2, Screen.height / 2), textToChange, 6);
            if (textToChange == "Gnar31" || textToChange == "gnar31" || textToChange == "GNAR31")
            {
                textBoxOn = false;
                PlayerPrefs.SetInt("Unlock31", 30);
                GameObject.Find("Unlock31").SetActiveRecursively(false);
            }
        }
    }
	/// <summary>
	/// Reads input for the frame. While riding it only refreshes touch zones; while crashed it
	/// sends taps and keys to whichever prompt or menu is open.
	/// </summary>
	public void Update()
	{
		
		if(!crashed)
		{
			IsButtonPressed();
		}else
		{
            // An open review or unlock prompt takes all taps, and the crash menu does not react
            // until the prompt is closed.
            if (PlayerPrefs.GetInt("LeaveReview") == 1)
            {
                TouchDetect();
                if(touchTap)DoGUIR();
                return;
            }
            if (PlayerPrefs.GetInt("Unlock31") == 1)
            {
                TouchDetect();
                if(touchTap)DoGUIU31();
                return;
            }
			// A time scale of 0 counts as paused, and crash-menu input is ignored then.
			if (!IsGamePaused())
            {
                TouchDetect();
				// Menu, Pause, joystick button 1 or Input2.mXPress asks for a respawn at the
				// current checkpoint, except in mode 4.
				if(Input.GetKeyDown(KeyCode.Menu)||Input.GetKeyDown(KeyCode.Pause)||Input.GetKeyDown(KeyCode.JoystickButton1)||Input2.mXPress)if(PlayerPrefs.GetInt("Mode")!=4)
						{resetR=1;}
				// Joystick button 2 or Input2.mYPress also moves the respawn point back to the
				// start through CisS.
				if(Input.GetKeyDown(KeyCode.JoystickButton2)||Input2.mYPress)if(PlayerPrefs.GetInt("Mode")!=4)
						{CisS();resetR=1;}
				// A tap is handled only 0.5 s after the crash. Mode 4 routes taps to the quit or
				// expert menus; other modes go to the quit, finish or crash menu.
				if(touchTap||xperiaTap)
				{	if(Time.time-timecrashed>0.5f)
						{if(PlayerPrefs.GetInt("Mode")==4)
							{if(quit) DoGUI4();
                            else DoGUI5();
							}
							else
							if(quit) DoGUI4();
                            else
                            if(finished) StartCoroutine(DoGUI3());
                            else
                            DoGUI2();
						xperiaTap=false;
						}
				}
			}
		}
	}
	/// <summary>
	/// Physics step. While riding it applies drive, brake and lean torque, releases frozen bodies
	/// and handles reset input. While crashed it carries out a respawn asked for through resetR.
	/// </summary>
	public void FixedUpdate ()
	{
        // Physics.gravity is global and set every step from tempGravity, so AntiGravity takes
        // effect on the next step.
        Physics.gravity = new Vector3(0, tempGravity, 0);

		if(!crashed)
		{
		mxf3=(int)(maxForce*0.33333f);
		// Touch zones are read here as well as in Update, so button[] matches the current touches
		// in the physics step.
		IsButtonPressed();
		// Centre pose. It stays in force unless a lean branch below changes it.
		animtarget=0.5f;
		BW.rigidbody.SetMaxAngularVelocity(100);
		tf=maxForce;
		// Drive torque drops as the BW spin rises. With maxForce 2100 and mxf3 699: up to 10 tf is
		// 2100, above 10 it is 1401, above 30 it is 702. At deltaTime 0.02 these become 42, 28 and
		// 14.
		if(BW.rigidbody.angularVelocity.x>10)
        {
			tf-=mxf3;
			if(BW.rigidbody.angularVelocity.x>30)tf-=mxf3;
		}
		
		// Converted to int after scaling, so small values of tf times deltaTime truncate toward 0.
		tf=(int)(tf*Time.deltaTime);
		// Drive comes from the "Up" button, touch zone 3, joystick button 0, right shift or Input2
		// button A.
		if(Input.GetButton("Up")||(bool)button[3]||Input.GetKey("joystick button 0")||Input.GetKey(KeyCode.RightShift)||Input2.isADown())
        {
			BW.rigidbody.AddTorque(tf,0,0);
            if (audioOnOnce)
            {
                audioOnOnce = false;
                audioOffOnce = true;
                // Uses the body's speed when the press starts to choose the gear sound: above 7 it
                // starts StartGear2, otherwise StartGear1.
                if (rigidbody.velocity.magnitude > 7)
                {
                    GetComponent<EngineSound>()
                        .StartCoroutine(GetComponent<EngineSound>().StartGear2());
                }
                else
                {
                    GetComponent<EngineSound>()
                       .StartCoroutine(GetComponent<EngineSound>().StartGear1());
                }
            }
		}
        else
        {
            // The first step without drive input after a press returns the engine sound to idle.
            if (audioOffOnce)
            {
                audioOnOnce = true;
                audioOffOnce = false;
                GetComponent<EngineSound>()
                            .StartCoroutine(GetComponent<EngineSound>().BackToIdle());
            }
        }
		// Braking applies reverse torque to both FW and BW. While a wheel still spins forward (x >
		// 0) it gets the full amount, otherwise 0.3 of it. At 2100 and deltaTime 0.02 that is 42
		// or 12.6.
		if(Input.GetButton("Down")||(bool)button[2]||Input.GetKey("joystick button 3")||Input.GetKey(KeyCode.LeftShift)||Input2.isBDown())
		{
			if(FW.rigidbody.angularVelocity.x>0)FW.rigidbody.AddTorque(-maxForce*Time.deltaTime,0,0);
			if(FW.rigidbody.angularVelocity.x<=0)FW.rigidbody.AddTorque(-maxForce*Time.deltaTime*0.3f,0,0);
			if(BW.rigidbody.angularVelocity.x>0)BW.rigidbody.AddTorque(-maxForce*Time.deltaTime,0,0);
			if(BW.rigidbody.angularVelocity.x<=0)BW.rigidbody.AddTorque(-maxForce*Time.deltaTime*0.3f,0,0);
		}		
		// Button mode clears lean so only the digital inputs lean the bike.
		if(CMode==1)lean=0;
		// Tilt mode reads the accelerometer y axis and turns off the touch lean zones.
		if(CMode==2)
        {
            lean = Input.acceleration.y;
            button[0] = false;
            button[1] = false;
        }
		// Analog mode uses the stick value from IsButtonPressed with its sign reversed, so a touch
		// left of centre (aX < 0) gives lean > 0.
		if(CMode==3)lean=-aX;
		// When Input2.isMogaActive is true, its x axis overrides the lean from every mode.
		if(Input2.isMogaActive())lean=-Input2.mAxisX;
		// Right lean also fires from the "Right" button, touch zone 1 or the right arrow. Those
		// leave lean unchanged, so with lean 0 they take the full-torque branch.
		if(Input.GetButton("Right")||lean<0||(bool)button[1]||Input.GetKey(KeyCode.RightArrow))
        {
			// Analog lean for lean values between -0.5 and 0. Below a 0.025 dead zone the torque scales with
			// lean, and the rider animation follows it: lean = -0.2 gives target 0.7. A value of -0.5 or
			// lower, or a digital press, gives full torque and target 1.
			if(lean>-0.5f&&lean<0)
            {
				// lean is negative here, so the product with the leading minus is a positive torque.
				if(lean<-0.025f)rigidbody.AddRelativeTorque(-torqueForceRight*Time.deltaTime*lean*2,0,0);
				animtarget=0.5f-lean;
			}
			else
			{
				rigidbody.AddRelativeTorque(torqueForceRight*Time.deltaTime,0,0);
					animtarget=1;
			}
		}
		// Both lean checks are separate ifs. If left and right are pressed together, both torques
		// are applied and the left animation target, which runs second, wins.
		if(Input.GetButton("Left")||lean>0||(bool)button[0]||Input.GetKey(KeyCode.LeftArrow))
        {
			// Mirror of the right-lean case for lean between 0 and 0.5. For example lean = 0.2 gives a
			// negative torque and animation target 0.3. Full lean sets target 0.
			if(lean<0.5f&&lean>0)
            {
				if(lean>0.025f)rigidbody.AddRelativeTorque(-torqueForceLeft*Time.deltaTime*lean*2,0,0);
				animtarget=0.5f-lean;
			}
			else
			{
				rigidbody.AddRelativeTorque(-torqueForceLeft*Time.deltaTime,0,0);
					animtarget=0;
			}
		}
		// Releases the bodies frozen by ResetRider, but only when the level builder is off or
		// LevMode is set. The children are copied to a list before being changed.
		if(freeze)if(!Camera.main.GetComponent<LevelBuildGUI>().BOn||Camera.main.GetComponent<LevelBuildGUI>().LevMode)
			{
				ArrayList children = new ArrayList();
			    foreach(Transform child in t)
			        children.Add(child);
			    foreach(Transform child in children)
			    {
			        childObject = child.gameObject;
			        if(childObject.rigidbody!=null)
					{childObject.rigidbody.isKinematic=false;}
			    }
				rigidbody.isKinematic=false;
				rigidbody.WakeUp();
				freeze=false;
				// Wakes the level objects as well, so bodies left asleep under LevelObjectsP react
				// again.
				UnFreeze();//gets rid of asleep rigidbodies
			}
		// Reset input while riding. Outside mode 4, Jump, Menu, Pause, joystick buttons 1 and 2,
		// or Input2 X or Y reset. In mode 4 only the reset flag from QuickReset does. If the
		// bodies are still frozen, the input releases them instead of respawning again.
		if(PlayerPrefs.GetInt("Mode")!=4||reset)if(Input.GetButtonDown("Jump")||Input.GetKeyDown(KeyCode.Menu)||Input.GetKeyDown(KeyCode.Pause)||Input.GetKeyDown(KeyCode.JoystickButton1)||Input.GetKeyDown(KeyCode.JoystickButton2)||Input2.mYPress||Input2.mXPress||reset)
            {
                // Uses GetKey, so holding button 2 when the reset fires also sends the respawn
                // back to the start.
                if (Input.GetKey(KeyCode.JoystickButton2) || Input2.mYPress)
                    CisS();
				reset=false;
				if(!freeze)ResetRider();
				else
				{
					ArrayList children = new ArrayList();
				    foreach(Transform child in t)
				        children.Add(child);
				    foreach(Transform child in children)
				    {
				        childObject = child.gameObject;
				        if(childObject.rigidbody!=null)
                        {childObject.rigidbody.isKinematic=false;}
				    }
					rigidbody.isKinematic=false;
					rigidbody.WakeUp();
					freeze=false;
					UnFreeze();//gets rid of asleep rigidbodies
				}
			}
		// Looks up the rider animation state on first use from the object tagged "Player".
		if(!ast)
		{
			anim=GameObject.FindWithTag ("Player").animation;
				ast = anim["NewRiderAnim"];
		}
		// The animation speed is set in proportion to the squared distance from the target. For
		// example, time 0.2 and target 1 give distance 0.64 and speed animspeed*0.64 forward,
		// which slows as the pose comes near the target. The speed is 0 only when time equals the
		// target exactly.
		animdif=(Mathf.Pow(ast.time-animtarget,2f));
		if(ast.time==animtarget)ast.speed=0;
		if(ast.time>animtarget)ast.speed = -animspeed*animdif;
		if(ast.time<animtarget)ast.speed = animspeed*animdif;
		
	}else
		{
			// While a review or unlock prompt is open, a pending respawn waits.
			if(PlayerPrefs.GetInt("LeaveReview") == 1) return;
            if (PlayerPrefs.GetInt("Unlock31") == 1) return;
			// Respawn after a crash. It puts the constraints back, so the bodies move only in the
			// Y-Z plane and turn only about X. It then resets, shows the mounted rider, removes
			// the ragdoll clone if there is one, and clears the crash and finish flags.
			if(resetR==1)
            {
				// TempHide 1 is passed to the arrows through the HideArrows message. AtEnd sends
				// the same message with 2.
				PlayerPrefs.SetInt("TempHide", 1);
				GameObject.Find("Arrows").BroadcastMessage("HideArrows");
				rigidbody.constraints=RigidbodyConstraints.FreezePositionX|RigidbodyConstraints.FreezeRotationY|RigidbodyConstraints.FreezeRotationZ;
				
					foreach(Transform child in t)
			        {
			            childObject = child.gameObject;
			            if(childObject.rigidbody!=null)
						{childObject.rigidbody.constraints=RigidbodyConstraints.FreezePositionX|RigidbodyConstraints.FreezeRotationY|RigidbodyConstraints.FreezeRotationZ;}
			        }
				ResetRider();
				GameObject.Find("RiderOn").SetActiveRecursively(true);
				GameObject ragdoll = GameObject.Find("RiderRagDoll(Clone)");
                if (ragdoll)
                {
                    Destroy(ragdoll);
                }
				crashed=false;
                finished = false;
				resetR=0;
			}
		}
	}
	/// <summary>
	/// Makes every rigidbody under LevelObjectsP, at any depth, non-kinematic and awake.
	/// GameObject.Find returns null if LevelObjectsP is not active.
	/// </summary>
	public void UnFreeze()
	{
		foreach(Transform child in GameObject.Find("LevelObjectsP").transform)
	    {      
	        UnFreezeRecurse(child);       
	    }
	}
	public void UnFreezeRecurse(Transform src)
	{
		if(src.gameObject.rigidbody!=null)
			{
			src.gameObject.rigidbody.isKinematic=false;
			src.gameObject.rigidbody.WakeUp();
			}
				foreach(Transform child in src)
		    	{
		        	UnFreezeRecurse(child);
		    	}
	}
	public bool IsGamePaused ()
	{
		return Time.timeScale == 0;
	}
	/// <summary>
	/// Damage from other objects is handled as a crash.
	/// </summary>
	public void ApplyDamage()
	{
		OnCrash();
	}
	/// <summary>
	/// Runs once per crash because of the crashed guard. It picks the panel: a finish shows CMenu4
	/// in mode 3 and CMenu2 otherwise; a crash shows CMenu6 in mode 4 and CMenu1 otherwise. It then
	/// tells the rider, frees every constraint so the bodies can tumble, and stamps the crash time.
	/// </summary>
	public void OnCrash()
	{if(!crashed)
            {
                GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(false);
                GetComponent<EngineSound>()
                            .StartCoroutine(GetComponent<EngineSound>().BackToIdle());
                if (finished)
                {
                    if (PlayerPrefs.GetInt("Mode") == 3)SetCGUI(4);
                    else
                        SetCGUI(2);
                }
                else
                {
                    if (PlayerPrefs.GetInt("Mode") == 4)
                        SetCGUI(6);
                    else
                        SetCGUI(1);
                    
                }
                // Finds the rider by the "Player" tag if it is not assigned, before sending it
                // OnCrash.
                if (!Rider) Rider = GameObject.FindGameObjectWithTag("Player");
				Rider.SendMessage("OnCrash");
			rigidbody.constraints=RigidbodyConstraints.None;
			foreach(Transform child in t)
	        {
	            childObject = child.gameObject;
	            if(childObject.rigidbody!=null)
				{childObject.rigidbody.constraints=RigidbodyConstraints.None;}
	        }
			timecrashed=Time.time;
			crashed=true;}
	}

    /// <summary>
    /// Same as OnCrash, but it opens no panel. AtEnd in expert mode then shows CMenu5 itself.
    /// </summary>
    public void OnExpertCrash()
    {
        if (!crashed)
        {
            GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(false);
            GetComponent<EngineSound>()
                        .StartCoroutine(GetComponent<EngineSound>().BackToIdle());
            if (!Rider) Rider = GameObject.FindGameObjectWithTag("Player");
            Rider.SendMessage("OnCrash");
            rigidbody.constraints = RigidbodyConstraints.None;
            foreach (Transform child in t)
            {
                childObject = child.gameObject;
                if (childObject.rigidbody != null)
                { childObject.rigidbody.constraints = RigidbodyConstraints.None; }
            }
            timecrashed = Time.time;
            crashed = true;
        }
    }
	
	/// <summary>
	/// Shows one crash-menu panel. CMenu is activated recursively first so every CMenuN is active
	/// again and GameObject.Find, which only finds active objects, can reach the ones to turn off.
	/// Cases 1 to 6 leave CMenuN on and turn the other five off.
	/// </summary>
	public void SetCGUI(int menu)
    {
        GameObject.Find("CMenu").SetActiveRecursively(true);
        xperiaTap=false;
        switch(menu)
        {
        	case 1:
            {
				GameObject.Find("CMenu2").SetActiveRecursively(false);
				GameObject.Find("CMenu3").SetActiveRecursively(false);
				GameObject.Find("CMenu4").SetActiveRecursively(false);
                GameObject.Find("CMenu5").SetActiveRecursively(false);
                GameObject.Find("CMenu6").SetActiveRecursively(false);
                break;}
			case 2:
            {
				GameObject.Find("CMenu1").SetActiveRecursively(false);
				GameObject.Find("CMenu3").SetActiveRecursively(false);
				GameObject.Find("CMenu4").SetActiveRecursively(false);
                GameObject.Find("CMenu5").SetActiveRecursively(false);
                GameObject.Find("CMenu6").SetActiveRecursively(false);
                // Adjusts the finish panel: NextLevel only outside LevMode, download-only or
                // built-in-only buttons, and build controls only in BuildMode.
                if(!Camera.main.GetComponent<LevelBuildGUI>().LevMode)GameObject.Find("NextLevel").SetActiveRecursively(false);
                if (Camera.main.GetComponent<LevelBuildGUI>().downloadMode)
                {
                    GameObject.Find("NextLevel").SetActiveRecursively(false);
                    GameObject.Find("HighScores").SetActiveRecursively(false);
                }
                else
                {
                    GameObject.Find("RatingD").SetActiveRecursively(false);
                    GameObject.Find("GetLevels").SetActiveRecursively(false);
                }
                if (!Camera.main.GetComponent<LevelBuildGUI>().BuildMode)
                { GameObject.Find("UploadLevel").SetActiveRecursively(false);
                    GameObject.Find("BuildMode").SetActiveRecursively(false);
                }
                    else
                    if (GameObject.Find("HighScores")) GameObject.Find("HighScores").SetActiveRecursively(false);
                break;}
			case 3:
            {
                GameObject.Find("CMenu2").SetActiveRecursively(false);
                GameObject.Find("CMenu1").SetActiveRecursively(false);
                GameObject.Find("CMenu4").SetActiveRecursively(false);
                GameObject.Find("CMenu5").SetActiveRecursively(false);
                GameObject.Find("CMenu6").SetActiveRecursively(false);
                    break;}
			case 4:
            {
                GameObject.Find("CMenu2").SetActiveRecursively(false);
                GameObject.Find("CMenu1").SetActiveRecursively(false);
                GameObject.Find("CMenu3").SetActiveRecursively(false);
                GameObject.Find("CMenu5").SetActiveRecursively(false);
                GameObject.Find("CMenu6").SetActiveRecursively(false);
                break;}
            case 5:
                {
                    GameObject.Find("CMenu2").SetActiveRecursively(false);
                    GameObject.Find("CMenu1").SetActiveRecursively(false);
                    GameObject.Find("CMenu3").SetActiveRecursively(false);
                    GameObject.Find("CMenu4").SetActiveRecursively(false);
                    GameObject.Find("CMenu6").SetActiveRecursively(false);
                    break;
                }
            case 6:
                {
                    GameObject.Find("CMenu2").SetActiveRecursively(false);
                    GameObject.Find("CMenu1").SetActiveRecursively(false);
                    GameObject.Find("CMenu3").SetActiveRecursively(false);
                    GameObject.Find("CMenu4").SetActiveRecursively(false);
                    GameObject.Find("CMenu5").SetActiveRecursively(false);
                    // Expert results: the score shown is currentD times 100 with group separators,
                    // so 12.34 gives "1,234". The best score is kept as the larger of stored and
                    // current, saved, and reported with the Timer's k formatted to two decimals.
                    GetComponent<Timer>().AtEnd();
                    float currentScore = Camera.main.GetComponent<Distance>().currentD;
                    GameObject.Find("GUIScore1").guiText.text = (currentScore * 100).ToString("N0");
                    float bestScore = EncryptedPlayerPrefs.GetFloat("ExpertbestH", 0);
                    if (bestScore < currentScore) bestScore = currentScore;
                    GameObject.Find("GUIScore2").guiText.text = (bestScore * 100).ToString("N0");
                    EncryptedPlayerPrefs.SetFloat("ExpertbestH", bestScore);
                    PlayerPrefs.Save();
                    OpenFeintController.ReportScoreExpert((int)(currentScore * 100), (currentScore * 100).ToString("N0") + " in " + GetComponent<Timer>().k.ToString("F2") + " Seconds.");
                    break;
                }
		}
        
	}
	/// <summary>
	/// The flag is read by the next FixedUpdate while riding, even in mode 4.
	/// </summary>
	public void QuickReset()
	{
		reset=true;
	}
	/// <summary>
	/// Puts the vehicle back at RespawnPosC. It undoes anti-gravity, stops and freezes every child
	/// rigidbody and the body, puts each part at a fixed local pose, and sets freeze so FixedUpdate
	/// releases them. Then it closes the crash menu, calls Load("p") and sends GravityReset to the
	/// level objects.
	/// </summary>
	public void ResetRider()
	{tempGravity = Gravity;
        respawnX=0;
		GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(true);
		foreach(Transform child in t)
        {
            childObject = child.gameObject;
            if(childObject.rigidbody!=null)
			{
                childObject.rigidbody.velocity=Vector3.zero;
				childObject.rigidbody.angularVelocity=Vector3.zero;
				childObject.rigidbody.isKinematic=true;}
        }
        // The timer is reset only when respawning at the start, found by comparing z. Outside mode
        // 4 timing is stopped as well, and a checkpoint respawn keeps the time.
        if (RespawnPosC.z == RespawnPosS.z)
        {
            gameObject.GetComponent<Timer>().k = 0;
            if (PlayerPrefs.GetInt("Mode") != 4) gameObject.GetComponent<Timer>().timing = false;
        }
		rigidbody.velocity=Vector3.zero;
		rigidbody.angularVelocity=Vector3.zero;
		rigidbody.isKinematic=true;
		// The body is made kinematic and put to sleep before it is moved, so no velocity from the
		// crash carries into the new pose.
		rigidbody.Sleep();
		
		rigidbody.transform.position=RespawnPosC;
		rigidbody.transform.rotation=Quaternion.identity;
		BW.rigidbody.transform.rotation=Quaternion.identity;
		FW.rigidbody.transform.rotation=Quaternion.identity;
		BWCube.rigidbody.transform.rotation=Quaternion.identity;
		FWCube.rigidbody.transform.rotation=Quaternion.Euler(338.6955f,0,0);
		Body.rigidbody.transform.rotation=Quaternion.Euler(320,0,0);
		BW.rigidbody.transform.localPosition=new Vector3(0,0.0262804f,-0.05781686f);
		FW.rigidbody.transform.localPosition=new Vector3(0,0,2.39722f);
		BWCube.rigidbody.transform.localPosition=new Vector3(0,0.0262804f,-0.05781686f);
		FWCube.rigidbody.transform.localPosition=new Vector3(0,0,2.39722f);
		Body.rigidbody.transform.localPosition=new Vector3(0,0.743986f,1.394613f);
		freeze=true;
		CloseCrashMenu();
		Camera.main.GetComponent<LevelBuildGUI>().Load("p");
        GameObject.Find("LevelObjects").BroadcastMessage("GravityReset");
	}
	/// <summary>
	/// Leaves CMenu active but turns off all six panels.
	/// </summary>
	public void CloseCrashMenu()
	{
		GameObject.Find("CMenu").SetActiveRecursively(true);
		GameObject.Find("CMenu1").SetActiveRecursively(false);
		GameObject.Find("CMenu2").SetActiveRecursively(false);
		GameObject.Find("CMenu3").SetActiveRecursively(false);
		GameObject.Find("CMenu4").SetActiveRecursively(false);
        GameObject.Find("CMenu5").SetActiveRecursively(false);
        GameObject.Find("CMenu6").SetActiveRecursively(false);
	}
	/// <summary>
	/// Turns up to two touches into button flags and, in mode 3, a stick value. On an 800 px phone
	/// the zones are 0-200, 200-400, 400-600 and 600-800, with bounds excluded. On a tablet they
	/// are 0-110, 110-240, 560-690 and 690-800. An absent touch is -1 and matches no zone.
	/// </summary>
	public void IsButtonPressed()
	{
		touch1X=-1;touch1Y=-1;touch2X=-1;touch2Y=-1;
        aX = 0;
        analogX = 0;
		if(Input.touchCount>0)
		{
			touch1X=(int)Input.GetTouch(0).position.x;
			touch1Y=(int)Input.GetTouch(0).position.y;
		}
		if(Input.touchCount>1)
		{
			touch2X=(int)Input.GetTouch(1).position.x;
			touch2Y=(int)Input.GetTouch(1).position.y;
		}
        if (!tablet)
        {
            for(int a=0;a<4;a++)
            {
                button[a]=false;
                if(((a*sxby4<touch1X&&touch1X<(a+1)*sxby4)||(a*sxby4<touch2X&&touch2X<(a+1)*sxby4)))button[a]=true;
            }
        }else
        {
            int a;
            for (a = 0; a < 4; a++) button[a] = false;

            a = touch1X;for (int touchIndex = 0; touchIndex < 2; touchIndex++)
            {
                if (touchIndex == 1)a = touch2X;
                if (a > 0 && a < 0.1375f * sx) button [0] = true;
                if (a > 0.1375f * sx && a < 0.3f * sx) button[1] = true;
                if (a > 0.7f * sx && a < 0.8625f * sx) button[2] = true;
                if (a > 0.8625f * sx && a < 1 * sx) button[3] = true;
            }
        }
        // The stick uses a touch in the left half. If both touches are there, the second wins.
        if (touch1X < sx * 0.5f && touch1X > 0)
        {
            analogX = touch1X;
        }
        if (touch2X < sx * 0.5f && touch2X > 0)
        {
            analogX = touch2X;
        }
        // The stick value is (x - sxby4) / sw2, clamped outside the zone. With sxby4 200 and sw2
        // 120, x 260 gives 0.5, and x under 80 or over 320 gives -1 or 1. The AnalogB knob x then
        // becomes 0.25 + aX*0.15, here 0.325.
        if (CMode == 3 && analogX > 0)
        {
            aX = (analogX - sxby4) / sw2;
            if (analogX < sxby4 - sw2) aX = -1;
            if (analogX > sxby4 + sw2) aX = 1;
            float knobX = 0.25f + aX * 0.15f;
            Vector3 analogPos = GameObject.Find("AnalogB").transform.position;
            analogPos.x = knobX;
            GameObject.Find("AnalogB").transform.position = analogPos;
        }
	}
	/// <summary>
	/// Handles the review prompt. "Yes" sets LeaveReview to 2, so PleaseLeaveReview never raises it
	/// again, and opens the store page.
	/// </summary>
	public void DoGUIR()//leavereview menu
    {
        Vector2 pos = touchLPos;

        if (GameObject.Find("Yes").guiTexture.HitTest(pos))
        {
            PlayerPrefs.SetInt("LeaveReview", 2);
            GameObject.Find("LeaveReview").SetActiveRecursively(false);
            Application.OpenURL("market://details?id=com.example.biketrials");
        }
    }
    /// <summary>
    /// Handles the unlock prompt. "Enter Code" opens the text field drawn in OnGUI, and "Cancel"
    /// sets Unlock31 back to 0.
    /// </summary>
    public void DoGUIU31()
    {
        Vector2 pos = touchLPos;

        if (GameObject.Find("Get Code").guiTexture.HitTest(pos))
        {
            Application.OpenURL("http://bikegame.example/code");
        }
        if (GameObject.Find("Enter Code").guiTexture.HitTest(pos))
        {
            textBoxOn = true;
        }
        if (GameObject.Find("Cancel").guiTexture.HitTest(pos))
        {
            PlayerPrefs.SetInt("Unlock31", 0);
            GameObject.Find("Unlock31").SetActiveRecursively(false);
        }
    }
	/// <summary>
	/// Handles the crash menu from touchLPos, checking buttons in order. Exit opens the quit panel
	/// and sets quit. RemoveAds only counts while its texture is visible. RestartCheckpoint
	/// respawns at the checkpoint, and RestartLevel goes back to the start after a full-screen ad.
	/// </summary>
	public void DoGUI2()//crash menu
	{Vector2 pos = touchLPos;

        if (GameObject.Find("Exit").guiTexture.HitTest(pos))
        {
			SetCGUI(3);
            quit = true;
            PocketChangeAndroid.DisplayNotification();
        }
        else
        {
            if (GameObject.Find("RemoveAds").guiTexture.HitTest(pos) && GameObject.Find("RemoveAds").guiTexture.color.a!=0)
            {
                (Camera.main.GetComponent(typeof(IABUIManager)) as IABUIManager).removeAds();
            }
            else
            if (GameObject.Find("RestartCheckpoint").guiTexture.HitTest(pos))resetR=1;
            else
			if(GameObject.Find("RestartLevel").guiTexture.HitTest(pos))
            {
                GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>()
                    .DisplayFullScreen();
				resetR=1;
				CisS();
			}
        }
	}
	/// <summary>
	/// Handles the finish menu with the same Exit, restart and RemoveAds order. In built-in LevMode
	/// levels it handles HighScores and NextLevel. BuildMode, UploadLevel and GetLevels are checked
	/// afterwards and only if their objects are active.
	/// </summary>
	public IEnumerator DoGUI3()//level complete menu
	{Vector2 pos = touchLPos;
        if (GameObject.Find("Exit"))
        {
            if (GameObject.Find("Exit").guiTexture.HitTest(pos))
            {
				SetCGUI(3);
                quit = true;
				PocketChangeAndroid.DisplayNotification();
            }
            else
			if(GameObject.Find("RestartLevel").guiTexture.HitTest(pos))
			    {
				GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>()
					.DisplayFullScreen();
				resetR=1;
				CisS();
			    }
            else
            {
                if (GameObject.Find("RemoveAds").guiTexture.HitTest(pos) && GameObject.Find("RemoveAds").guiTexture.color.a!=0)
                {
                    (Camera.main.GetComponent(typeof(IABUIManager)) as IABUIManager).removeAds();
                }
                else
                if (Camera.main.GetComponent<LevelBuildGUI>().LevMode && !Camera.main.GetComponent<LevelBuildGUI>().downloadMode)
                { 
			    if(GameObject.Find("HighScores").guiTexture.HitTest(pos))
                {
					// The leaderboard name is built from the level number, with "Pro " in front in
					// Pro mode.
					string leaderboardName="Level "+PlayerPrefs.GetInt("PLevel");
					if(proTxt=="Pro")leaderboardName="Pro Level "+PlayerPrefs.GetInt("PLevel");
                    OpenFeintController.ViewLevelDashboard(leaderboardName.ToString());
                }
                else
                if (PlayerPrefs.GetInt("PLevel") != lastLevel)
                {
                    if (GameObject.Find("NextLevel").guiTexture.HitTest(pos))
                    {
                        // NextLevel needs a medal above 0 on the current level and is also blocked
                        // by the Pro level 4 SoundH check. At level 30 outside Pro it also needs
                        // Unlock31 = 30, otherwise the unlock prompt opens.
                        if (PlayerPrefs.GetInt(PlayerPrefs.GetString("CurrentLevel") + "Medal") > 0)
                        {
							if(!(proTxt=="Pro" && PlayerPrefs.GetInt("PLevel")==4 && EncryptedPlayerPrefs.GetInt("SoundH",15234)!=51868))
							{
						PocketChangeAndroid.DisplayNotification();
                        if ((PlayerPrefs.GetInt("PLevel") == 30 && PlayerPrefs.GetInt("Unlock31") == 30) || (PlayerPrefs.GetInt("PLevel") != 30 || proTxt == "Pro"))
                        {
                            resetR = 1;
                            CisS();
                            // Moves PLevel on by one, points fileName and CurrentLevel at
                            // "<proTxt>Level<n>", then calls Load("") and Load("p") in that order.
                            PlayerPrefs.SetInt("PLevel", PlayerPrefs.GetInt("PLevel") + 1);
                            Camera.main.GetComponent<LevelBuildGUI>().fileName = proTxt + "Level" + PlayerPrefs.GetInt("PLevel");
                            PlayerPrefs.SetString("CurrentLevel", proTxt + "Level" + PlayerPrefs.GetInt("PLevel"));
                            Camera.main.GetComponent<LevelBuildGUI>().Load("");
                            Camera.main.GetComponent<LevelBuildGUI>().Load("p");
                        }
                        else
                            Unlock31();
							}
                        }
                    }
                }
                }
            }
        }
		if(GameObject.Find("BuildMode"))
		{
		if(GameObject.Find("BuildMode").guiTexture.HitTest(pos))
		    {
            Camera.main.GetComponent<LevelBuildGUI>().BOn = true;
			resetR=1;
			CisS();
		}
		}
        if (GameObject.Find("UploadLevel"))
        {
            if (GameObject.Find("UploadLevel").guiTexture.HitTest(pos))
            {
                Camera.main.GetComponent<LevelBuildGUI>().BOn = true;
                resetR = 1;
                CisS();
                Camera.main.GetComponent<LevelSharer>().UploadLevel();
                // Waits one frame after starting the upload before pausing and switching the pause
                // menu to 5.
                yield return 1;
                Camera.main.GetComponent<Pause2>().PauseGame();
                Camera.main.GetComponent<Pause2>().Menu = 5;
                GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(true);
            }
        }
        if (GameObject.Find("GetLevels"))
        {
            if (GameObject.Find("GetLevels").guiTexture.HitTest(pos))
            {
                resetR = 1;
                CisS();
                Camera.main.GetComponent<Pause2>().PauseGame();
                Camera.main.GetComponent<LevelSharer>().StartCoroutine(Camera.main.GetComponent<LevelSharer>().turnDownloadMenuOn());
                Camera.main.GetComponent<Pause2>().Menu = 5;
                CloseCrashMenu();
            }
        }
	}
    /// <summary>
    /// Handles the quit panel. "No" reopens the panel the player came from and clears quit. "Yes"
    /// loads scene 0.
    /// </summary>
    public void DoGUI4()//quit menu
    {
        Vector2 pos = touchLPos;

        if (GameObject.Find("No").guiTexture.HitTest(pos))
        {//gameplay
            if (finished)
            {
                SetCGUI(2);
                    if(Camera.main.GetComponent<LevelBuildGUI>().LevMode)
                        if(GameObject.Find("Lock"))GameObject.Find("Lock").SetActiveRecursively(false);
            }
            else
            {if (PlayerPrefs.GetInt("Mode") == 4)
                SetCGUI(6);
            else
                SetCGUI(1);
            }quit = false;
        }
        else
        if (GameObject.Find("Yes").guiTexture.HitTest(pos))
        {
            Application.LoadLevel(0);
        }
    }
    /// <summary>
    /// Handles the expert crash panel. Retry restarts the expert run at level 1 with the distance
    /// base and the Timer's preTime set to 0. HighScores opens the "Expert" board.
    /// </summary>
    public void DoGUI5()//expert crash gui
    {
        Vector2 pos = touchLPos;
        if (GameObject.Find("Exit").guiTexture.HitTest(pos))
        {
            SetCGUI(3);
            quit = true;
            GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>()
                .DisplayFullScreen();
        }
        else
        {
            if (GameObject.Find("RemoveAds").guiTexture.HitTest(pos) && GameObject.Find("RemoveAds").guiTexture.color.a!=0)
            {
                (Camera.main.GetComponent(typeof(IABUIManager)) as IABUIManager).removeAds();
            }
            else
            if (GameObject.Find("Retry").guiTexture.HitTest(pos))
            {
                Camera.main.GetComponent<Distance>().dAtStart = 0;
                resetR = 1;
                CisS();
                PlayerPrefs.SetInt("PLevel", 1);
                Camera.main.GetComponent<LevelBuildGUI>().fileName = "Level" + PlayerPrefs.GetInt("PLevel");
                PlayerPrefs.SetString("CurrentLevel", "Level" + PlayerPrefs.GetInt("PLevel"));

                Camera.main.GetComponent<LevelBuildGUI>().Load("");
                Camera.main.GetComponent<LevelBuildGUI>().Load("p");
                GetComponent<Timer>().preTime = 0;
                GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>()
                    .DisplayFullScreen();
            }
            else
                if (GameObject.Find("HighScores").guiTexture.HitTest(pos))
            {
                OpenFeintController.ViewLevelDashboard("Expert");
            }
        }
    }
	/// <summary>
	/// Sends the next respawn to the start and stops the Timer, setting its k to 0.
	/// </summary>
	public void CisS()
	{
		RespawnPosC=RespawnPosS;
		gameObject.GetComponent<Timer>().k=0;
		gameObject.GetComponent<Timer>().timing=false;
	}
	public void AtStart()
	{
		RespawnPosC=RespawnPosS;
	}
	/// <summary>
	/// Handles the end of a level. It does nothing if already crashed, so a crash and a finish
	/// cannot both count. In expert mode it shows CMenu5 and starts the countdown to the next
	/// level. Otherwise it runs OnCrash as a finish and fills the finish panel with the time, best
	/// time and medals.
	/// </summary>
	public IEnumerator AtEnd()
	{
	    if(!crashed)
        {
            if (Camera.main.GetComponent<LevelBuildGUI>().expertMode)
            {
                finished = true;
                OnExpertCrash();
                SetCGUI(5);
                StartCoroutine(ExpertNextLevel());
            }
            else
            {
                
                finished=true;
                OnCrash();
                // In mode 3 with no rating saved yet, OnCrash has shown CMenu4. This waits frame
                // by frame until "<CurrentLevel>_Rating" is not 0, then 0.5 s more, before
                // switching to CMenu2 and sending the rating.
                if (PlayerPrefs.GetInt("Mode") == 3 && PlayerPrefs.GetInt(PlayerPrefs.GetString("CurrentLevel") + "_Rating") == 0)
                {
                    while (PlayerPrefs.GetInt(PlayerPrefs.GetString("CurrentLevel") + "_Rating") == 0)yield return null;
                    yield return new WaitForSeconds(0.5f);
                    SetCGUI(2);System.DateTime windowStart = System.DateTime.Parse(PlayerPrefs.GetString("Time43"));
            		int ULC=PlayerPrefs.GetInt("UserLevelsCompleted");
                    // Completed user levels are counted in a 12-hour window starting at Time43.
                    // Once that has passed, the window and count restart. From the third
                    // completion in a window on, every completion grants the reward again.
                    if (windowStart.AddHours(12) < System.DateTime.Now)
                        {
                            PlayerPrefs.SetString("Time43",System.DateTime.Now.ToString());
                            PlayerPrefs.SetInt("UserLevelsCompleted",0);
                            ULC=0;
                        }
                    ULC++;
					PlayerPrefs.SetInt("UserLevelsCompleted",ULC);
					if(ULC>2)PocketChangeAndroid.GrantReward("complete_3_user_created_levels",1);
                    Camera.main.GetComponent<LevelSharer>().StartCoroutine(Camera.main.GetComponent<LevelSharer>().RateLevel(PlayerPrefs.GetString("CurrentLevelDownload"), PlayerPrefs.GetInt(PlayerPrefs.GetString("CurrentLevel") + "_Rating")));
                }
                else
                    SetCGUI(2);
                
                PlayerPrefs.SetInt("TempHide", 2);
                GameObject.Find("Arrows").BroadcastMessage("HideArrows");
                float cTime=gameObject.GetComponent<Timer>().k;
                string CLevel = PlayerPrefs.GetString("CurrentLevel");
                // Best time starts at 999999 when none is stored. A stored 0, or a plain "best" of
                // 99999, is replaced by this run. Otherwise a run counts only if it is at least as
                // fast and longer than 2 s. For example, stored 40.5 and run 38.2 give 38.2.
                float bestTime =EncryptedPlayerPrefs.GetFloat(CLevel + "bestH",999999f);
                // Best times are shown and saved only when the level has no unsaved changes.
                bool levelSaved = !Camera.main.GetComponent<LevelBuildGUI>().levelChanged;
                if(bestTime == 0) bestTime = cTime;
                if (PlayerPrefs.GetFloat(CLevel + "best") == 99999) bestTime = cTime;
                if (cTime <= bestTime && cTime > 2) bestTime = cTime;
                GameObject.Find("Time").guiText.text = "" + cTime.ToString("F2");
                if (levelSaved)
                {
                    GameObject.Find("BestTime").guiText.text = "" + bestTime.ToString("F2");
                    GameObject.Find("BestTimeT").guiText.text = "BEST";
                    float labelX = 0.3102818f;
                    Vector3 labelPos = GameObject.Find("BestTimeT").transform.localPosition;
                    labelPos.x = labelX;
                    GameObject.Find("BestTimeT").transform.localPosition = labelPos;
                }
                else
                {
                    GameObject.Find("BestTime").guiText.text = "";
                    GameObject.Find("BestTimeT").guiText.text = "Level Not Saved";
                    float labelX = 0.5592988f;
                    Vector3 labelPos = GameObject.Find("BestTimeT").transform.localPosition;
                    labelPos.x = labelX;
                    GameObject.Find("BestTimeT").transform.localPosition = labelPos;
                }
                if (Camera.main.GetComponent<LevelBuildGUI>().LevMode)
                { if (Camera.main.GetComponent<LevelBuildGUI>().downloadMode)
                    {
                        float b = dB;
                        float s = dS;
                        float g = dG;
                        GameObject.Find("MBronze").guiText.text = "" + b;
                        GameObject.Find("MSilver").guiText.text = "" + s;
                        GameObject.Find("MGold").guiText.text = "" + g;
                        GameObject.Find("MG").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.05f);
                        GameObject.Find("MS").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.05f);
                        GameObject.Find("MB").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.05f);
                        // For a downloaded level a stored medal of 0 becomes -1. A new medal is
                        // only written if it is higher than the stored one, except gold, which
                        // always writes 3. For example, with dG 40, dS 45 and dB 55, a run of 42
                        // gives silver and keeps an earlier 3.
                        if (PlayerPrefs.GetInt(CLevel + "Medal") == 0) PlayerPrefs.SetInt(CLevel + "Medal", -1);
                        if (cTime < dG)
                        {
                            GameObject.Find("MG").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                            GameObject.Find("MS").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                            GameObject.Find("MB").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                            PlayerPrefs.SetInt(CLevel + "Medal", 3);
                        }
                        else
                            if (cTime < dS)
                            {
                                GameObject.Find("MS").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                                GameObject.Find("MB").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                                if (PlayerPrefs.GetInt(CLevel + "Medal") < 3) PlayerPrefs.SetInt(CLevel + "Medal", 2);
                            }
                            else
                                if (cTime < dB)
                                {
                                    GameObject.Find("MB").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                                    if (PlayerPrefs.GetInt(CLevel + "Medal") < 2) PlayerPrefs.SetInt(CLevel + "Medal", 1);
                                }
                    }
                    else
                    {
                        // Built-in limits come from LevelBSG or LevelBSGPro at index PLevel - 1
                        // and are parsed with float.Parse, so level 1 reads entry 0.
                        string b = Camera.main.GetComponent<LevelBuildGUI>().LevelBSG[PlayerPrefs.GetInt("PLevel") - 1].b;
                        string s = Camera.main.GetComponent<LevelBuildGUI>().LevelBSG[PlayerPrefs.GetInt("PLevel") - 1].s;
                        string g = Camera.main.GetComponent<LevelBuildGUI>().LevelBSG[PlayerPrefs.GetInt("PLevel") - 1].g;
                        if (proTxt == "Pro") {
                            b = Camera.main.GetComponent<LevelBuildGUI>().LevelBSGPro[PlayerPrefs.GetInt("PLevel") - 1].b;
                            s = Camera.main.GetComponent<LevelBuildGUI>().LevelBSGPro[PlayerPrefs.GetInt("PLevel") - 1].s;
                            g = Camera.main.GetComponent<LevelBuildGUI>().LevelBSGPro[PlayerPrefs.GetInt("PLevel") - 1].g;
                        }
                        GameObject.Find("MBronze").guiText.text = "" + b;
                        GameObject.Find("MSilver").guiText.text = "" + s;
                        GameObject.Find("MGold").guiText.text = "" + g;
                        GameObject.Find("MG").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.05f);
                        GameObject.Find("MS").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.05f);
                        GameObject.Find("MB").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.05f);
                        if (cTime < float.Parse(g))
                        {
                            GameObject.Find("MG").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                            GameObject.Find("MS").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                            GameObject.Find("MB").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                            // Gold also grants the silver reward. Silver grants only its own.
                            PocketChangeAndroid.GrantReward("race_for_gold",1);
                            PocketChangeAndroid.GrantReward("race_for_silver",1);
                            PlayerPrefs.SetInt(CLevel + "Medal", 3);
                        }
                        else
                            if (cTime < float.Parse(s))
                            {
                                GameObject.Find("MS").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                                GameObject.Find("MB").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                                PocketChangeAndroid.GrantReward("race_for_silver",1);
                                if (PlayerPrefs.GetInt(CLevel + "Medal") < 3) PlayerPrefs.SetInt(CLevel + "Medal", 2);
                            }
                            else
                                        if (cTime < float.Parse(b))
                                        {
                                            GameObject.Find("MB").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                                            if (PlayerPrefs.GetInt(CLevel + "Medal") < 2) PlayerPrefs.SetInt(CLevel + "Medal", 1);
                                        }
                        string leaderboardName="Level "+PlayerPrefs.GetInt("PLevel");
                        if(proTxt=="Pro")leaderboardName="Pro Level "+PlayerPrefs.GetInt("PLevel");
                        OpenFeintController.ReportScore((int)(cTime * 100), "" + cTime.ToString("F2"), "" + leaderboardName);
                        MedalAwards();
                        // Lock is turned off once the best time is under the bronze limit.
                        if (bestTime < float.Parse(b)) GameObject.Find("Lock").SetActiveRecursively(false);
                        if (PlayerPrefs.GetInt("PLevel") == 3) PocketChangeAndroid.GrantReward("race_through_level_3",1);
                        if (PlayerPrefs.GetInt("PLevel") == 15)
						{
						PocketChangeAndroid.GrantReward("Level15",1);
						// Raises the review prompt only if LeaveReview is still 0.
						PleaseLeaveReview();
						}
                        if (PlayerPrefs.GetInt("PLevel") == 30) PocketChangeAndroid.GrantReward("Level30",1);
                        if (PlayerPrefs.GetInt("PLevel") == 45) PocketChangeAndroid.GrantReward("Level45",1);
                        // On the final level NextLevel is hidden, and Lock is also hidden if no
                        // medal was stored.
                        if (PlayerPrefs.GetInt("PLevel") == lastLevel)
                        {
                            if (PlayerPrefs.GetInt(CLevel + "Medal") == 0)
                                GameObject.Find("Lock").SetActiveRecursively(false);
                            
                            GameObject.Find("NextLevel").SetActiveRecursively(false);
                        }
						if(proTxt=="Pro" && PlayerPrefs.GetInt("PLevel")==4 && EncryptedPlayerPrefs.GetInt("SoundH",15234)!=51868)GameObject.Find("LockOn").SetActiveRecursively(true);
                    }
                }
                else
                {
                    GameObject.Find("MBronze").guiText.text = "" + "N/A";
                    GameObject.Find("MSilver").guiText.text = "" + "N/A";
                    GameObject.Find("MGold").guiText.text = "" + "N/A";
                    GameObject.Find("MG").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.05f);
                    GameObject.Find("MS").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.05f);
                    GameObject.Find("MB").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.05f);
                }
                
                if(levelSaved){
                // The best time goes to the encrypted "bestH" key read above and to the plain
                // "best" key that the 99999 check reads.
                EncryptedPlayerPrefs.SetFloat(CLevel + "bestH", bestTime);
                PlayerPrefs.SetFloat(CLevel + "best", bestTime);
                PlayerPrefs.Save();
                }
                GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>()
                    .DisplayFullScreen();
            }
        }
    }
    /// <summary>
    /// Counts down five seconds while ExpertNextLevelAwards runs alongside. It then takes the
    /// current distance as the new base, respawns at the start and loads the next level, wrapping
    /// from 40 to 1, and starts the Timer again, setting its i to Time.time.
    /// </summary>
    public IEnumerator ExpertNextLevel()
    {
        GameObject.Find("GUIText1").guiText.text = "Level " + PlayerPrefs.GetInt("PLevel") + " Completed";
        GameObject.Find("GUIText2").guiText.text = "Next Level in  5";
        StartCoroutine(ExpertNextLevelAwards());
        yield return new WaitForSeconds(1);
        GameObject.Find("GUIText2").guiText.text = "Next Level in  4";

        yield return new WaitForSeconds(1);
        GameObject.Find("GUIText2").guiText.text = "Next Level in  3";

        yield return new WaitForSeconds(1);
        GameObject.Find("GUIText2").guiText.text = "Next Level in  2";

        yield return new WaitForSeconds(1);
        GameObject.Find("GUIText2").guiText.text = "Next Level in  1";

        yield return new WaitForSeconds(1);
        Camera.main.GetComponent<Distance>().dAtStart = Camera.main.GetComponent<Distance>().currentD;
        resetR = 1;
        CisS();
        PlayerPrefs.SetInt("PLevel", PlayerPrefs.GetInt("PLevel") + 1);
        if (PlayerPrefs.GetInt("PLevel") > 40) PlayerPrefs.SetInt("PLevel", 1);
        Camera.main.GetComponent<LevelBuildGUI>().fileName = "Level" + PlayerPrefs.GetInt("PLevel");
        PlayerPrefs.SetString("CurrentLevel", "Level" + PlayerPrefs.GetInt("PLevel"));

        Camera.main.GetComponent<LevelBuildGUI>().Load("");
        Camera.main.GetComponent<LevelBuildGUI>().Load("p");
        GetComponent<Timer>().timing = true;
        GetComponent<Timer>().i = Time.time;
        
    }
    /// <summary>
    /// Expert medal bonus. Every limit beaten adds 10, 50 or 100 to currentD, shown as +1,000,
    /// +5,000 and +10,000 because scores display times 100. Each one pauses 0.5 s. The total is
    /// added at once, then the shown score counts up over 2 real seconds: bonus 60 after 1 s shows
    /// tempD + 30.
    /// </summary>
    public IEnumerator ExpertNextLevelAwards()
    { 
        float tempD = Camera.main.GetComponent<Distance>().currentD;
        float bonus = 0;
        GUIText scoreText = GameObject.Find("GUIText3").guiText;
        scoreText.text = "Score: " + (tempD * 100).ToString("N0");
        string b = Camera.main.GetComponent<LevelBuildGUI>().LevelBSG[PlayerPrefs.GetInt("PLevel") - 1].b;
        string s = Camera.main.GetComponent<LevelBuildGUI>().LevelBSG[PlayerPrefs.GetInt("PLevel") - 1].s;
        string g = Camera.main.GetComponent<LevelBuildGUI>().LevelBSG[PlayerPrefs.GetInt("PLevel") - 1].g;
        // The expert medals compare the Timer's l against the regular LevelBSG limits, even in Pro
        // mode.
        float cTime = GetComponent<Timer>().l;
        GameObject.Find("MGold2").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.1f);
        GameObject.Find("MSilver2").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.1f);
        GameObject.Find("MBronze2").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.1f);
        GameObject.Find("MGold").guiText.text = "";
        GameObject.Find("MSilver").guiText.text = "";
        GameObject.Find("MBronze").guiText.text = "";
        if (cTime < float.Parse(b))
        {
            GameObject.Find("MBronze2").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            GameObject.Find("MBronze").guiText.text = "+1,000";
            bonus += 10;
            yield return new WaitForSeconds(0.5f);
        }
        if (cTime < float.Parse(s))
        {
            GameObject.Find("MSilver2").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            GameObject.Find("MSilver").guiText.text = "+5,000";
            bonus += 50;
            yield return new WaitForSeconds(0.5f);
        }
        if (cTime < float.Parse(g))
        {
            GameObject.Find("MGold2").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            GameObject.Find("MGold").guiText.text = "+10,000";
            bonus += 100;
            yield return new WaitForSeconds(0.5f);
        }
        Camera.main.GetComponent<Distance>().currentD += bonus;
        float tempD2 = tempD;
        float realTime = Time.realtimeSinceStartup;
        float timeLeft;
        while (realTime + 2 > Time.realtimeSinceStartup) {yield return 1;
            timeLeft = (realTime + 2) - Time.realtimeSinceStartup;
            tempD2 = tempD + (1-(timeLeft / 2)) * bonus;
            scoreText.text = "Score: " + (tempD2 * 100).ToString("N0");
        }
    }
	/// <summary>
	/// Checkpoints reached while crashed do not move the respawn point.
	/// </summary>
	public void AtCheckpoint(Vector3 position) {if(!crashed)RespawnPosC=position;}
    /// <summary>
    /// Tap detector. A tap is a press released within 1.5 s and less than 40 pixels from where it
    /// began. Press at (100,100) and release at (120,110) after 0.3 s is 22.4 px apart, so it
    /// counts. Positions come from Input.mousePosition. touchLPos holds the last held position,
    /// which the DoGUI methods hit-test.
    /// </summary>
    public void TouchDetect()
    {
        // With no touch and no mouse button, touchUp is raised for one frame if a press had been
        // held, and touchTap is cleared first, so a tap lasts exactly one frame.
        if (Input.touchCount <= 0 && !Input.GetMouseButton(0))
        {
            touchUp = false;
            if (touchDown2) touchUp = true;
            touchDown = false;
            touchDown2 = false;
            touchTap = false;
        }
        if (Input.touchCount > 0 || Input.GetMouseButton(0))
        {
            // touchDown is true only on the first frame of a press. touchDown2 keeps it from being
            // raised again until release.
            if (touchDown) touchDown = false;
            if (!touchDown2)
            {
                touchDown = true;touchDown2 = true;
            }
            touchLPos = Input.mousePosition;
        }
        if (touchDown)
        {
            touchPos = Input.mousePosition;
            touchTime = Time.time;
        }
        if (touchUp)
            if ((Time.time - touchTime < 1.5f) && !(Vector2.Distance(touchPos, touchLPos) >= 40))
                touchTap= true;
    }
    /// <summary>
    /// Shows the Messages group with the review prompt and hides the unlock prompt. LeaveReview set
    /// to 1 then takes over the crashed input in Update and FixedUpdate.
    /// </summary>
    public void PleaseLeaveReview()
    {
        if (PlayerPrefs.GetInt("LeaveReview") == 0)
        {
            PlayerPrefs.SetInt("LeaveReview", 1);
            GameObject.Find("Messages").SetActiveRecursively(true);
            GameObject.Find("Unlock31").SetActiveRecursively(false);
        }
    }
    /// <summary>
    /// Shows the unlock prompt unless Unlock31 is already 2 or more, for example 30 after the code
    /// was entered.
    /// </summary>
    public void Unlock31()
    {if (PlayerPrefs.GetInt("Unlock31") < 2)
        {
            PlayerPrefs.SetInt("Unlock31", 1);
            GameObject.Find("Messages").SetActiveRecursively(true);
            GameObject.Find("LeaveReview").SetActiveRecursively(false);
        }
    }
    /// <summary>
    /// Looks at "Level&lt;n&gt;Medal" for every level from 1 to lastLevel, without the Pro prefix.
    /// It unlocks the bronze, silver and gold award ids when every level has at least that medal. A
    /// missing key reads 0, so an unplayed level blocks all three.
    /// </summary>
    public void MedalAwards()
    {
        bool GoldLevels = true;
        bool SilverLevels = true;
        bool BronzeLevels = true;
        for (int level = 1; level < lastLevel+1; level++)
        {
            int medal = PlayerPrefs.GetInt("Level" + level + "Medal");
            if (medal < 3) GoldLevels = false;
            if (medal < 2) SilverLevels = false;
            if (medal < 1) BronzeLevels = false;
        }
        if (BronzeLevels)
        OpenFeintController.UnlockAward(1286392);
        if (SilverLevels)
            OpenFeintController.UnlockAward(1286382);
        if (GoldLevels)
            OpenFeintController.UnlockAward(1286372);
    }
    /// <summary>
    /// Shows the tutorial while the timer is not running on Level1 with CMode and Mode 1, choosing
    /// overlays from XperiaMode and BPos. When timing starts it hides XperiaOff and TutorialOff
    /// once.
    /// </summary>
    public void TutorialOn()
    {
        if (!gameObject.GetComponent<Timer>().timing)
        {
            if (!crashed && PlayerPrefs.GetString("CurrentLevel") == "Level1" && PlayerPrefs.GetInt("CMode") == 1 && PlayerPrefs.GetInt("Mode") == 1)
            {
                GameObject.Find("Tutorial").SetActiveRecursively(true);
                turnOffOnce = true;
                if (XperiaMode())
                    GameObject.Find("TutorialOff").SetActiveRecursively(false);
                else
                {
                    GameObject.Find("XperiaOff").SetActiveRecursively(false);
                    if (PlayerPrefs.GetInt("BPos") == 1)
                    {
                        if (GameObject.Find("Layout2Off")) GameObject.Find("Layout2Off").SetActiveRecursively(false);
                    }
                    if (PlayerPrefs.GetInt("BPos") == 2)
                    {
                        if (GameObject.Find("Layout1Off")) GameObject.Find("Layout1Off").SetActiveRecursively(false);
                    }
                }
            }
        }
        else
        {
            if (turnOffOnce)
            {
                turnOffOnce = false;
                if (GameObject.Find("XperiaOff")) GameObject.Find("XperiaOff").SetActiveRecursively(false);if (GameObject.Find("TutorialOff")) GameObject.Find("TutorialOff").SetActiveRecursively(false);
            }
        }
    }
    public bool XperiaMode() { return GameObject.Find("Xperia").GetComponent<Xperia>().XperiaOn; }
    /// <summary>
    /// Flips gravity direction. Calling it twice restores it, and ResetRider always restores
    /// Gravity.
    /// </summary>
    public void AntiGravity()
    {
        tempGravity *= -1;
    }
	public void Main () {
	}
}
