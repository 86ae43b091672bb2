/*
 * Connects the level editor to a level-sharing web server for uploading, browsing and downloading
 * levels. Start checks the game version and gets or verifies a device id. Uploading passes through
 * checks, optional registration, a stats request and then a file post. Browsing pages server
 * listings into the shared current arrays, filters them by difficulty into filtered, scrolls the
 * menu, and rebuilds a chosen level in the scene. Update drives the share and download panels from
 * per-frame touch state, and most requests carry a Md5Sum hash of their parameters followed by
 * secretKey.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;
using System.IO;

[System.Serializable]
public class LevelSharer : MonoBehaviour
{

	/// <summary>
	/// Appended last in every Md5Sum call, so each request's hash depends on both its parameters
	/// and this value; changing it changes every hash sent.
	/// </summary>
	private string secretKey = "SECRET_KEY_PLACEHOLDER";
	
	// Server URLs
		
	public string addScoreUrl = "http://localhost/unity_test/addscore.php?"; // be sure to add a ? to your url
	public string highscoreUrl = "http://localhost/unity_test/display.php";
	/// <summary>
	/// Bases ending in ? have query parameters appended directly; the generated .txt addresses are
	/// fetched whole with no parameters.
	/// </summary>
	private string getIDUrl = "http://www.levelshare.example/Trials/Levels/getID.php?";
	private string checkIDUrl = "http://www.levelshare.example/Trials/Levels/checkID.php?";
	private string checkVersionUrl = "http://www.levelshare.example/Trials/Levels/checkVersion.php?";
	private string registerUrl = "http://www.levelshare.example/Trials/Levels/register.php?";
	private string uploadUrl = "http://www.levelshare.example/Trials/Levels/uploadStats.php?";
	private string uploadFUrl = "http://www.levelshare.example/Trials/Levels/uploadFile.php?";
	/// <summary>
	/// Starts out equal to the rated listing address; SelectMode overwrites it with getRDUrl,
	/// getDDUrl or getNDUrl when the mode changes.
	/// </summary>
	private string getDownloadUrl = "http://www.levelshare.example/Trials/Levels/getTopRatedDownloads.php?";
	private string getNDUrl = "http://www.levelshare.example/Trials/Levels/getNewDownloads.php?";
	private string getRDUrl = "http://www.levelshare.example/Trials/Levels/getTopRatedDownloads.php?";
	private string getDDUrl = "http://www.levelshare.example/Trials/Levels/getTopDDownloads.php?";
	private string getSDUrl = "http://www.levelshare.example/Trials/Levels/getSearchDownloads.php?";
	/// <summary>
	/// Source for the first 100 entries of the current mode; SelectMode swaps it together with
	/// getDownloadUrl.
	/// </summary>
	private string getDownload100Url = "http://www.levelshare.example/Trials/generated/TopRated.txt";
	private string getND100Url = "http://www.levelshare.example/Trials/generated/NewDownloads.txt";
	private string getRD100Url = "http://www.levelshare.example/Trials/generated/TopRated.txt";
	private string getDD100Url = "http://www.levelshare.example/Trials/generated/TopDownloaded.txt";
	private string levelDUrl ="http://www.levelshare.example/Trials/Levels/getLevelStats.php?";
	private string levelADUrl="http://www.levelshare.example/Trials/Levels/addOneDownload.php?";
	private string levelRUrl="http://www.levelshare.example/Trials/Levels/updateRating.php?";
	private string levelURUrl="http://www.levelshare.example/Trials/Levels/changeUpdateRating.php?";
	/// <summary>
	/// downloadAndRun appends the level name and .txt to this folder address.
	/// </summary>
	private string downloadUrl="http://www.levelshare.example/Trials/Levels/Uploads/";
	
	/// <summary>
	/// Set by getID or by a true reply to checkID; UploadLevel refuses to go on while it is false.
	/// </summary>
	private bool loggedIn = false;
	/// <summary>
	/// Gates all share-panel input in Update; ShareOnTime records when the panel or its message was
	/// shown, so dismissal waits at least one second.
	/// </summary>
	private bool ShareOn = false;
	private bool registerOn = false;
	private bool uploadOn = false;
	private bool downloadOn = false;
	/// <summary>
	/// True while downloadAndRun waits; escape clears it, and the finished download is then thrown
	/// away instead of loaded.
	/// </summary>
	private bool downloading = false;
	/// <summary>
	/// Recomputed on every OnGUI call from the active text field, so Submit only works while the
	/// current name is non-empty and passes CheckForProfanity.
	/// </summary>
	private bool canSubmit = false;
	/// <summary>
	/// Set when Submit starts sendLevel and cleared when the stats or file step ends.
	/// </summary>
	private bool submitting = false;
	private float ShareOnTime;
	
	
	/// <summary>
	/// Empty until checkID or sendRegistration fills it from the server reply; UploadLevel treats
	/// fewer than 2 characters as not registered.
	/// </summary>
	private string username = "";
	private string wantedUsername = "";
	private string tempPass = "";
	private string email ="";
	/// <summary>
	/// Typed in the upload panel; used both as the level name in the stats query and as the
	/// uploaded file name.
	/// </summary>
	private string levelName ="";
	private string levelName2 ="";
	private string levelName3 ="";
	/// <summary>
	/// bronze, silver and gold are filled by readyToUpload as invariant-culture strings, so they
	/// always use a dot as the decimal point.
	/// </summary>
	private string bronze  ="";
	private string silver  ="";
	private string gold  ="";
	/// <summary>
	/// Holds the main save text, a ? separator, and then the prop text; CreateFileToUpload builds
	/// it and sendLevelFile posts it.
	/// </summary>
	private string bigFC  ="";
	private string bigFCNew  ="";
	public bool fileUploaded =false;
	/// <summary>
	/// Also set after a successful upload, so the same tap-to-dismiss path in Update closes the
	/// panel once the success message has been shown.
	/// </summary>
	public bool UploadFailed = false;
	public bool levelStatsSuccess = false;
	/// <summary>
	/// Copied into the EMessage text every frame while the share panel is open.
	/// </summary>
	public string errorMSG = "";
	
	/// <summary>
	/// Written by TouchDetect. touchDown is true only on the first pressed frame, touchDown2 stays
	/// true while pressed, touchUp is true on the release frame, and touchTap is true on a release
	/// frame that counts as a tap.
	/// </summary>
	public bool touchDown = false;
	public bool touchDown2 = false;
	public bool touchUp = false;
	public bool touchTap = false;
	public float touchTime;
	public Vector2 touchPos;
	public Vector2 touchLPos;
	
	//Downloads
	//New
	public string[] levelNamesNew = new string[1000];
	/// <summary>
	/// The New, Rated and Downloads groups are per-mode caches filled only by SelectMode. Names and
	/// ratings hold 1000 slots, details hold 1001, and slot 0 is never used.
	/// </summary>
	public string[] levelRatingsNew = new string[1000];
	public int levelLoadedNew = 1;
	public LDetails[] LevelDetailsNew = new LDetails[1001];
	public bool moreLevelsNew = true;
	
	//Top Rated
	public string[] levelNamesRated = new string[1000];
	public string[] levelRatingsRated = new string[1000];
	public int levelLoadedRated = 1;
	public LDetails[] LevelDetailsRated = new LDetails[1001];
	public bool moreLevelsRated = true;
	
	//Most Downloads
	public string[] levelNamesDownloads = new string[1000];
	public string[] levelRatingsDownloads = new string[1000];
	public int levelLoadedDownloads = 1;
	public LDetails[] LevelDetailsDownloads = new LDetails[1001];
	public bool moreLevelsDownloads = true;
	
	//Current
	public string[] levelNames = new string[1000];
	public string[] levelRatings = new string[1000];
	/// <summary>
	/// Index of the next slot to fill in the current arrays; listing coroutines write from here and
	/// then advance it by the number of entries received.
	/// </summary>
	public int levelLoaded = 1;
	public LDetails[] LevelDetails = new LDetails[1001];
	
	/// <summary>
	/// One past the last used slot in filtered, that is the number of visible rows plus one; it
	/// sets the scroll limits and triggers paging in Update.
	/// </summary>
	public int flevelLoaded=1;
	
	/// <summary>
	/// Labels indexed by the value difficultyCalc returns, 0 to 6.
	/// </summary>
	public string[] difNames = new string[7];
	/// <summary>
	/// Compared with flevelLoaded in Update: once fewer than 7 filtered rows lie beyond it, another
	/// page is requested.
	/// </summary>
	public int currentLevel =0;
	public int currentLevelMenu =0;
	public int prevCL =0;
	public float prevCLTime =0;
	/// <summary>
	/// Number of prefab slots LoadDownloadedLevel clears and walks; it must not exceed the 40-entry
	/// prefab arrays.
	/// </summary>
	public int Asize = 40;
	/// <summary>
	/// LoadDownloadedLevel sets this to LOn or LOp, destroys its children and parents each new
	/// object under it.
	/// </summary>
	public GameObject LO;
	public GameObject LOn;
	public GameObject LOp;
	private string[] prefabnames = new string[40];
	private string[] prefabpositions = new string[40];
	private string[] prefabrotations = new string[40];
	/// <summary>
	/// Set from Screen.height in Start; SlideMenu divides pixel distances by it to get menu units.
	/// </summary>
	private int h;
	/// <summary>
	/// 1 loads the getRD addresses, 2 the getDD addresses, 3 the getND addresses, and 4 is search,
	/// which has no cache and no paging.
	/// </summary>
	public int currentMode = 1;
	public bool searching = false;
	/// <summary>
	/// searchTerm2 keeps the last term searched, so OnGUI starts a new search only when the typed
	/// text changes.
	/// </summary>
	public string searchTerm ="";
	public string searchTerm2 ="";
	/// <summary>
	/// cantConnect starts true and is cleared only when the version reply begins with true or
	/// false. The menus use the pair to tell "could not connect" from "out of date".
	/// </summary>
	public bool versionGood = false;
	public bool cantConnect = true;
	/// <summary>
	/// Toggled by pressDifButton with indices 1 to 6 and read by levelDifFilter at the index
	/// difficultyCalc returns; a level is listed only when that entry is true.
	/// </summary>
	public bool[] D1= new bool[6];
	/// <summary>
	/// Maps a visible row number to an index in LevelDetails; 999 marks an unused row.
	/// </summary>
	public int[] filtered = new int[1000];
	public float downloadMenuPos =0;
	/// <summary>
	/// True while a listing or search request is in flight, so Update and OnGUI do not start an
	/// overlapping one.
	/// </summary>
	public bool gettingMenu = false;
	/// <summary>
	/// Cleared when the server returns a short page; this stops paging and turns on the tighter
	/// end-of-list scroll clamp.
	/// </summary>
	public bool moreLevels = true;
	/// <summary>
	/// setLevelDetails fetches details from the server at most once every 3 seconds, using this
	/// timestamp.
	/// </summary>
	public float detailsTime =0;
	
	/// <summary>
	/// Pointer y and time from the previous scrolling frame; the momentum step uses lfTime as the
	/// start of its time slice.
	/// </summary>
	public int lfPosx;
	public float lfTime;
	/// <summary>
	/// Menu y captured when the press begins; the drag offset is measured from it.
	/// </summary>
	public float slidePos;
	/// <summary>
	/// Pixels per second from the last flick; it shrinks by 5% each frame until it falls within
	/// 0.001 of zero.
	/// </summary>
	public float scrollVelocity;
	
	/// <summary>
	/// Lowercase substrings; CheckForProfanity rejects any name that contains one of them anywhere.
	/// </summary>
	private string[] keywords = new string[] {
		"anal", "anus", "arse", "ballsack", "bastard", "bitch", "biatch", "blowjob", "blow job", "bollock",
		"bollok", "boner", "boob", "butt", "clit", "cock", "coon", "crap", "cunt", "dick",
		"dildo", "dyke", "fag", "feck", "fellat", "felching", "fuck", "f u c k", "fudgepacker", "fudge packer",
		"flange", "homo", "jerk", "knob", "labia", "muff", "nigger", "nigga", "penis", "piss",
		"poop", "prick", "pube", "pussy", "queer", "scrotum", "sex", "shit", "s hit", "sh1t",
		"slut", "smegma", "spunk", "tit", "tosser", "turd", "twat", "vagina", "wank", "whore"
	};
	
	/// <summary>
	/// Waits one frame, then does network work only when PlayerPrefs Mode is 2 or 3. checkVersion
	/// runs alongside the id step: getID when no aid is stored (the default -1 comes back),
	/// otherwise checkID.
	/// </summary>
	public IEnumerator Start () {
	h = Screen.height;
		prevCLTime = Time.realtimeSinceStartup;
		yield return 1;
		if(PlayerPrefs.GetInt("Mode") == 2 || PlayerPrefs.GetInt("Mode") == 3){
			StartCoroutine(checkVersion());
			if(EncryptedPlayerPrefs.GetFloat("aid",-1) == -1)
				StartCoroutine(getID());
			else
				StartCoroutine(checkID());
		}
	}
	
/// <summary>
/// Polls two independent panels each frame. The share panel handles dismissing messages and the
/// register/upload Cancel and Submit buttons. The download panel handles difficulty buttons,
/// scrolling, the Download button, paging and escape.
/// </summary>
public void Update (){
		
		if (ShareOn){
			TouchDetect();
			// Mirrors errorMSG every frame, so any coroutine can change the message just by
			// setting the field.
			GameObject.Find("EMessage").guiText.text = errorMSG;
			if (UploadFailed == true){
				// The one-second guard keeps a tap or key press right after the panel opens from
				// dismissing the message at once.
				if (ShareOnTime + 1 < Time.realtimeSinceStartup){
					if (touchTap == true || Input.GetKeyDown("escape") || Input.GetKeyDown(KeyCode.Return)){
						GameObject.Find("ShareOff").SetActiveRecursively(false);
						ShareOn = false;
						UploadFailed = false;
						// Hands control back to the Pause2 menu after closing the panel.
						Camera.main.GetComponent<Pause2>().Menu = 1;
					}
				}
			}
			// touchLPos keeps the release position on the tap frame, because TouchDetect resets it
			// only on the idle frame after; HitTest therefore checks where the finger was lifted.
			var pos = touchLPos;
			if (registerOn == true){
				if (touchTap == true){
					if (GameObject.Find("Cancel")){
						if (GameObject.Find("Cancel").guiTexture.HitTest(pos)){
							GameObject.Find("ShareOff").SetActiveRecursively(false);
							ShareOn = false;
							UploadFailed = false;
							registerOn = false;
							Camera.main.GetComponent<Pause2>().Menu = 1;
						}
					}
					if (GameObject.Find("Submit")){
						if (GameObject.Find("Submit").guiTexture.HitTest(pos)){
							// canSubmit was computed by OnGUI from the registration name field.
							if (canSubmit == true){
								StartCoroutine(sendRegistration());
							}
						}
					}
				}
			}
			if (uploadOn == true){
				if (touchTap == true){
					if (GameObject.Find("Cancel")){
						if (GameObject.Find("Cancel").guiTexture.HitTest(pos)){
							GameObject.Find("ShareOff").SetActiveRecursively(false);
							ShareOn = false;
							UploadFailed = false;
							registerOn = false;
							uploadOn = false;
							Camera.main.GetComponent<Pause2>().Menu = 1;
						}
					}
					if (GameObject.Find("Submit")){
						if (GameObject.Find("Submit").guiTexture.HitTest(pos)){
							if (canSubmit == true){
								// sendLevel runs the stats request first and posts the file only
								// when the stats request succeeds.
								submitting = true;
								StartCoroutine(sendLevel());
							}
						}
					}
				}
			}
		}
			
		if (downloadOn){
			Vector2 pos;
			// Until checkVersion has succeeded, only the escape handling below runs; the menu
			// takes no taps and does not scroll.
			if (versionGood == true){
				TouchDetect();
				pos = touchLPos;
				if (touchTap == true){
					// Buttons are named BD1 to BD6, matching the D1 indices that pressDifButton
					// toggles.
					for (var j = 1; j < 7; j++) {
					if (GameObject.Find("BD"+j)){
						if (GameObject.Find("BD"+j).guiTexture.HitTest(pos)){
							pressDifButton(j);
							}
						}
					}
				}
				SlideMenu();
				if (GameObject.Find("Download")){
					if (touchTap == true){
						if (GameObject.Find("Download").guiTexture.HitTest(pos)){
							// An alpha of 0 on LoadingLevel means no download is running; setting
							// it to 0.5 shows the indicator and blocks repeated taps until it is
							// reset to 0.
							if (GameObject.Find("LoadingLevel").guiTexture.color.a == 0){
								GameObject.Find("LoadingLevel").guiTexture.color = new Color(GameObject.Find("LoadingLevel").guiTexture.color.r,GameObject.Find("LoadingLevel").guiTexture.color.g,GameObject.Find("LoadingLevel").guiTexture.color.b,0.5f);
								StartCoroutine(downloadAndRun(GameObject.Find("Level Name").guiText.text));		
							}
						}
					}
				}
	
				// Lazy paging: ask for more entries when fewer than 7 filtered rows lie past
				// currentLevel, capacity remains below 980, and the mode is not search. It also
				// waits at least 0.5 s since the last request, no request may be in flight, and
				// the server must not have sent a short page.
				if (flevelLoaded < currentLevel + 7 && levelLoaded < 980 && currentMode != 4){
					if (prevCLTime + 0.5f < Time.realtimeSinceStartup){
						if (gettingMenu == false){
							if (moreLevels){
								prevCLTime = Time.realtimeSinceStartup;
								StartCoroutine(setDownloadMenu());
							}
						}
					}
				}
			}
			
			// Escape or Return first cancels a running download. If no downloaded level has been
			// set yet, it removes the banner and loads scene 0; otherwise it closes the download
			// menu.
			if (Input.GetKeyDown("escape") || Input.GetKeyDown(KeyCode.Return)){
				if (downloading){
					downloading = false;
					GameObject.Find("LoadingLevel").guiTexture.color = new Color(GameObject.Find("LoadingLevel").guiTexture.color.r,GameObject.Find("LoadingLevel").guiTexture.color.g,GameObject.Find("LoadingLevel").guiTexture.color.b,0);
				}
				else if (PlayerPrefs.GetString("CurrentLevel") == "Download_Not_Set_Yet"){
					MobclixAndroidAdapter.destroyBanner();
					Application.LoadLevel(0);
				}
				else{
					turnDownloadMenuOff();
				}
			}
		}
}

/// <summary>
/// Rebuilds filtered from scratch: every row is reset to 999, then each loaded entry from 1 to
/// levelLoaded-1 with non-null totalDownloads whose difficulty is enabled in D1 is appended. For
/// example, with entries 1 to 4 where only 2 and 4 pass, filtered[1]=2, filtered[2]=4 and
/// flevelLoaded=3.
/// </summary>
public void levelDifFilter(){
		for (var i = 1; i < 1000; i++) {
			filtered[i] = 999;
		}
		
		var j = 1;
		flevelLoaded =1;
		
		for (var i = 1; i < levelLoaded; i++) {
		
			if (LevelDetails[i].totalDownloads != null){
				print(LevelDetails[i].totalRatings);
				if (D1[difficultyCalc(float.Parse(LevelDetails[i].totalDownloads),float.Parse(LevelDetails[i].totalRatings))] == true){
					filtered[j] = i;
					j++;
				}
			}
			flevelLoaded = j;
		}
}

/// <summary>
/// Hashes the password with a fixed suffix; sendRegistration sends the result as tid and stores it
/// in place of the random tid.
/// </summary>
public string encryptPass(string pass) {
   
return Md5Script.Md5Sum(pass+"PASSWORD_SALT_PLACEHOLDER");
}

/// <summary>
/// Toggles one difficulty filter and tints its button: the blue channel is set to 0.51 when on, and
/// the button turns gray when off. It then refilters, returns the menu to the top and tells the
/// menu children to redraw.
/// </summary>
public void pressDifButton(int difNum) {
		D1[difNum] = !D1[difNum];
		var buttonColor = GameObject.Find("BD"+difNum).guiTexture.color;
        buttonColor.b = 0.51f;
        GameObject.Find("BD"+difNum).guiTexture.color = buttonColor;
		
		if (D1[difNum]==false){
		GameObject.Find("BD"+difNum).guiTexture.color = Color.gray;
		}
		levelDifFilter();
		
	    var curPos = GameObject.Find("DownloadMenu").transform.position;
		curPos.y = 0;
		GameObject.Find("DownloadMenu").transform.position = curPos;
		
		slidePos = 0;
		
		// ResetMenuToUnset is broadcast so every row under DownloadMenu refreshes from the newly
		// filtered arrays.
		GameObject.Find("DownloadMenu").BroadcastMessage("ResetMenuToUnset");
}

/// <summary>
/// Switches the listing. For a different mode it saves the current arrays into the old mode's
/// cache, clears them, restores the new mode's cache and swaps both listing addresses, so pages
/// already loaded survive a mode change. Mode 4 instead shows a search prompt with paging off.
/// </summary>
public void SelectMode(int dMode) {
		Debug.Log("dMode "+dMode);
		Debug.Log("cMode "+currentMode);
		
		
		if (dMode != currentMode){
		
			//save current mode
			if (currentMode == 1){
				for (var i = 1; i < 1000; i++) {
					levelNamesRated[i] = levelNames[i];
					levelRatingsRated[i] = levelRatings[i];
					if (i < 1001)
						LevelDetailsRated[i] = LevelDetails[i];
					// Each copy stops at the first empty name by pushing i to 1000, so only the
					// filled prefix is copied and later slots keep their earlier contents.
					if (levelNames[i].Length < 1)
						i = 1000;			
				}
				levelLoadedRated = levelLoaded;
				moreLevelsRated = moreLevels;
			}
			if (currentMode == 2){
				for (var i = 1; i < 1000; i++) {
					levelNamesDownloads[i] = levelNames[i];
					levelRatingsDownloads[i] = levelRatings[i];
					if (i < 1001)
						LevelDetailsDownloads[i] = LevelDetails[i];
					if (levelNames[i].Length < 1)
						i = 1000;			
				}
				levelLoadedDownloads = levelLoaded;
				moreLevelsDownloads = moreLevels;
			}
			if (currentMode == 3){
				for (var i = 1; i < 1000; i++) {
					levelNamesNew[i] = levelNames[i];
					levelRatingsNew[i] = levelRatings[i];
					if (i < 1001)
						LevelDetailsNew[i] = LevelDetails[i];
					if (levelNames[i].Length < 1)
						i = 1000;			
				}
				levelLoadedNew = levelLoaded;
				moreLevelsNew = moreLevels;
			}
		//Clear Download Menu
		for (var i = 1; i < 1000; i++) {
			// Clears the current arrays with fresh empty LDetails before the new mode's cache is
			// copied in.
			levelNames[i] = "";
			levelRatings[i] = "";
			if (i < 1001)
				LevelDetails[i] = new LDetails( "", "", "", "", "", "" );
		}
		// Reset here; modes 1 to 3 then restore their own count, and mode 4 sets it to 1 below.
		levelLoaded = 0;	
		
		//load new mode
		if (dMode == 1){
			for (var i = 1; i < 1000; i++) {
					levelNames[i] = levelNamesRated[i];
					levelRatings[i] = levelRatingsRated[i];
					if (i < 1001)
						LevelDetails[i] = LevelDetailsRated[i];
					if (levelNamesRated[i].Length < 1)
						i = 1000;			
				}
			levelLoaded = levelLoadedRated;
			getDownloadUrl = getRDUrl;
			getDownload100Url = getRD100Url;
			moreLevels = moreLevelsRated;
		}
		if (dMode == 2){
			for (var i = 1; i < 1000; i++) {
					levelNames[i] = levelNamesDownloads[i];
					levelRatings[i] = levelRatingsDownloads[i];
					if (i < 1001)
						LevelDetails[i] = LevelDetailsDownloads[i];
					if (levelNamesDownloads[i].Length < 1)
						i = 1000;			
				}
			levelLoaded = levelLoadedDownloads;
			getDownloadUrl = getDDUrl;
			getDownload100Url = getDD100Url;
			moreLevels = moreLevelsDownloads;
		}
		if (dMode == 3){
			for (var i = 1; i < 1000; i++) {
					levelNames[i] = levelNamesNew[i];
					levelRatings[i] = levelRatingsNew[i];
					if (i < 1001)
						LevelDetails[i] = LevelDetailsNew[i];
					if (levelNamesNew[i].Length < 1)
						i = 1000;			
				}
			levelLoaded = levelLoadedNew;
			getDownloadUrl = getNDUrl;
			getDownload100Url = getND100Url;
			moreLevels = moreLevelsNew;
		}
		currentMode = dMode;
		levelDifFilter();
		
	    var curPos = GameObject.Find("DownloadMenu").transform.position;
		curPos.y = 0;
		GameObject.Find("DownloadMenu").transform.position = curPos;
		
		slidePos = 0;
		
		GameObject.Find("DownloadMenu").BroadcastMessage("ResetMenuToUnset");
		}
		// Reset on every call, so only mode 4 leaves the OnGUI search field showing.
		searching = false;
		// Search mode fills rows 1 to 99 with N placeholders and makes row 1 the prompt.
		// levelLoaded is set to 1 so DoSearch writes results from row 1, paging is switched off,
		// and filtered[1]=1 keeps the prompt row visible.
		if (dMode == 4){
			for (var i = 1; i < 100; i++) {
					levelNames[i] = "N";
					levelRatings[i] = "N";			
				}
			levelNames[1] = "Enter Search Here";
			searchTerm2 = "";
			searching = true;
			
			levelLoaded = 1;
			moreLevels = false;
			filtered[1] = 1;
			
	     	var curPos = GameObject.Find("DownloadMenu").transform.position;
			curPos.y = 0;
			GameObject.Find("DownloadMenu").transform.position = curPos;
			
			slidePos = 0;
			
			GameObject.Find("DownloadMenu").BroadcastMessage("ResetMenuToUnset");
		}
}

//##########################################
//#																					       #
//#				       ID			   ###############   #
//#																					       #
//##########################################

public IEnumerator getID() {
		// Creates a random tid from cryptographic bytes and stores it before the request, so
		// checkID can resend it later. The reply text is stored as the numeric aid.
		var randObj = new System.Security.Cryptography.RNGCryptoServiceProvider();
		byte[] randBytes = new byte[4];
		randObj.GetBytes(randBytes);
		// The unsigned value mod 30000, plus 10000, gives 10000 to 39999; for example 65000 %
		// 30000 = 5000, which gives tid 15000.
		string tid = (10000 + (int)(System.BitConverter.ToUInt32(randBytes, 0) % 30000)).ToString();
		EncryptedPlayerPrefs.SetString("tid",tid);
		var hash = Md5Script.Md5Sum(tid + secretKey );
		var getID_url = getIDUrl + "tid=" + tid + "&hash=" + hash;
		WWW id_post = new WWW(getID_url);
		yield return id_post; // Wait until the download is done
		if(!string.IsNullOrEmpty(id_post.error)) {
			Debug.Log("There was an error getting an id: " + id_post.error);
		} else {
			Debug.Log("no error");
			Debug.Log(id_post.text);
			EncryptedPlayerPrefs.SetFloat("aid", float.Parse(id_post.text));
			loggedIn = true;
		}
		
		}

/// <summary>
/// Resends the stored tid and aid. A reply of true/name logs the user in with that name, false asks
/// for a new id through getID, and any other reply leaves loggedIn false.
/// </summary>
public IEnumerator checkID() {

		string tid = EncryptedPlayerPrefs.GetString("tid","-1");
		float aid = EncryptedPlayerPrefs.GetFloat("aid",-1);
		var hash = Md5Script.Md5Sum(tid + secretKey );
		var checkID_url = checkIDUrl + "tid=" + tid + "&aid=" + aid + "&hash=" + hash;
		WWW id_post = new WWW(checkID_url);
		yield return id_post; // Wait until the download is done
		if(!string.IsNullOrEmpty(id_post.error)) {
			Debug.Log("There was an error getting an id: " + id_post.error);
		} else {
			// "/"[0] is the '/' character, so the reply is split into fields on slashes; the first
			// field is the status word.
			string[] idText = id_post.text.Split("/"[0]);
			
			if (idText[0] == "true"){
				username = idText[1];
				Debug.Log("Logged in user:" + username);
				loggedIn = true;
			} else {
				Debug.Log(id_post.text);
				loggedIn = false;
				if (idText[0] == "false"){
					StartCoroutine(getID());							
				}
			}
		}
		
		}
		
		
/// <summary>
/// Sends a fixed version string. A reply starting with true marks the version good, and false means
/// the server answered but rejected the version. A transport error leaves cantConnect true, so the
/// menus report a connection problem instead.
/// </summary>
public IEnumerator checkVersion() {
		
		string ver = "f1.3.5";
		var hash = Md5Script.Md5Sum(ver + secretKey );
		var checkVersion_url = checkVersionUrl + "version=" + ver + "&hash=" + hash;
		WWW version_post = new WWW(checkVersion_url);
		yield return version_post; // Wait until the download is done
		if(!string.IsNullOrEmpty(version_post.error)) {
			Debug.Log("There was an error getting the version number: " + version_post.error);
		} else {
			string[] versionText = version_post.text.Split("/"[0]);
			
			if (versionText[0] == "true"){
				Debug.Log("Version:" + versionText[1]);
				versionGood = true;
				cantConnect = false;
			} else {
				if (versionText[0] == "false"){
					cantConnect = false;
				}
				Debug.Log(version_post.text);
			}
		}
		
		}

//##########################################
//#																					       #
//#				      Upload			   ###############   #
//#																					       #
//##########################################

public bool checkLevel(){

	// Sets errorMSG for the first failing rule and returns true only when the level is saved and
	// its best time is between 10 and 180 seconds. For example, a best time of 9.5 fails as too
	// short.
	var reason = 1;

	if (checkIfSaved() == false){
		reason = 0;
		errorMSG = "ERROR: Level Not Saved.";
	}
	else{
		// 99999 is the default returned when no best time has been stored for this level, meaning
		// it has never been finished.
		var bestTime = EncryptedPlayerPrefs.GetFloat(PlayerPrefs.GetString("CurrentLevel")+"bestH",99999);
		if (bestTime == 99999){
			reason = 0;
			errorMSG = "ERROR: No time set, play the level to set a time.";
		}
		else if (bestTime > 180){
			reason = 0;
			errorMSG = "ERROR: Level too long, Max time: 180 seconds.";
		}
		else if (bestTime < 10){
			reason = 0;
			errorMSG = "ERROR: Level too short, Min time: 10 seconds.";
		}
		else
			errorMSG = "";
	}
		
	return (reason == 1);
}

public bool checkIfSaved(){
	
	// Saved means the level editor reports no unsaved change.
	return !Camera.main.GetComponent<LevelBuildGUI>().levelChanged;
}

/// <summary>
/// Opens the share panel with both sub-panels hidden and runs the checks in order: version, level
/// rules, login, registration (username shorter than 2), otherwise the upload form. A failed check
/// sets UploadFailed, so Update shows errorMSG until the user taps after one second.
/// </summary>
public void UploadLevel() {
	GameObject.Find("ShareOn").SetActiveRecursively(true);
	GameObject.Find("RegisterPanel").SetActiveRecursively(false);
	GameObject.Find("UploadPanel").SetActiveRecursively(false);
	fileUploaded = false;
	ShareOn = true;
	ShareOnTime = Time.realtimeSinceStartup;
	if (versionGood == false){
		UploadFailed = true;
		if (cantConnect)
			errorMSG = "Could not connect to Server. Please Try again later.";
		else
			errorMSG = "Game version out of date. Please Download an Update.";
	}else if (checkLevel() == false)
		UploadFailed = true;
	else if (loggedIn == false){
		UploadFailed = true;
		errorMSG = "Login Failed, please try again later.";
	}else if (username.Length < 2)
		registerUser();
	else readyToUpload();
	}

/// <summary>
/// With registerOn set, OnGUI draws the name, password and email fields and Update handles Cancel
/// and Submit.
/// </summary>
public void registerUser() {
	GameObject.Find("ShareOn").SetActiveRecursively(true);
	GameObject.Find("UploadPanel").SetActiveRecursively(false);
	registerOn = true;
	}
	
public IEnumerator sendRegistration(){

		// The hashed password becomes the new tid: it is sent here and, on success, stored, so
		// later checkID calls send it.
		string tid = encryptPass(tempPass);
		float aid = EncryptedPlayerPrefs.GetFloat("aid",-1);
		// The hash covers tid, username, aid and email; the query escapes username and email but
		// sends tid and aid as they are.
		var hash = Md5Script.Md5Sum(tid + wantedUsername + aid + email + secretKey );
		var register_url = registerUrl + "tid=" + tid + "&username2=" + System.Uri.EscapeDataString(wantedUsername) + "&aid=" + aid + "&email=" + System.Uri.EscapeDataString(email) + "&hash=" + hash;
		WWW register_post = new WWW(register_url);
		yield return register_post; // Wait until the download is done
		if(!string.IsNullOrEmpty(register_post.error)) {
			Debug.Log("There was an error registering the account: " + register_post.error);
		} else {
			// A reply of true/name stores the name and goes straight to the upload form. Any other
			// reply shows its second field in a name-taken message.
			string[] registerText = register_post.text.Split("/"[0]);
			if (registerText[0] == "true"){
				username = registerText[1];
				Debug.Log("Registered user:" + username);
				EncryptedPlayerPrefs.SetString("tid",tid);
				registerOn = false;
				readyToUpload();
			} else {
				Debug.Log(register_post.text);
				GameObject.Find("ErrorMessage").guiText.text = registerText[1] + " taken, please select a different username.";
									
			}
		}
		

}

/// <summary>
/// Yielding on the started coroutine waits until sendLevelStats has finished. The file is posted
/// only when the stats row was accepted; otherwise submitting is cleared here.
/// </summary>
public IEnumerator sendLevel(){
		Debug.Log("Uploading Stats");
	
		yield return StartCoroutine(sendLevelStats());
		
		Debug.Log("Uploading Stats Finished");
		if (levelStatsSuccess){
			Debug.Log("Uploading Level");
			StartCoroutine(sendLevelFile());
		}else
			submitting = false;
}

public IEnumerator sendLevelFile(){

	fileUploaded = false;
	// Builds bigFC from the saved level files; the post below sends that string, not Upload.txt.
	CreateFileToUpload();

	var form = new WWWForm();
	form.AddField("name", "test"+".txt");
	// The file part is named after the typed level name, while the separate name field is a
	// constant.
	form.AddBinaryData("file",System.Text.Encoding.UTF8.GetBytes(bigFC), levelName+".txt", "text/plain");

	var upload = new WWW(uploadFUrl, form);
	yield return upload;    
	if(!string.IsNullOrEmpty(upload.error)) {
		print( "Error submitting Level: " + upload.error );
	} else {
		print( "data was successfully posted!" + upload.text);
		// This reply separates its fields with ? rather than /; success means the second field is
		// true.
		string[] replyText = upload.text.Split("?"[0]);
			if (replyText[1] == "true"){
				fileUploaded = true;
				uploadOn = false;
				GameObject.Find("UploadPanel").SetActiveRecursively(false);
				errorMSG = "Level Uploaded Successfully.";
				ShareOnTime = Time.realtimeSinceStartup;
				// UploadFailed and a fresh ShareOnTime reuse the message-dismiss path in Update to
				// show the success text.
				UploadFailed = true;
			}
	}
	// Cleared whether the post succeeded, failed or was refused.
	submitting = false;
}

/// <summary>
/// Sends the level name, aid, username and the three medal times in the query. A reply of true/...
/// marks success, and false/name shows a name-taken message.
/// </summary>
public IEnumerator sendLevelStats() {
		float aid = EncryptedPlayerPrefs.GetFloat("aid",-1);
		
		var hash = Md5Script.Md5Sum(levelName + aid + bronze + silver + gold + secretKey );
		var upload_url = uploadUrl + "levelName=" + levelName + "&aid=" + aid + "&username=" + username + "&bronze=" + bronze + "&silver=" + silver + "&gold=" + gold + "&hash=" + hash;
		// Reset before the request, so a transport error also leaves it false and sendLevel does
		// not post the file.
		levelStatsSuccess = false;
		WWW stats_post = new WWW(upload_url);
		yield return stats_post; // Wait until the download is done
		if(!string.IsNullOrEmpty(stats_post.error)) {
			Debug.Log("There was an error Uploading: " + stats_post.error);
		} else {
			string[] statsText = stats_post.text.Split("/"[0]);
			if (statsText[0] == "true"){
				Debug.Log("Level Stats Uploaded:" + statsText[1]);
				levelStatsSuccess = true;
			} else {
				Debug.Log(stats_post.text);
				if (statsText[0] == "false"){
					GameObject.Find("ErrorMessage").guiText.text = statsText[1] + " taken, please select a different Level Name.";								
				}
				levelStatsSuccess = false;
			}
		}
		
}

/// <summary>
/// Switches from the registration panel to the upload form and derives the medal times from the
/// best time: gold is 1×, silver 1.5×, bronze 2.5×. For a 40 s best this gives 40, 60 and 100.
/// </summary>
public void readyToUpload() {
		registerOn = false;
		GameObject.Find("ShareOn").SetActiveRecursively(true);
		GameObject.Find("RegisterPanel").SetActiveRecursively(false);
		uploadOn = true;

		gold = EncryptedPlayerPrefs.GetFloat(PlayerPrefs.GetString("CurrentLevel")+"bestH",99999).ToString(CultureInfo.InvariantCulture);
		silver = (EncryptedPlayerPrefs.GetFloat(PlayerPrefs.GetString("CurrentLevel")+"bestH",99999)*1.5f).ToString(CultureInfo.InvariantCulture);
		bronze = (EncryptedPlayerPrefs.GetFloat(PlayerPrefs.GetString("CurrentLevel")+"bestH",99999)*2.5f).ToString(CultureInfo.InvariantCulture);
		errorMSG = "";
}

/// <summary>
/// Runs once per frame and treats touch and mouse button 0 alike, reading the pointer from
/// Input.mousePosition. A tap is a release within 1 s of the press and within 20 pixels of where it
/// began; for example, a press at (100,200) released at (110,205) after 0.3 s is about 11 pixels
/// away and counts as a tap.
/// </summary>
public void TouchDetect(){
	// Idle frame. On the frame right after a release touchUp is set and touchLPos is kept; on the
	// next idle frame everything clears.
	if (Input.touchCount <= 0 && !Input.GetMouseButton(0)){
		touchUp = false;
		if (touchDown2 == true)
			touchUp = true;
		touchDown = false;
		touchDown2 = false;
		touchTap = false;
		// Moves the last position off screen, so HitTest on a stale position cannot match a
		// button.
		if (touchUp == false)
			touchLPos = new Vector2(-10,-10);
	}
	// Pressed frame: touchDown is true only on the first frame, because later frames clear it
	// while touchDown2 stays set.
	if (Input.touchCount > 0 || Input.GetMouseButton(0)){
		if (touchDown)
			touchDown = false;
		if (!touchDown2){
			touchDown = true;
			touchDown2 = true;
		}
		
		touchLPos = Input.mousePosition;
	}
	
	if (touchDown == true){
		touchPos = Input.mousePosition;
		touchTime = Time.realtimeSinceStartup;
	}
	if (touchUp == true){
		// touchTime and touchPos are recorded only on the first pressed frame, so both the
		// duration and the distance are measured from the start of the press.
		if (Time.realtimeSinceStartup - touchTime < 1){
			if (Vector2.Distance(touchPos, touchLPos) < 20){
				touchTap = true;
			}
		}
	}
}

/// <summary>
/// Reads LevelSave plus the BLevel number, and the same name with a p suffix, from
/// persistentDataPath. It joins them with ? into bigFC and writes a copy to Upload.txt.
/// StreamReader throws if either save file is missing.
/// </summary>
public void CreateFileToUpload(){
	Debug.Log("Create Upload");
	//Read File to String
	var saveName = "LevelSave"+PlayerPrefs.GetInt("BLevel");
	
	StreamReader SReader = new StreamReader((Application.persistentDataPath + "/" + saveName + ".txt")); 
	string mainText = SReader.ReadToEnd();
	SReader.Close();
	
	StreamReader SReaderp = new StreamReader((Application.persistentDataPath + "/" + saveName + "p.txt")); 
	string pText = SReaderp.ReadToEnd();
	SReaderp.Close();
	
	// The ? separator is what LoadDownloadedLevel splits on when the level is downloaded again.
	bigFC = mainText + "?" + pText;
	
	//createFile
	var newFileToUpload = Application.persistentDataPath + "/" + "Upload" + ".txt";
	StreamWriter streamWriter = File.CreateText(newFileToUpload);
	streamWriter.WriteLine( bigFC );
	streamWriter.Close();
}

//##########################################
//#																					       #
//#				    Downloads			   ###############   #
//#																					       #
//##########################################

public void LoadDownloadedLevel(string level){
	//only use in Download Mode
		//Save file:

		string[] levelParts = level.Split("?"[0]);
			
		// The downloaded text is split at ?: the part after it is written to Downloadp.txt for
		// LevelBuildGUI to load, and the part before it describes the prefabs.
		var pathP = Application.persistentDataPath + "/" + "Download" +"p"+ ".txt";
		StreamWriter streamWriter = File.CreateText(pathP);
		streamWriter.WriteLine(levelParts[1]);
		streamWriter.Close();
		
		string ends = "";
		if (ends == "p")
			LO = LOp;
		else
			LO = LOn;
		
		// Clears every slot so rows not filled by this level stay empty.
		for (var i = 0; i < Asize; i++) {
			prefabnames[i] =  "";
			prefabpositions[i] =  "";
			prefabrotations[i] =  "";
			}
		
		string prefabText = levelParts[0];
		
		// Prefab text comes in groups of three lines: prefab name, slash-separated positions and
		// slash-separated rotations. lines.Length/3 drops any incomplete final group; for example,
		// 7 lines give 2 groups.
		if (prefabText != ""){
		string[] lines = prefabText.Split("\n"[0]);
		for (var i = 0; i < lines.Length/3; i++) {
			prefabnames[i] =  lines[0+(3*i)];
			prefabpositions[i] =  lines[1+(3*i)];
			prefabrotations[i] =  lines[2+(3*i)];
		}
		
		
		
	    //destroy old level
	    foreach (Transform child in LO.transform) {
			  // The previous level's objects under LO are destroyed before the new ones are
			  // created.
			  Destroy(child.gameObject);
		}
		//Create New Level
			 for (var i = 0; i < Asize; i++) {
			
				if (prefabnames[i] != null){
	     		
				// Each prefab may be placed several times; position j pairs with rotation j.
				string[] positiontxt = prefabpositions[i].Split("/"[0]);
				string[] rotationtxt = prefabrotations[i].Split("/"[0]);
				Vector3 position = new Vector3(10,10,10);
				Quaternion rotation = new Quaternion(0,0,0,0);
				
				if ((PlayerPrefs.GetInt("HideS") != 1) || (prefabnames[i] != "Prefabs/Prop2")){
					// Each list ends with a slash, so the last split piece is empty and is
					// skipped. For example, "1,2,3/4,5,6/" gives two objects. Prop2 objects are
					// skipped when HideS is 1.
					for ( var j = 0; j < positiontxt.Length-1; j++) {
						string[] positionxyz = positiontxt[j].Split(","[0]);
						string[] rotationxyz = rotationtxt[j].Split(","[0]);
						
						// Parsed with the invariant culture, so saved files always use a dot as
						// the decimal point whatever the device locale.
						position = new Vector3(float.Parse(positionxyz[0], CultureInfo.InvariantCulture),float.Parse(positionxyz[1], CultureInfo.InvariantCulture),float.Parse(positionxyz[2], CultureInfo.InvariantCulture));
						rotation = new Quaternion(float.Parse(rotationxyz[0], CultureInfo.InvariantCulture),float.Parse(rotationxyz[1], CultureInfo.InvariantCulture),float.Parse(rotationxyz[2], CultureInfo.InvariantCulture), float.Parse(rotationxyz[3], CultureInfo.InvariantCulture));
						// Resources.Load finds the prefab by the stored path, and the new object
						// is parented under LO.
						GameObject newObject = (GameObject)GameObject.Instantiate(Resources.Load(prefabnames[i]), position, rotation);
						newObject.transform.position = position;
						newObject.transform.rotation = rotation;
						newObject.transform.parent = LO.transform;	
					}
				}
	    		}
	     		
	     	}
		 }
			
		// Makes LevelBuildGUI load the p part written to Downloadp.txt above.
		Camera.main.GetComponent<LevelBuildGUI>().fileName = "Download";
		Camera.main.GetComponent<LevelBuildGUI>().Load("p");
		Camera.main.GetComponent<LevelBuildGUI>().UnFreeze();			
	}

/// <summary>
/// Entries below index 101 come from the generated top-100 file. Past that, the paged query asks
/// for startLevel=levelLoaded and a count that grows with the list, so for levelLoaded 101
/// levelMany is 6.
/// </summary>
public IEnumerator setDownloadMenu() {
	if (levelLoaded < 101)
		StartCoroutine(setDownloadMenuTop100());
	else
	{
		gettingMenu = true;
		int levelMany = ((levelLoaded) / 20) + 1;
		var levels_get = new WWW(getDownloadUrl + "startLevel=" + levelLoaded.ToString() + "&levelMany=" + levelMany);
		yield return levels_get;
		
		if(!string.IsNullOrEmpty(levels_get.error)) {
			print("There was an error getting the Levels: " + levels_get.error);
		} else {
			// Entries are separated by / and fields within an entry by ?; the reply ends with a
			// slash, so the last split piece is empty and is skipped.
			string[] levelEntries = levels_get.text.Split("/"[0]);
			for (var i = 0; i < levelEntries.Length - 1; i++) {
				string[] entryParts = levelEntries[i].Split("?"[0]);
				
				// New entries go after those already loaded, at levelLoaded onward.
				var level = i + levelLoaded;
				
				levelNames[level] = entryParts[0];
				
				// Pads ratings to two decimals: 4 becomes 4.00 and 3.5 becomes 3.50.
				if (entryParts[1].Length == 1)
					entryParts[1] = entryParts[1] + ".00";
				if (entryParts[1].Length == 3)
					entryParts[1] = entryParts[1] + "0";
				
				levelRatings[level] = entryParts[1];
				LevelDetails[level] = new LDetails( "", entryParts[2], "", "", "", entryParts[3] );

			}
				// A page shorter than 20 entries means the server has no more. N placeholders go
				// into the slots just past the new entries, and paging stops.
				if (levelEntries.Length - 1 < 20){
					for (var i2 = levelEntries.Length - 1 ; i2 < 30; i2++) {
						var level = i2 + levelLoaded;
						
						levelNames[level] = "N";
						levelRatings[level] = "N";
					}
					moreLevels = false;
				}
				
			// Advanced by real entries only, so the placeholders lie beyond it, stay outside
			// levelDifFilter, and are overwritten if more entries ever arrive.
			levelLoaded = levelLoaded + levelEntries.Length - 1;
			levelDifFilter();
		}
		
		// Waits one frame before clearing gettingMenu, which together with the 0.5 s guard in
		// Update spaces out requests.
		yield return 1;
		print("Got Levelz");
		gettingMenu = false;
		}
}

/// <summary>
/// Loads the pre-generated top-100 file for the current mode. It parses like setDownloadMenu, but
/// each entry carries eight fields that fill a complete LDetails.
/// </summary>
public IEnumerator setDownloadMenuTop100() {
	print("Getting top 100");
		gettingMenu = true;
		var levels_get = new WWW(getDownload100Url);
		yield return levels_get;
		
		if(!string.IsNullOrEmpty(levels_get.error)) {
			print("There was an error getting the Levels: " + levels_get.error);
			print("URL: " + getDownload100Url);
		} else {
			string[] levelEntries = levels_get.text.Split("/"[0]);
			for (var i = 0; i < levelEntries.Length - 1; i++) {
				string[] entryParts = levelEntries[i].Split("?"[0]);
				
				var level = i + levelLoaded;
				
				levelNames[level] = entryParts[0];
				
				if (entryParts[1].Length == 1)
					entryParts[1] = entryParts[1] + ".00";
				if (entryParts[1].Length == 3)
					entryParts[1] = entryParts[1] + "0";
				
				levelRatings[level] = entryParts[1];
				LevelDetails[level] = new LDetails( entryParts[2], entryParts[3], entryParts[4], entryParts[5], entryParts[6], entryParts[7] );

			}
				// Fewer than 100 entries means the whole list fit in the file, so paging stops.
				if (levelEntries.Length - 1 < 100){
					for (var i2 = levelEntries.Length - 1 ; i2 < 30; i2++) {
						var level = i2 + levelLoaded;
						
						levelNames[level] = "N";
						levelRatings[level] = "N";
					}
					moreLevels = false;
				}
				
			levelLoaded = levelLoaded + levelEntries.Length - 1;
			levelDifFilter();
		}
		gettingMenu = false;
}

/// <summary>
/// Sends the search term escaped, with a hash of the raw term. Results are parsed like a listing
/// page from levelLoaded, which SelectMode(4) has set to 1.
/// </summary>
public IEnumerator DoSearch(string search)
{
		gettingMenu = true;

		
		var hash = Md5Script.Md5Sum(search + secretKey );
		var levels_get = new WWW(getSDUrl + "searchterm=" + System.Uri.EscapeDataString(search) + "&hash=" + hash);
		yield return levels_get;
		
		if(!string.IsNullOrEmpty(levels_get.error)) {
			print("There was an error getting the Levels: " + levels_get.error);
		} else {
			string[] levelEntries = levels_get.text.Split("/"[0]);
			for (var i = 0; i < levelEntries.Length - 1; i++) {
				string[] entryParts = levelEntries[i].Split("?"[0]);
				
				var level = i + levelLoaded;
				
				levelNames[level] = entryParts[0];
				
				if (entryParts[1].Length == 1)
					entryParts[1] = entryParts[1] + ".00";
				if (entryParts[1].Length == 3)
					entryParts[1] = entryParts[1] + "0";
				
				levelRatings[level] = entryParts[1];
				LevelDetails[level] = new LDetails( "", entryParts[2], "", "", "", entryParts[3] );

			}
				if (levelEntries.Length - 1 < 20){
					for (var i2 = levelEntries.Length - 1 ; i2 < 30; i2++) {
						var level = i2 + levelLoaded;
						
						levelNames[level] = "N";
						levelRatings[level] = "N";
					}
					moreLevels = false;
				}
				
			levelLoaded = levelLoaded + levelEntries.Length - 1;
			levelDifFilter();
			
			// levelLoaded still 1 means nothing arrived, so row 1 becomes the no-results message
			// and stays visible through filtered[1].
			if (levelLoaded == 1){
				levelNames[1] = "No Results Found";
				filtered[1] = 1;
			}
				
		    var curPos = GameObject.Find("DownloadMenu").transform.position;
			curPos.y = 0;
			GameObject.Find("DownloadMenu").transform.position = curPos;
			GameObject.Find("DownloadMenu").BroadcastMessage("ResetMenuToUnset");
			}
		
		gettingMenu = false;
		}

/// <summary>
/// Shows one level's details. levNum is the visible row, and filtered turns it into a LevelDetails
/// index.
/// </summary>
public IEnumerator setLevelDetails(string levName, int levNum){
		
		var levelIndex = filtered[levNum];
		
		// Entries from the top-100 file already hold full details and are shown at once; search
		// results and later pages are fetched from the server.
		if (levelIndex < 101 && currentMode != 4){
			//item Level 
			GameObject.Find("DownloadOn").SetActiveRecursively(true);
			
			GameObject.Find("Level Name").guiText.text = levName;
			GameObject.Find("Level Maker").guiText.text = "Made by "+LevelDetails[levelIndex].username;
			GameObject.Find("Downloaded").guiText.text = "Downloads: "+LevelDetails[levelIndex].totalDownloads;
			
			// Difficulty comes from the cached download and rating counts, not from the server
			// reply.
			var difficulty = difficultyCalc(float.Parse(LevelDetails[levelIndex].totalDownloads),float.Parse(LevelDetails[levelIndex].totalRatings));
			
			GameObject.Find("Difficulty").guiText.text = "Difficulty: "+difNames[difficulty];
			GameObject.Find("MGT").guiText.text = ""+float.Parse(LevelDetails[levelIndex].g, CultureInfo.InvariantCulture).ToString("F2");
			GameObject.Find("MST").guiText.text = ""+float.Parse(LevelDetails[levelIndex].s, CultureInfo.InvariantCulture).ToString("F2");
			GameObject.Find("MBT").guiText.text = ""+float.Parse(LevelDetails[levelIndex].b, CultureInfo.InvariantCulture).ToString("F2");
			GameObject.Find("LoadingLevel1").guiText.text = "";
			GameObject.Find("LoadingLevel2").guiText.text = "";
			
			levelStatsSuccess = true;
			
		} else if (detailsTime + 3 < Time.realtimeSinceStartup){
			// Fetches are throttled to one every 3 seconds; a request within that window does
			// nothing.
			detailsTime = Time.realtimeSinceStartup;
			Debug.Log("Getting Level "+levName+" details");
			if (GameObject.Find("Level Description"))
				GameObject.Find("Level Description").SetActiveRecursively(false);
				
				GameObject.Find("LoadingLevel1").guiText.text = "Loading Level:";
				GameObject.Find("LoadingLevel2").guiText.text = levName;
			// The reply is true followed by name, maker, downloads and the gold, silver and bronze
			// times, separated by slashes.
			var hash = Md5Script.Md5Sum(levName + secretKey );
			var details_url = levelDUrl + "levelName=" + levName + "&hash=" + hash;
			levelStatsSuccess = false;
			WWW details_post = new WWW(details_url);
			yield return details_post; // Wait until the download is done
			if(!string.IsNullOrEmpty(details_post.error)) {
				Debug.Log("There was an error Uploading: " + details_post.error);
			} else {
				string[] detailsText = details_post.text.Split("/"[0]);
				if (detailsText[0] == "true"){
					GameObject.Find("DownloadOn").SetActiveRecursively(true);
					
					GameObject.Find("Level Name").guiText.text = detailsText[1];
					GameObject.Find("Level Maker").guiText.text = "Made by "+detailsText[2];
					GameObject.Find("Downloaded").guiText.text = "Downloads: "+detailsText[3];
					GameObject.Find("MGT").guiText.text = ""+float.Parse(detailsText[4], CultureInfo.InvariantCulture).ToString("F2");
					GameObject.Find("MST").guiText.text = ""+float.Parse(detailsText[5], CultureInfo.InvariantCulture).ToString("F2");
					GameObject.Find("MBT").guiText.text = ""+float.Parse(detailsText[6], CultureInfo.InvariantCulture).ToString("F2");
					
					// Uses the cached counts for this row, as the top-100 branch does.
					var difficulty = difficultyCalc(float.Parse(LevelDetails[levelIndex].totalDownloads),float.Parse(LevelDetails[levelIndex].totalRatings));
					
					GameObject.Find("Difficulty").guiText.text = "Difficulty: "+difNames[difficulty];
						GameObject.Find("LoadingLevel1").guiText.text = "";
						GameObject.Find("LoadingLevel2").guiText.text = "";
							
					Debug.Log("Level Stats Downloaded:" + detailsText[1]);
					levelStatsSuccess = true;
				} else {
					Debug.Log(details_post.text);
					levelStatsSuccess = false;
				}
			}
		}
}

/// <summary>
/// Downloads the level text by name. If escape cleared downloading while waiting, the result is
/// discarded.
/// </summary>
public IEnumerator downloadAndRun(string levName){
	downloading = true;
	// The level name is appended to the address as it is.
	WWW www = new WWW(downloadUrl+levName+".txt");
	yield return www;
	if (!string.IsNullOrEmpty(www.error)){
		Debug.Log("There was an error downloading the level: " + www.error);
		GameObject.Find("LoadingLevel").guiTexture.color = new Color(GameObject.Find("LoadingLevel").guiTexture.color.r,GameObject.Find("LoadingLevel").guiTexture.color.g,GameObject.Find("LoadingLevel").guiTexture.color.b,0);
	}
	else if (downloading == true){
		// Loads the level into the scene, closes the menu and records the level as current.
		bigFCNew = System.Text.Encoding.UTF8.GetString(www.bytes);
		Debug.Log("Level Downloaded");
		
		LoadDownloadedLevel(bigFCNew);
		turnDownloadMenuOff();
		
		PlayerPrefs.SetString("CurrentLevel", "Download_"+levName);
		PlayerPrefs.SetString("CurrentLevelDownload", levName);
		// The first play of a level on this device still has the 99999 default, so the download is
		// counted on the server only then.
		if (EncryptedPlayerPrefs.GetFloat("Download_"+levName+"bestH",99999) == 99999){
			StartCoroutine(addOneToDownloads(levName));
			// 99998 marks the level as counted while staying above any real best time.
			EncryptedPlayerPrefs.SetFloat("Download_"+levName+"bestH",99998);
			if (PlayerPrefs.GetInt("Download_"+levName+"Medal") == 0)
				PlayerPrefs.SetInt("Download_"+levName+"Medal",-1);
		}
	}
	// Cleared on every path, including errors and cancellation.
	downloading = false;
}

/// <summary>
/// Opens the download menu, sets LevelBuildGUI Menu to 5 and shows the ad banner a frame later. It
/// then polls up to 20 seconds for checkVersion, showing a connecting or out-of-date message
/// meanwhile.
/// </summary>
public IEnumerator turnDownloadMenuOn(){
	GameObject.Find("DownloadOn").SetActiveRecursively(true);
	GameObject.Find("Level Description").SetActiveRecursively(false);
	GameObject.Find("LoadingLevel1").guiText.text = "";
	GameObject.Find("LoadingLevel2").guiText.text = "";
	//--->savecurrentLevel
	if (currentLevel > 0){
		Debug.Log("Current Level:"+currentLevel.ToString());
		// Records the row that was selected when the menu reopens.
		prevCL = currentLevel;
		prevCLTime = Time.realtimeSinceStartup;
	}
		
	downloadOn = true;
	Camera.main.GetComponent<LevelBuildGUI>().Menu = 5;
	// Waits one frame before adjusting the banner.
	yield return 1;
	GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().HideAd(false);
	GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().MoveAd(false);
	var realTime = Time.realtimeSinceStartup;
	while(realTime + 20 > Time.realtimeSinceStartup){
		yield return 1;
		if (!(versionGood == true)){
			if (cantConnect){
				GameObject.Find("LoadingLevel1").guiText.text = "Connecting to Server...";
				GameObject.Find("LoadingLevel2").guiText.text = "Please Wait.";
			}else {
				GameObject.Find("LoadingLevel1").guiText.text = "Game version out of date.";
				GameObject.Find("LoadingLevel2").guiText.text = "Please Download an Update.";
			}
		} else{
			GameObject.Find("LoadingLevel1").guiText.text = "";
			GameObject.Find("LoadingLevel2").guiText.text = "";
			// Pushes the start time back so the loop condition fails at once. For example, start 5
			// and now 7: 5-21+20 = 4, which is below 7.
			realTime -= 21;
		}
	}
	// Reached after a success or after 20 seconds; only the failure case leaves a final message.
	if (!(versionGood == true)){
		if (cantConnect){
			GameObject.Find("LoadingLevel1").guiText.text = "Could not connect to Server.";
			GameObject.Find("LoadingLevel2").guiText.text = "Please Try again later.";
		}else {
			GameObject.Find("LoadingLevel1").guiText.text = "Game version out of date.";
			GameObject.Find("LoadingLevel2").guiText.text = "Please Download an Update.";
		}
	}
}

/// <summary>
/// Closes the download menu and unpauses. When the details panel exists it passes the displayed
/// medal times to the bike controller, then flags a downloaded level as set and resets the bike.
/// </summary>
public void turnDownloadMenuOff(){
	if (GameObject.Find("MBT")){
		// Reads back the F2 text shown in MBT, MST and MGT, so the values passed on are the
		// rounded ones the player saw.
		GameObject.Find("Bike").GetComponent<BikeControllerstickbike>().dB = float.Parse(GameObject.Find("MBT").guiText.text);
		GameObject.Find("Bike").GetComponent<BikeControllerstickbike>().dS = float.Parse(GameObject.Find("MST").guiText.text);
		GameObject.Find("Bike").GetComponent<BikeControllerstickbike>().dG = float.Parse(GameObject.Find("MGT").guiText.text);
	}
	// downloadLevelSet is set for LevelBuildGUI before the game is unpaused.
	Camera.main.GetComponent<LevelBuildGUI>().downloadLevelSet = true;
	downloadOn = false;
	Camera.main.GetComponent<Pause2>().UnPauseGame();
	
	//CisS
	GameObject.Find("Bike").GetComponent<BikeControllerstickbike>().CisS();
	GameObject.Find("Bike").GetComponent<BikeControllerstickbike>().reset = true;
	GameObject.Find("LoadingLevel").guiTexture.color = new Color(GameObject.Find("LoadingLevel").guiTexture.color.r,GameObject.Find("LoadingLevel").guiTexture.color.g,GameObject.Find("LoadingLevel").guiTexture.color.b,0);
	GameObject.Find("DownloadOff").SetActiveRecursively(false);
	GameObject.Find("MobclixAndroidBanner").GetComponent<MobclixAndroidAdapter>().MoveAd(true);
}

public IEnumerator addOneToDownloads(string levName) {
		var hash = Md5Script.Md5Sum(levName + secretKey );
		var addOne_url = levelADUrl + "levelname=" + levName+ "&hash=" + hash;
		WWW addOne_post = new WWW(addOne_url);
		yield return addOne_post; // Wait until the download is done
		if(!string.IsNullOrEmpty(addOne_post.error)) {
			Debug.Log("There was an error Uploading: " + addOne_post.error);
		} else {
			string[] addOneText = addOne_post.text.Split("/"[0]);
			if (addOneText[0] == "true"){
				Debug.Log("Level Downloaded Add One:" + addOneText[1]);
			} else {
				Debug.Log(addOne_post.text);
			}
		}
}

/// <summary>
/// Moves DownloadMenu vertically by dragging and by momentum after a flick. Distances are in screen
/// heights: with h=800, a 200-pixel drag moves the menu 0.25.
/// </summary>
public void SlideMenu(){
	
	// At the start of a press it records the menu y as the base for the drag.
	if (touchDown){
		slidePos = GameObject.Find("DownloadMenu").transform.position.y;

	lfPosx = (int)Input.mousePosition.y;
	lfTime = Time.realtimeSinceStartup;
	
	}
	
	//If no touch has occurred in current frame
	if(touchDown2 && !touchDown){ 
	// Held frames: the menu follows the pointer relative to where the press began.
	lfPosx = (int)Input.mousePosition.y;
	lfTime = Time.realtimeSinceStartup;
	
	// Positive when dragging down; subtracting it moves the menu up as the finger moves up.
	var dragPixels = (touchPos.y - Input.mousePosition.y);
	var dragOffset = dragPixels / h;
		
	var newY = slidePos - dragOffset;
	var menuPos = GameObject.Find("DownloadMenu").transform.position;
	menuPos.y = newY;
	GameObject.Find("DownloadMenu").transform.position = menuPos;
		
		
		
	// Upper limit grows with the visible rows; for 21 rows it is 1.47 + 2.2·21/20 = 3.78.
	if (GameObject.Find("DownloadMenu").transform.position.y >= (1.47f) + ((2.2f) * (flevelLoaded) / 20)){
		var maxY = (1.47f) + ((2.2f) * (flevelLoaded) / 20);
		var clampedPos = GameObject.Find("DownloadMenu").transform.position;
		clampedPos.y = maxY;
		GameObject.Find("DownloadMenu").transform.position = clampedPos;
	}
			
	// Once the list is complete a tighter end clamp applies: for 21 rows, 0.11·19 = 2.09.
	if (moreLevels == false)
	if (GameObject.Find("DownloadMenu").transform.position.y >= (0.11f) * (flevelLoaded - 2)){
		var endY = (0.11f) * (flevelLoaded - 2);
		var clampedPos = GameObject.Find("DownloadMenu").transform.position;
		clampedPos.y = endY;
		GameObject.Find("DownloadMenu").transform.position = clampedPos;
	}
	
	// The menu never goes below its top position 0.
	if (GameObject.Find("DownloadMenu").transform.position.y <= 0){
		var clampedPos = GameObject.Find("DownloadMenu").transform.position;
		clampedPos.y = 0;
		GameObject.Find("DownloadMenu").transform.position = clampedPos;
	}
	}
	
	if (touchUp){
		// A release that moved at least 20 pixels starts momentum, with the speed averaged over
		// the whole press; 300 pixels in 0.5 s gives 600 pixels per second.
		if (Mathf.Abs(touchPos.y - touchLPos.y) >= 20){
		scrollVelocity = (touchLPos.y - touchPos.y) / (Time.realtimeSinceStartup - touchTime);
		}
	}
	
	if (scrollVelocity != 0){
		
		// Decays 5% per frame whatever the frame time.
		scrollVelocity = (.95f) * scrollVelocity;
		
		// The step uses the time since lfTime, and lfTime is reset right after, so each frame
		// moves by its own time slice.
		var change = (scrollVelocity * (Time.realtimeSinceStartup - lfTime)) / h;
		var newY = GameObject.Find("DownloadMenu").transform.position.y + change;
		var menuPos = GameObject.Find("DownloadMenu").transform.position;
		menuPos.y = newY;
		GameObject.Find("DownloadMenu").transform.position = menuPos;lfTime = Time.realtimeSinceStartup;
		
	if (GameObject.Find("DownloadMenu").transform.position.y >= (1.47f) + ((2.2f) * flevelLoaded / 20)){
		var maxY = ((1.47f) + ((2.2f) * (flevelLoaded) / 20));
		var clampedPos = GameObject.Find("DownloadMenu").transform.position;
		clampedPos.y = maxY;
		GameObject.Find("DownloadMenu").transform.position = clampedPos;
	}
	
	if (moreLevels == false)
	if (GameObject.Find("DownloadMenu").transform.position.y >= (0.11f) * (flevelLoaded - 2)){
		var endY = (0.11f) * (flevelLoaded - 2);
		var clampedPos = GameObject.Find("DownloadMenu").transform.position;
		clampedPos.y = endY;
		GameObject.Find("DownloadMenu").transform.position = clampedPos;
	}
	
	if (GameObject.Find("DownloadMenu").transform.position.y <= 0){
		var clampedPos = GameObject.Find("DownloadMenu").transform.position;
		clampedPos.y = 0;
		GameObject.Find("DownloadMenu").transform.position = clampedPos;
	}
		
	//if velocity is among + 0.001 or - 0.001, make velocity 0
	
		if (scrollVelocity <= 0.001f && scrollVelocity > 0) scrollVelocity = (0); 
		// Stops momentum once the speed is within 0.001 of zero.
		if (scrollVelocity >= -0.001f && scrollVelocity < 0) scrollVelocity = (0);
	}
}

/// <summary>
/// Maps download and rating counts to a bucket from 0 to 6. With at least 10 ratings it uses
/// ratings/downloads: 30 ratings on 100 downloads is 0.3, which returns 3. With zero downloads the
/// float division gives infinity, which returns 0.
/// </summary>
public int difficultyCalc(float downloads, float ratings){
	if (ratings >= 10){
		var ratio = ratings/downloads;
		if (ratio >= 0.05f){
			if (ratio >= 0.1f){
				if (ratio >= 0.20f){
					if (ratio >= 0.4f){
						if (ratio >= 0.65f){
							if (ratio >= 1.1f){
								return 0;
							} else
								return 1;
						} else
							return 2;
					} else
						return 3;
				} else
					return 4;
			} else
				return 5;
		} else
			return 6;
	}else{
		// With fewer than 10 ratings only the download count decides: up to 500 returns 0, more
		// returns 6.
		if (downloads <= 500)
			return 0;
		else
			return 6;
	}
}

/// <summary>
/// Sends a rating with a hash over the name and rating; the reply is only logged.
/// </summary>
public IEnumerator RateLevel(string levName, int rating) {
		var hash = Md5Script.Md5Sum(levName + rating + secretKey );
		var rate_url = levelRUrl + "levelname=" + levName + "&rating=" + rating +"&hash=" + hash;
		WWW rate_post = new WWW(rate_url);
		yield return rate_post; // Wait until the download is done
		if(!string.IsNullOrEmpty(rate_post.error)) {
			Debug.Log("There was an error Uploading: " + rate_post.error);
		} else {
			string[] rateText = rate_post.text.Split("/"[0]);
			if (rateText[0] == "true"){
				Debug.Log("Level Rated:" + rateText[1]);
			} else {
				Debug.Log(rate_post.text);
			}
		}
}

/// <summary>
/// Same as RateLevel but sent to the change-rating address.
/// </summary>
public IEnumerator UpdateRateLevel(string levName, int rating) {
		var hash = Md5Script.Md5Sum(levName + rating + secretKey );
		var rate_url = levelURUrl + "levelname=" + levName + "&rating=" + rating +"&hash=" + hash;
		WWW rate_post = new WWW(rate_url);
		yield return rate_post; // Wait until the download is done
		if(!string.IsNullOrEmpty(rate_post.error)) {
			Debug.Log("There was an error Uploading: " + rate_post.error);
		} else {
			string[] rateText = rate_post.text.Split("/"[0]);
			if (rateText[0] == "true"){
				Debug.Log("Level Rated:" + rateText[1]);
			} else {
				Debug.Log(rate_post.text);
			}
		}
}

/// <summary>
/// Draws the text fields for whichever panel is active and recomputes canSubmit on every GUI call.
/// Fields are capped at 20 characters, except email at 40.
/// </summary>
void OnGUI (){
if (registerOn)
	{
	wantedUsername = GUI.TextField (new Rect (Screen.width/4, Screen.height/4, Screen.width/2, Screen.height/10), wantedUsername, 20);
	tempPass = GUI.TextField (new Rect (Screen.width/4, Screen.height*3/8, Screen.width/2, Screen.height/10), tempPass, 20);
	email = GUI.TextField (new Rect (Screen.width/4, Screen.height/2, Screen.width/2, Screen.height/10), email, 40);
	// Submit needs a non-empty name that CheckForProfanity accepts; the password and email are not
	// checked.
	canSubmit = (wantedUsername.Length > 0) && !CheckForProfanity(wantedUsername);
	}
if (uploadOn)
	{
	levelName = GUI.TextField (new Rect (Screen.width/4, Screen.height/4, Screen.width/2, Screen.height/10), levelName, 20);
	canSubmit = (levelName.Length > 0) && !CheckForProfanity(levelName);
	}
if (searching)
	{
	searchTerm = GUI.TextField (new Rect (Screen.width/20, Screen.height/8, Screen.width/2, Screen.height/10), searchTerm, 20);
	// A search starts only when the term is non-empty, differs from the last one searched, and no
	// listing request is running.
	if ((searchTerm.Length > 0) && (searchTerm != searchTerm2) && (gettingMenu == false))
		{
		SelectMode(4);
		searchTerm2 = searchTerm;
		StartCoroutine(DoSearch(searchTerm));
		}
	}
}

public bool CheckForProfanity(string text)
{
      // Lowercases the text and checks each keyword as a substring, so a listed word inside a
      // longer name also counts.
      text = text.ToLower();
 
      foreach (string curWord in keywords)
            if (text.IndexOf(curWord) >= 0)
                  return true;
      return false;
}

}
