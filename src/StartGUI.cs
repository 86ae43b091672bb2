/*
 * Runs a start screen's menus from per-frame touch or mouse input. Start resets some saved flags
 * and, after half a second, lets Update call TouchDetect, which turns raw input into press, hold,
 * release and tap flags. A tap goes to DoGUI2, which hit-tests GUI textures at the last touch
 * position, choosing the buttons by the integer Menu. SetGUIMenu switches Menu, shows one menu
 * group and hides the rest, and adds medal and lock prefabs to level buttons. Popups use Menu 5
 * and keep the menu beneath them in tMenu, and level choices are saved to PlayerPrefs before scene
 * 1 loads.
 */
using UnityEngine;using System.Collections;

[System.Serializable]
public class StartGUI : MonoBehaviour {

string copyright = "copyright\u00a9 2011 DorvaBex";
/// <summary>
/// Screen size in pixels, read once in Start. SlideMenu divides pixel distances by w, so a drag
/// across the full width moves the slider strip by one unit.
/// </summary>
public int h;
public int w;
/// <summary>
/// Values 0 to 4 and 6 pick the menu group that SetGUIMenu shows. 5 marks an open popup, and tMenu
/// holds the menu beneath it.
/// </summary>
public int Menu = 0;
public int tMenu;
/// <summary>
/// touchDown is true only on the first frame of a press, and touchDown2 for the whole hold. touchUp
/// is true on the release frame only, and touchTap on a release that counts as a tap.
/// </summary>
public bool touchDown;
public bool touchDown2;
public bool touchUp;
public bool touchTap;
public bool xperiaTap;
/// <summary>
/// touchTime and touchPos are the time and position where the press began. touchLPos is the last
/// position seen while held, so after release it holds the release point.
/// </summary>
public float touchTime;
public Vector2 touchPos;
public Vector2 touchLPos;
public Touch touch1;
/// <summary>
/// The x position of the Sliders object when the current press began. Drags are measured from here.
/// </summary>
public float slidePos;
/// <summary>
/// Page counts used when looping over Slider1..SliderN objects in menus 1 and 6.
/// </summary>
public int sliderNumber = 2;
public int sliderNumberPro = 1;
public int maxLevel = 40;
public int maxLevelPro = 10;
/// <summary>
/// Position and time from the latest frame (lfPosx, lfTime) and the frame before it (lfPosx2,
/// lfTime2). lfTime also sets the time step for inertia scrolling.
/// </summary>
public int lfPosx;
public float lfTime;
public int lfPosx2;
public float lfTime2;
/// <summary>
/// Swipe speed in pixels per second, set on release. While it is nonzero, SlideMenu keeps moving
/// the strip and shrinks the speed each frame.
/// </summary>
public int scrollVelocity;
public float timeTouchPhaseEnded;
public float inertiaDuration = 0.5f;
bool textBoxOn;
string textToChange = "";
public bool smallDelay;
public Texture Loading;
/// <summary>
/// A realtimeSinceStartup value. Update ignores back presses until this time passes.
/// </summary>
public float backDelay;
public bool doubleQuit;
/// <summary>
/// Runs as a coroutine. The first part runs at once and the rest after a 0.5 s wait, so TouchDetect
/// (gated by smallDelay) ignores input for the first half second.
/// </summary>
IEnumerator Start (){
h = Screen.height;
w = Screen.width;
PlayerPrefs.SetInt("ModeP",1);
Menu = 0;
// Builds menu 0 and hides the other groups before any input is read.
SetGUIMenu(0);
GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(true);
// A value of 1 means the code popup is open, and Update then sends taps only to DoGUIU31. It is
// reset here, while the unlocked value 30 is kept.
if(PlayerPrefs.GetInt("Unlock31") == 1)PlayerPrefs.SetInt("Unlock31",0);
yield return new WaitForSeconds(0.5f);
smallDelay = true;
// The options toggle for HideZ only flips between 1 and 2, so any other stored value (such as 0
// when unset) is forced to 1 to make the toggle respond.
if(PlayerPrefs.GetInt("HideZ") != 1  && PlayerPrefs.GetInt("HideZ") != 2)PlayerPrefs.SetInt("HideZ",1);
LocalyticsController.tagEvent("StartScreen");
if(PlayerPrefs.GetInt("AbortSkillz") == 1)PlayerPrefs.SetInt("AbortSkillz",0);
}

/// <summary>
/// TouchDetect runs first so this frame's tap flags are current before they are dispatched. While
/// the code popup is open, taps reach only DoGUIU31. On menu 5 a back press also calls DoGUI2, so a
/// popup can be closed with back.
/// </summary>
void Update (){
if(smallDelay) TouchDetect();
if(PlayerPrefs.GetInt("Unlock31") == 1)
	{
	if(touchTap)DoGUIU31();
	}
else if(touchTap ||  xperiaTap || (Input2.mBPress && Menu == 5))
	{
	{ DoGUI2(); xperiaTap = false; }
	}
// A popup closed by back calls DelayBack, so for the next second the same press cannot also go
// back a menu. On menu 0 back quits; elsewhere it returns to menu 0.
if(Input.GetKeyDown("joystick button 3") || Input2.mBPress)
	{
	if(backDelay < Time.realtimeSinceStartup)
		{
		if(GetComponent<StartGUI>().Menu == 0)
			{
			doubleQuit = true;
			// The quit call used depends on an encrypted saved value matching a fixed number. When
			// the key is absent the default 15234 is returned, which does not match, so the first
			// branch runs.
			if(EncryptedPlayerPrefs.GetInt("SoundH",15234) != 51868) 	AppLiftController.QuitApp();
			else Application.Quit();
			}
		else
			GetComponent<StartGUI>().SetGUIMenu(0);
		}
	}
// Swipe scrolling runs only on the level-page menus, 1 and 6, while the page is shown (a level tap hides it).
if((Menu == 1 || Menu == 6) && GameObject.Find("Sliders"))  SlideMenu();
}

/// <summary>
/// Pushes backDelay one second of real time ahead. Every popup's cancel path calls this.
/// </summary>
public void DelayBack(){ backDelay = Time.realtimeSinceStartup + 1; } 

/// <summary>
/// Hit-tests the code popup's three buttons at touchLPos, the release point. Cancel, or a back
/// press, sets Unlock31 to 0 and hides the popup, which returns taps to DoGUI2.
/// </summary>
void DoGUIU31(){
Vector2 touchPos = touchLPos;
if(GameObject.Find("Get Code").guiTexture.HitTest(touchPos)){Application.OpenURL("http://www.facebook.com/GnarBike");}
if(GameObject.Find("Enter Code").guiTexture.HitTest(touchPos)){textBoxOn = true;}
if((GameObject.Find("Cancel").guiTexture.HitTest(touchPos)) || (Input2.mBPress)){
	DelayBack();
	PlayerPrefs.SetInt("Unlock31",0);
	GameObject.Find("Unlock31").SetActiveRecursively(false);
	}
}

/// <summary>
/// Shows a text field of at most 6 characters while textBoxOn is set. When the text equals one of
/// the two accepted spellings, Unlock31 becomes 30, which DoGUI2 treats as level 31 being unlocked.
/// </summary>
void OnGUI (){
if (textBoxOn)
	{
	textToChange = GUI.TextField (new Rect (Screen.width/4, Screen.height/4, Screen.width/2, Screen.height/2), textToChange, 6);
	if((textToChange == "Gnar31") || (textToChange == "gnar31"))
		{
		textBoxOn = false;
		PlayerPrefs.SetInt("Unlock31",30);
		GameObject.Find("Unlock31").SetActiveRecursively(false);
		}
	}
}

/// <summary>
/// On a press, this saves the strip's start x. On later held frames it sets x to that start minus
/// the drag divided by w. For example, with w = 800, dragging 400 px left moves the strip 0.5 units
/// left.
/// </summary>
public void SlideMenu(){
float sliderAmount = 0;
float sPos = 0;
if(touchDown)
	{
	slidePos = GameObject.Find("Sliders").transform.position.x;
	lfPosx = (int)Input.mousePosition.x;
	lfTime = Time.time;
	}
if(touchDown2 && (!touchDown))
	{
	lfPosx2 = lfPosx;
	lfTime2 = lfTime;
	lfPosx = (int)Input.mousePosition.x;
	lfTime = Time.time;
	sliderAmount = touchPos.x - Input.mousePosition.x;
	sPos = sliderAmount/w;
	Vector3 slidersPos = GameObject.Find("Sliders").transform.position;
	slidersPos.x = slidePos - sPos;
	GameObject.Find("Sliders").transform.position = slidersPos;
	// x is kept within [-0.75 * (sliderNumber - 1) - 0.1, 0.1], which is [-0.85, 0.1] when
	// sliderNumber is 2. Each page is 0.75 units apart, with 0.1 of overscroll at each end.
	if(GameObject.Find("Sliders").transform.position.x > 0.1f)
		{
		Vector3 clampedPos = GameObject.Find("Sliders").transform.position;
		clampedPos.x = 0.1f;
		GameObject.Find("Sliders").transform.position = clampedPos;
		}
	if(GameObject.Find("Sliders").transform.position.x < (((-0.75f)*(sliderNumber-1)) - 0.1f))
		{
		Vector3 clampedPos = GameObject.Find("Sliders").transform.position;
		clampedPos.x = ((-0.75f)*(sliderNumber-1)) - 0.1f;
		GameObject.Find("Sliders").transform.position = clampedPos;
		}
	}
if(touchUp)
	{
	// Swipes shorter than 20 px set no velocity. Otherwise the speed is pixels over the seconds
	// since the press, signed like the drag: 300 px left in 0.25 s gives -1200.
	if(Mathf.Abs(touchPos.x - touchLPos.x) >= 20)	scrollVelocity = (int)((touchLPos.x - touchPos.x)/(Time.time - touchTime));
	timeTouchPhaseEnded = Time.time;
	}
// Each frame the speed shrinks by 5% and is truncated to an int, so it reaches 0. The truncation
// drops even a speed of 1 to 0 (0.95 becomes 0). The step is speed times the time since lfTime
// divided by w: -1140 over 1/60 s with w = 800 moves the strip about -0.024.
if(scrollVelocity != 0)
	{
	scrollVelocity = (int)(scrollVelocity * 0.95f);
	sliderAmount = scrollVelocity * (Time.time - lfTime)/w;
	float newX = GameObject.Find("Sliders").transform.position.x + sliderAmount;
	Vector3 slidersPos = GameObject.Find("Sliders").transform.position;
	slidersPos.x = newX;
	GameObject.Find("Sliders").transform.position = slidersPos;
	
	// Resetting lfTime makes the next step cover only one frame's time.
	lfTime = Time.time;
	if(GameObject.Find("Sliders").transform.position.x > 0.1f)
		{
		Vector3 clampedPos = GameObject.Find("Sliders").transform.position;
		clampedPos.x = 0.1f;
		GameObject.Find("Sliders").transform.position = clampedPos;
		}
	if(GameObject.Find("Sliders").transform.position.x < (((-0.75f)*(sliderNumber-1)) - 0.1f))
		{
		Vector3 clampedPos = GameObject.Find("Sliders").transform.position;
		clampedPos.x = ((-0.75f)*(sliderNumber-1)) - 0.1f;
		GameObject.Find("Sliders").transform.position = clampedPos;
		}
	if((scrollVelocity <= 0.001f) && (scrollVelocity > 0)) scrollVelocity = 0;
	if((scrollVelocity >= -0.001f) && (scrollVelocity < 0)) scrollVelocity = 0;
	}
}

/// <summary>
/// Clears the stored tap position after opening the multiplayer screen, the same as the menu 0
/// branch in DoGUI2.
/// </summary>
public void openSkillz()
	{
	print("Open Skillz");
	Skillz.StartSkillzActivity();
	touchLPos = Vector2.zero;
	LocalyticsController.tagEvent("ButtonMultiplayer");
	}

/// <summary>
/// Hit-tests touchLPos against the buttons of the current Menu. In the else-if chains, only the
/// first button hit acts.
/// </summary>
public void DoGUI2(){
Vector2 touchPos = touchLPos;
if(Menu == 0)
	{
    if(GameObject.Find("StartGame").guiTexture.HitTest(touchPos))	{ SetGUIMenu(4); LocalyticsController.tagEvent("ButtonStart"); }
	else if(GameObject.Find("BuildMode").guiTexture.HitTest(touchPos))	{ SetGUIMenu(2);LocalyticsController.tagEvent("ButtonBuildMode"); }
	else if(GameObject.Find("SkillzMode").guiTexture.HitTest(touchPos) && EncryptedPlayerPrefs.GetInt("SkillzEnabled",0) == 1)	{ 
		print("Open Skillz");
		Skillz.StartSkillzActivity();
		touchLPos = Vector2.zero;
		LocalyticsController.tagEvent("ButtonMultiplayer");
		return;
		}
	else if(GameObject.Find("OpenFeint").guiTexture.HitTest(touchPos))	{ }
	else if(GameObject.Find("Download").guiTexture.HitTest(touchPos))	{
		// Saves Mode 3 and then loads scene 1. The other launch paths save Mode 1, 2 or 4 the same
		// way.
		PlayerPrefs.SetInt("Mode",3);
		GameObject.Find("Menu0").SetActiveRecursively(false);
		GameObject.Find("Loading").guiTexture.texture = Loading;
		Vector3 scale = GameObject.Find("Loading").guiTexture.transform.localScale;
		scale.x = 0.4f;
		GameObject.Find("Loading").guiTexture.transform.localScale = scale;
		Color c = GameObject.Find("Loading").guiTexture.color;
		c.a = 0.5f;
		GameObject.Find("Loading").guiTexture.color = c;
		GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(true);

		LocalyticsController.tagEvent("ButtonUserMade");
		MobclixAndroidAdapter.destroyBanner();
		Application.LoadLevel(1);
		}
	else if(GameObject.Find("Options").guiTexture.HitTest(touchPos))	SetGUIMenu(3); 
	else if(GameObject.Find("PocketChange").guiTexture.HitTest(touchPos))	{
		PocketChangeAndroid.OpenShop();
		}
	}
else if (Menu == 1){
   	// Back returns early so the buttons behind it are not also checked.
   	if(GameObject.Find("Back").guiTexture.HitTest(touchPos))	{ SetGUIMenu(0);return;	}
   	// RemoveAds only counts while its texture is visible (alpha not 0). Otherwise the level
   	// buttons are checked.
   	if(GameObject.Find("RemoveAds").guiTexture.HitTest(touchPos) && GameObject.Find("RemoveAds").guiTexture.color.a != 0) (Camera.main.GetComponent(typeof(IABUIManager)) as IABUIManager).removeAds();
 	else {
		// Each child of a Slider object is a level button. The last two characters of its name are
		// the level number, so a name ending in "07" gives level 7, and int.Parse throws if those
		// characters are not digits.
		for(int i=0;i<sliderNumber;i++){
		if(GameObject.Find("Slider"+(i+1).ToString()))
    	foreach(Transform child in GameObject.Find("Slider"+(i+1).ToString()).transform){
			if(!child) break;
			string sliderName = child.name;
    		if(child.gameObject.guiTexture.HitTest(touchPos))
				if(!child.transform.FindChild("Lock(Clone)"))
	    	    	{
	    	    	int levelNum = int.Parse(sliderName.Substring(sliderName.Length - 2,2));
	    	    	PlayerPrefs.SetInt("PLevel",levelNum);
					
					// Level 31 loads only when Unlock31 is 30. Otherwise Unlock31() opens the code
					// popup, and every other level loads directly.
					if((PlayerPrefs.GetInt ("PLevel")==31 && PlayerPrefs.GetInt("Unlock31")==30) || (PlayerPrefs.GetInt ("PLevel")!=31))
						{
						PlayerPrefs.SetInt("Mode",1);
						GameObject.Find("Menu1").SetActiveRecursively(false);
						Color c = GameObject.Find("Loading").guiTexture.color;
						c.a = 1;
						GameObject.Find("Loading").guiTexture.color = c;
						GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(true);
						MobclixAndroidAdapter.destroyBanner();
						Application.LoadLevel(1);
						}
						else 
						{
						Unlock31();
						}
					
					}
	   	    // A tap on a locked level opens the unlock popup instead of loading.
	   	    if(child.gameObject.guiTexture.HitTest(touchPos))
				if(child.transform.FindChild("Lock(Clone)"))
	   				LevelLocked(int.Parse(sliderName.Substring(sliderName.Length - 2,2)));
    		}
		}
		}
	}
else if (Menu == 2){
   	if(GameObject.Find("Back").guiTexture.HitTest(touchPos))	{ SetGUIMenu(0);return;	}
   	if(GameObject.Find("RemoveAds").guiTexture.HitTest(touchPos) && GameObject.Find("RemoveAds").guiTexture.color.a != 0) (Camera.main.GetComponent(typeof(IABUIManager)) as IABUIManager).removeAds();
   	else {
   	// This menu reads only Slider1, and its buttons have no lock check. The level number is saved
   	// as BLevel with Mode 2.
   	foreach(Transform child in GameObject.Find("Slider1").transform)
		{
		string sliderName = child.name;
   		if(child.gameObject.guiTexture.HitTest(touchPos))
   	   	{
   	   	int levelNum = int.Parse(sliderName.Substring(sliderName.Length - 2,2));
   	   	PlayerPrefs.SetInt("BLevel",levelNum);
		PlayerPrefs.SetInt("Mode",2);
		GameObject.Find("Menu2").SetActiveRecursively(false);
		Color c = GameObject.Find("Loading").guiTexture.color;
		c.a = 0.5f;
		GameObject.Find("Loading").guiTexture.color = c;
		GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(true);
		MobclixAndroidAdapter.destroyBanner();
		Application.LoadLevel(1);
   	   	}
   		}
		}
	}
else if (Menu == 3){
	if(GameObject.Find("Back").guiTexture.HitTest(touchPos))	{ SetGUIMenu(0);return;	}
	if(GameObject.Find("RemoveAds").guiTexture.HitTest(touchPos) && GameObject.Find("RemoveAds").guiTexture.color.a != 0) (Camera.main.GetComponent(typeof(IABUIManager)) as IABUIManager).removeAds();
	else{
	// B1 to B3 act as a radio group. The chosen button gets a blue component of 0.51, the others
	// turn gray, and CMode is saved as 1 to 3. B2 and B3 also set BPos. SetGUIMenu(3) then
	// repaints the whole page from the saved values.
	if(GameObject.Find("B1").guiTexture.HitTest(touchPos))
		{
		Color c = GameObject.Find("B1").guiTexture.color;
		c.b = 0.51f;
		GameObject.Find("B1").guiTexture.color = c;
		GameObject.Find("B2").guiTexture.color = Color.gray;
		GameObject.Find("B3").guiTexture.color = Color.gray;
		PlayerPrefs.SetInt("CMode",1);
		PlayerPrefs.Save();
		SetGUIMenu(3);
		}
	if(GameObject.Find("B2").guiTexture.HitTest(touchPos))
		{
		Color c = GameObject.Find("B2").guiTexture.color;
		c.b = 0.51f;
		GameObject.Find("B2").guiTexture.color = c;
		GameObject.Find("B1").guiTexture.color = Color.gray;
		GameObject.Find("B3").guiTexture.color = Color.gray;
		PlayerPrefs.SetInt("CMode",2);
		PlayerPrefs.SetInt("BPos",2);
		PlayerPrefs.Save();
		SetGUIMenu(3);
		}
	if(GameObject.Find("B3").guiTexture.HitTest(touchPos))
		{
		Color c = GameObject.Find("B3").guiTexture.color;
		c.b = 0.51f;
		GameObject.Find("B3").guiTexture.color = c;
		GameObject.Find("B2").guiTexture.color = Color.gray;
		GameObject.Find("B1").guiTexture.color = Color.gray;
		PlayerPrefs.SetInt("CMode",3);
		PlayerPrefs.SetInt("BPos",1);
		PlayerPrefs.Save();
		SetGUIMenu(3);
		}
	// Each of these toggles flips its value between 1 (highlighted) and 2 (gray) and saves it. Any
	// other stored value is left unchanged. The sound toggle also sets the listener volume to 1 or
	// 0.
	if(GameObject.Find("SB1").guiTexture.HitTest(touchPos))
		{
		if(PlayerPrefs.GetInt("Sound") == 2)
			{
			AudioListener.volume = 1;
			PlayerPrefs.SetInt("Sound",1);
			Color c = GameObject.Find("SB1").guiTexture.color;
			c.b = 0.51f;
			GameObject.Find("SB1").guiTexture.color = c;
			}
		else if(PlayerPrefs.GetInt("Sound") == 1)
			{
			AudioListener.volume = 0;
			PlayerPrefs.SetInt("Sound",2);
			GameObject.Find("SB1").guiTexture.color = Color.gray;
			}
		PlayerPrefs.Save();
		}

	if(GameObject.Find("XB1").guiTexture.HitTest(touchPos))
		{
		if(PlayerPrefs.GetInt("Explosion") == 2)
			{
			PlayerPrefs.SetInt("Explosion",1);
			Color c = GameObject.Find("XB1").guiTexture.color;
			c.b = 0.51f;
			GameObject.Find("XB1").guiTexture.color = c;
			}
		else if(PlayerPrefs.GetInt("Explosion") == 1)
			{
			PlayerPrefs.SetInt("Explosion",2);
			GameObject.Find("XB1").guiTexture.color = Color.gray;
			}
		PlayerPrefs.Save();
		}

	if(GameObject.Find("HB1").guiTexture.HitTest(touchPos))
		{
		if(PlayerPrefs.GetInt("HideA") == 2)
			{
			PlayerPrefs.SetInt("HideA",1);
			Color c = GameObject.Find("HB1").guiTexture.color;
			c.b = 0.51f;
			GameObject.Find("HB1").guiTexture.color = c;
			}
		else if(PlayerPrefs.GetInt("HideA") == 1)
			{
			PlayerPrefs.SetInt("HideA",2);
			GameObject.Find("HB1").guiTexture.color = Color.gray;
			}
		PlayerPrefs.Save();
		}

	if(GameObject.Find("HB2").guiTexture.HitTest(touchPos))
		{
		if(PlayerPrefs.GetInt("HideS") == 2)
			{
			PlayerPrefs.SetInt("HideS",1);
			Color c = GameObject.Find("HB2").guiTexture.color;
			c.b = 0.51f;
			GameObject.Find("HB2").guiTexture.color = c;
			}
		else if(PlayerPrefs.GetInt("HideS") == 1)
			{
			PlayerPrefs.SetInt("HideS",2);
			GameObject.Find("HB2").guiTexture.color = Color.gray;
			}
		PlayerPrefs.Save();
		}

	if(GameObject.Find("HB3").guiTexture.HitTest(touchPos))
		{
		if(PlayerPrefs.GetInt("HideZ") == 2)
			{
			PlayerPrefs.SetInt("HideZ",1);
			Color c = GameObject.Find("HB3").guiTexture.color;
			c.b = 0.51f;
			GameObject.Find("HB3").guiTexture.color = c;
			}
		else if(PlayerPrefs.GetInt("HideZ") == 1)
			{
			PlayerPrefs.SetInt("HideZ",2);
			GameObject.Find("HB3").guiTexture.color = Color.gray;
			}
		PlayerPrefs.Save();
		}

	// B11 and B12 respond only while CMode is 1. Each saves BPos, tells Arrows to run MoveArrows,
	// and sets this object's CamFollow offsets.
	if(PlayerPrefs.GetInt("CMode") == 1)
		{
		if(GameObject.Find("B11").guiTexture.HitTest(touchPos))
			{
			PlayerPrefs.SetInt("BPos",1);
			Color c = GameObject.Find("B11").guiTexture.color;
			c.b = 0.51f;
			GameObject.Find("B11").guiTexture.color = c;
			GameObject.Find("B12").guiTexture.color = Color.gray;
			GameObject.Find("Arrows").BroadcastMessage("MoveArrows");
			gameObject.GetComponent<CamFollow>().z = 00;
			gameObject.GetComponent<CamFollow>().y = 00;
			gameObject.GetComponent<CamFollow>().x = 9;
			PlayerPrefs.Save();
			}
		if(GameObject.Find("B12").guiTexture.HitTest(touchPos))
			{
			PlayerPrefs.SetInt("BPos",2);
			Color c = GameObject.Find("B12").guiTexture.color;
			c.b = 0.51f;
			GameObject.Find("B12").guiTexture.color = c;
			GameObject.Find("B11").guiTexture.color = Color.gray;
			GameObject.Find("Arrows").BroadcastMessage("MoveArrows");
			gameObject.GetComponent<CamFollow>().z = 05;
			gameObject.GetComponent<CamFollow>().y = 02;
			gameObject.GetComponent<CamFollow>().x = 12;
			PlayerPrefs.Save();
			}
		}
	}
}
else if (Menu == 4){
    // Free and Pro save ModeP and open menu 1 or menu 6. An unlocked ExpertMode loads level 1 in
    // Mode 4. A locked one calls LevelLocked(21), so the popup asks for a medal on level 20, which
    // matches the lock rule in SetGUIMenu(4).
    if(GameObject.Find("Back").guiTexture.HitTest(touchPos))	{ SetGUIMenu(0);return;	}
   	if(GameObject.Find("RemoveAds").guiTexture.HitTest(touchPos) && GameObject.Find("RemoveAds").guiTexture.color.a != 0) (Camera.main.GetComponent(typeof(IABUIManager)) as IABUIManager).removeAds();
    else if(GameObject.Find("Free").guiTexture.HitTest(touchPos)){PlayerPrefs.SetInt("ModeP",1);SetGUIMenu(1);}
    else if(GameObject.Find("Pro").guiTexture.HitTest(touchPos)){PlayerPrefs.SetInt("ModeP",2);SetGUIMenu(6);}
   	else if(GameObject.Find("ExpertMode").guiTexture.HitTest(touchPos) && !GameObject.Find("ExpertMode").transform.FindChild("Lock(Clone)"))
   		{
   		PlayerPrefs.SetInt("PLevel",1);
   		PlayerPrefs.SetInt("Mode",4);
		GameObject.Find("Menu4").SetActiveRecursively(false);
		Color c = GameObject.Find("Loading").guiTexture.color;
		c.a = 1;
		GameObject.Find("Loading").guiTexture.color = c;
		GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(true);
		MobclixAndroidAdapter.destroyBanner();
		Application.LoadLevel(1);
   		}
   	else if(GameObject.Find("ExpertMode").guiTexture.HitTest(touchPos))
   		 if(GameObject.Find("ExpertMode").transform.FindChild("Lock(Clone)"))
   	   		LevelLocked(21);
   	}
else if (Menu == 6)
	{
    // Pro level buttons work like menu 1, except there is no level 31 check and the ad banner is
    // not hidden before loading.
    if(GameObject.Find("Back").guiTexture.HitTest(touchPos))	SetGUIMenu(0);
    else {
		for(int i=0;i<sliderNumberPro;i++){
    	foreach(Transform child in GameObject.Find("Slider"+(i+1).ToString()).transform){
			string sliderName = child.name;
    		if(child.gameObject.guiTexture.HitTest(touchPos))
				if(!child.transform.FindChild("Lock(Clone)"))
	    	    	{
	    	    	int levelNum = int.Parse(sliderName.Substring(sliderName.Length - 2,2));
	    	    	PlayerPrefs.SetInt("PLevel",levelNum);
					PlayerPrefs.SetInt("Mode",1);
					GameObject.Find("Menu6").SetActiveRecursively(false);
					Color c = GameObject.Find("Loading").guiTexture.color;
					c.a = 1;
					GameObject.Find("Loading").guiTexture.color = c;
					MobclixAndroidAdapter.destroyBanner();
					Application.LoadLevel(1);
					}
							
	   	    if(child.gameObject.guiTexture.HitTest(touchPos))
				if(child.transform.FindChild("Lock(Clone)"))
					{
					int levelNum = int.Parse(sliderName.Substring(sliderName.Length - 2,2));
	   			    // A locked pro level above 4 opens the pro popup unless an encrypted value
	   			    // matches. Other locked levels open the unlock popup.
	   			    if (levelNum > 4 && EncryptedPlayerPrefs.GetInt("SoundH",15234) != 51868) GetPro(); else LevelLocked(levelNum);
	   			    }
    		}
		}
		}
	}
// Checked only when the tap began on menu 5, so the tap that opens a popup does not also press its buttons.
else if(Menu == 5)
	{
		// GameObject.Find returns only active objects, so the active popup is found by which root
		// object still exists. Cancel or back restores Menu without a rebuild. Confirm calls
		// SetGUIMenu(tMenu) to rebuild the menu beneath.
		if(GameObject.Find("UnlockAllOff"))
			if(GameObject.Find("Cancel").guiTexture.HitTest(touchPos) || Input2.mBPress)
				{
				DelayBack();
				GameObject.Find("UnlockAllOff").SetActiveRecursively(false);
				Menu = tMenu;
				}
			else if(GameObject.Find("UnlockA").guiTexture.HitTest(touchPos))
				{
				GameObject.Find("UnlockAllOff").SetActiveRecursively(false);
				(Camera.main.GetComponent(typeof(IABUIManager)) as IABUIManager).UnlockAll();
				SetGUIMenu(tMenu);
				}
		if(GameObject.Find("GetProOff"))
			if(GameObject.Find("Cancel").guiText.HitTest(touchPos) || Input.GetKey("joystick button 3") || Input2.mBPress)
				{
				DelayBack();
				GameObject.Find("GetProOff").SetActiveRecursively(false);
				Menu = tMenu;
				}
			else if(GameObject.Find("YesPro").guiTexture.HitTest(touchPos))
				{
				GameObject.Find("GetProOff").SetActiveRecursively(false);
				Application.OpenURL("market://details?id=com.EvreNor.GnarBikeTrialsPro");
				SetGUIMenu(tMenu);
				}
			else
				{
				}
		else if(GameObject.Find("GetTapJoyOff"))
			if(GameObject.Find("Cancel").guiText.HitTest(touchPos) || Input.GetKey("joystick button 3") || Input2.mBPress)
				{
				DelayBack();
				GameObject.Find("GetTapJoyOff").SetActiveRecursively(false);
				Menu = tMenu;
				}
			else if(GameObject.Find("GetGnarPoints").guiTexture.HitTest(touchPos))
				{
				GameObject.Find("GetTapJoyOff").SetActiveRecursively(false);
				SetGUIMenu(tMenu);
				}
	}
}

/// <summary>
/// Activates the whole Menus tree first because GameObject.Find cannot find inactive objects. Then
/// it hides every group except the one for m, and shows or hides the ad banner.
/// </summary>
public void SetGUIMenu(int m){
Menu = m; xperiaTap = false;
GameObject.Find("Menus").SetActiveRecursively(true);
if(m == 0)
	{
	GameObject.Find("Menu2").SetActiveRecursively(false);
	GameObject.Find("Menu1").SetActiveRecursively(false);
	GameObject.Find("Menu3").SetActiveRecursively(false);
	GameObject.Find("Menu4").SetActiveRecursively(false);
	GameObject.Find("Menu6").SetActiveRecursively(false);
        GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(true);
	}
if(m == 1)
	{
        GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(false);
	GameObject.Find("Menu2").SetActiveRecursively(false);
	GameObject.Find("Menu3").SetActiveRecursively(false);
	GameObject.Find("Menu0").SetActiveRecursively(false);
	GameObject.Find("Menu4").SetActiveRecursively(false);
	GameObject.Find("Menu6").SetActiveRecursively(false);
	// lev starts false and carries across pages. The first medal-less level stays open, and every
	// later one is locked unless an encrypted flag matches. For example, with medals on levels 1
	// and 2, level 3 is open and levels 4 and up get locks. Levels above maxLevel also count as
	// locked.
	bool lev = false;
	for(int i=0;i<sliderNumber;i++)
		{
    	foreach(Transform child in GameObject.Find("Slider"+(i+1).ToString()).transform){
			string sliderName = child.name;
			int levelNum = int.Parse(sliderName.Substring(sliderName.Length - 2,2));
			int hasMedal = PlayerPrefs.GetInt("Level"+(levelNum).ToString()+"Medal");
			if(hasMedal > 0)
			{
			GameObject medal = null;
			if(hasMedal == 1)
				medal = (GameObject)Instantiate(Resources.Load("Prefabs/Bronze"));
			
			if(hasMedal == 2)
				medal = (GameObject)Instantiate(Resources.Load("Prefabs/Silver"));
			
			if(hasMedal == 3)
				medal = (GameObject)Instantiate(Resources.Load("Prefabs/Gold"));
			
			medal.transform.parent = child;
			// Medals sit at the button's top left and locks at its bottom right, both at local z
			// 4.
			medal.transform.localPosition = new Vector3(-0.3f,0.3f,4);
			medal.transform.localScale = new Vector3(0.5f,0.55f,1);
			}
			else
				{
    	    	if(levelNum > maxLevel) lev = true;
				
				if(EncryptedPlayerPrefs.GetInt("SoundX",24315) == 72154) lev = false;
				if(lev)
					{
					GameObject lock1 = (GameObject)Instantiate(Resources.Load("Prefabs/Lock"));
					lock1.transform.parent = child;
					lock1.transform.localPosition = new Vector3(0.35f,-0.25f,4);
					lock1.transform.localScale = new Vector3(0.5f,0.75f,1);
					}
				else lev = true;
				}
    		}
		}
	}
if(m == 2)
	{
        GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(false);
	GameObject.Find("Menu3").SetActiveRecursively(false);
	GameObject.Find("Menu1").SetActiveRecursively(false);
	GameObject.Find("Menu0").SetActiveRecursively(false);
	GameObject.Find("Menu4").SetActiveRecursively(false);
	GameObject.Find("Menu6").SetActiveRecursively(false);
	}
if(m == 3)
	{
        GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(false);
	GameObject.Find("Menu2").SetActiveRecursively(false);
	GameObject.Find("Menu1").SetActiveRecursively(false);
	GameObject.Find("Menu0").SetActiveRecursively(false);
	GameObject.Find("Menu4").SetActiveRecursively(false);
	GameObject.Find("Menu6").SetActiveRecursively(false);
	// Repaints the options page from saved prefs using the same colors: blue 0.51 when on, gray
	// when off. CMode 2 or 3 also hides B1Off.
	if(PlayerPrefs.GetInt("CMode") == 1)
		{
		Color c = GameObject.Find("B1").guiTexture.color;
		c.b = 0.51f;
		GameObject.Find("B1").guiTexture.color = c;
		if(PlayerPrefs.GetInt("BPos") == 1)
			{
			Color b11Color = GameObject.Find("B11").guiTexture.color;
			b11Color.b = 0.51f;
			GameObject.Find("B11").guiTexture.color = b11Color;
			}
		else GameObject.Find("B11").guiTexture.color = Color.gray;
		if(PlayerPrefs.GetInt("BPos") == 2)
			{
			Color b12Color = GameObject.Find("B12").guiTexture.color;
			b12Color.b = 0.51f;
			GameObject.Find("B12").guiTexture.color = b12Color;
			}
		else GameObject.Find("B12").guiTexture.color = Color.gray;
		}
	else GameObject.Find("B1").guiTexture.color = Color.gray;
	if(PlayerPrefs.GetInt("CMode") == 2)
		{
		Color c = GameObject.Find("B2").guiTexture.color;
		c.b = 0.51f;
		GameObject.Find("B2").guiTexture.color = c;
		GameObject.Find("B1Off").SetActiveRecursively(false);
		}
	else GameObject.Find("B2").guiTexture.color = Color.gray;
	
	if(PlayerPrefs.GetInt("CMode") == 3)
		{
		Color c = GameObject.Find("B3").guiTexture.color;
		c.b = 0.51f;
		GameObject.Find("B3").guiTexture.color = c;
		GameObject.Find("B1Off").SetActiveRecursively(false);
		}
	else GameObject.Find("B3").guiTexture.color = Color.gray;
	
	if(PlayerPrefs.GetInt("Sound") == 1)	//Sound
		{
		Color c = GameObject.Find("SB1").guiTexture.color;
		c.b = 0.51f;
		GameObject.Find("SB1").guiTexture.color = c;
		}
	else GameObject.Find("SB1").guiTexture.color = Color.gray;
	
	if(PlayerPrefs.GetInt("Explosion") == 1)	//Explosions
		{
		Color c = GameObject.Find("XB1").guiTexture.color;
		c.b = 0.51f;
		GameObject.Find("XB1").guiTexture.color = c;
		}
	else GameObject.Find("XB1").guiTexture.color = Color.gray;
	
	if(PlayerPrefs.GetInt("HideA") == 1)	//HideA
		{
		Color c = GameObject.Find("HB1").guiTexture.color;
		c.b = 0.51f;
		GameObject.Find("HB1").guiTexture.color = c;
		}
	else GameObject.Find("HB1").guiTexture.color = Color.gray;
	
	if(PlayerPrefs.GetInt("HideS") == 1)	//HideS
		{
		Color c = GameObject.Find("HB2").guiTexture.color;
		c.b = 0.51f;
		GameObject.Find("HB2").guiTexture.color = c;
		}
	else GameObject.Find("HB2").guiTexture.color = Color.gray;
	
	if(PlayerPrefs.GetInt("HideZ") == 1)	//HideZ
		{
		Color c = GameObject.Find("HB3").guiTexture.color;
		c.b = 0.51f;
		GameObject.Find("HB3").guiTexture.color = c;
		}
	else GameObject.Find("HB3").guiTexture.color = Color.gray;
	print(PlayerPrefs.GetInt("HideZ"));
	}
if(m == 4)
	{
        GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(false);
	GameObject.Find("Menu3").SetActiveRecursively(false);
	GameObject.Find("Menu1").SetActiveRecursively(false);
	GameObject.Find("Menu0").SetActiveRecursively(false);
	GameObject.Find("Menu2").SetActiveRecursively(false);
	GameObject.Find("Menu6").SetActiveRecursively(false);
	// TryIt is hidden when an encrypted value matches a fixed number.
	if(EncryptedPlayerPrefs.GetInt("SoundH",15234) == 51868) GameObject.Find("TryIt").SetActiveRecursively(false);
	Transform expert = GameObject.Find("ExpertMode").transform;
		
	// ExpertMode gets a lock unless an encrypted flag matches or level 20 has any medal.
	if(EncryptedPlayerPrefs.GetInt("SoundX",24315) != 72154 && PlayerPrefs.GetInt("Level"+"20"+"Medal") == 0)
		{
		GameObject lock1 = (GameObject)Instantiate(Resources.Load("Prefabs/Lock"));
		lock1.transform.parent = expert;
		lock1.transform.localPosition = new Vector3(0.35f,-0.25f,4);
		lock1.transform.localScale = new Vector3(0.5f/4,0.5175f,1);
		}
	}
// Uses the same open-then-lock rule as menu 1, but with ProLevel medal keys. Levels above 4 are
// also forced locked unless a second encrypted value matches.
if(m == 6)	//Pro
	{
        GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(false);
	GameObject.Find("Menu3").SetActiveRecursively(false);
	GameObject.Find("Menu1").SetActiveRecursively(false);
	GameObject.Find("Menu0").SetActiveRecursively(false);
	GameObject.Find("Menu2").SetActiveRecursively(false);
	GameObject.Find("Menu4").SetActiveRecursively(false);
	bool lev = false;
	for(int i=0;i<sliderNumberPro;i++)
		{
    	foreach(Transform child in GameObject.Find("Slider"+(i+1).ToString()).transform){
			string sliderName = child.name;
			int levelNum = int.Parse(sliderName.Substring(sliderName.Length - 2,2));
			int hasMedal = PlayerPrefs.GetInt("ProLevel"+(levelNum).ToString()+"Medal");
			if(hasMedal > 0)
			{
			GameObject medal = null;
			if(hasMedal == 1)
				medal = (GameObject)Instantiate(Resources.Load("Prefabs/Bronze"));
			
			if(hasMedal == 2)
				medal = (GameObject)Instantiate(Resources.Load("Prefabs/Silver"));
			
			if(hasMedal == 3)
				medal = (GameObject)Instantiate(Resources.Load("Prefabs/Gold"));
			
			medal.transform.parent = child;
			medal.transform.localPosition = new Vector3(-0.3f,0.3f,4);
			medal.transform.localScale = new Vector3(0.5f,0.55f,1);
			}
			else
				{
    	    	if(levelNum > maxLevel) lev = true;
				if(EncryptedPlayerPrefs.GetInt("SoundX",24315) == 72154) lev = false;
				if(levelNum > 4 && EncryptedPlayerPrefs.GetInt("SoundH",15234) != 51868) lev = true;
				if(lev)
					{
					GameObject lock1 = (GameObject)Instantiate(Resources.Load("Prefabs/Lock"));
					lock1.transform.parent = child;
					lock1.transform.localPosition = new Vector3(0.35f,-0.25f,4);
					lock1.transform.localScale = new Vector3(0.5f,0.75f,1);
					}
				else lev = true;
				}
    		}
		}
	}
}

/// <summary>
/// Positions come from Input.mousePosition for both mouse and touch. In a press of frames A, B and
/// C, frame A sets touchDown and touchDown2, and frame B clears touchDown. The first frame with no
/// input sets touchUp, and a tap also needs the press to last under 1 s and move under 20 px.
/// </summary>
public void TouchDetect(){
if(Input.touchCount <= 0 && Input.GetMouseButton(0) == false)
	{
	touchUp = false;
	if(touchDown2) touchUp = true;
	touchDown = false;
	touchDown2 = false;
	touchTap = false;
	}
// Clearing touchDown before the re-check keeps it true for only one frame per press.
if(Input.touchCount > 0 || Input.GetMouseButton(0) == true)
	{
	if(touchDown) touchDown = false;
	if(!touchDown2) {touchDown = true;touchDown2 = true;}
	touchLPos = Input.mousePosition;
	}
if(touchDown)
	{
	touchPos = Input.mousePosition;
	touchTime = Time.time;
	}
if(touchUp && (!(Time.time - touchTime >= 1)) && (!(Vector2.Distance(touchPos,touchLPos) >= 20)))
	{
	touchTap = true;
	}
}

/// <summary>
/// Values of 2 or more (such as 30 after unlocking) keep the popup closed. Setting 1 makes Update
/// send taps to DoGUIU31.
/// </summary>
public void Unlock31(){
if(PlayerPrefs.GetInt("Unlock31") < 2)
	{
	PlayerPrefs.SetInt("Unlock31",1);
	GameObject.Find("Messages").SetActiveRecursively(true);
	}
}

/// <summary>
/// Shows the unlock popup asking for a medal on the level before this one, so level 12 shows 11.
/// The current menu is saved in tMenu so cancelling can restore it.
/// </summary>
public void LevelLocked(int levelNum){
GameObject.Find("UnlockAllOn").SetActiveRecursively(true);
GameObject.Find("GUI Text2").guiText.text = "medal on level "+(levelNum - 1).ToString();
tMenu = Menu;
Menu = 5;
}

/// <summary>
/// Opens the pro popup, hides the ad banner and enters menu 5, unless an encrypted value matches.
/// </summary>
public void GetPro()
	{
	if(EncryptedPlayerPrefs.GetInt("SoundH",15234) != 51868)
		{
		GameObject.Find("GetProOn").SetActiveRecursively(true);
        (GameObject.Find("MobclixAndroidBanner").GetComponent(typeof(MobclixAndroidAdapter)) as MobclixAndroidAdapter).HideAd(true);
		tMenu = Menu;
		Menu = 5;
		}
	}

/// <summary>
/// Waits one second, then fills two labels. With pts at 0 they read 0 points and 1500 more needed.
/// </summary>
public IEnumerator SetTapjoyPoints()
	{
    yield return new WaitForSeconds(1);
    int pts = 0;
	if(pts == -1)
		{
		GameObject.Find("YouHave").guiText.text = "Failed to Connect to TapJoy";
		GameObject.Find("YouNeed").guiText.text = "";
		}
	else
		{
		GameObject.Find("YouHave").guiText.text = "You have "+pts+" Gnar Points.";
		GameObject.Find("YouNeed").guiText.text = "You need "+(1500 - pts).ToString()+" more Gnar Points to unlock pro.";
		}
	}
}
