/*
 * Runs an in-game level editor and level loader for a side-on physics level. Start reads the
 * "Mode" PlayerPrefs value to choose play, build, download or expert behaviour, then loads two
 * layers of objects: static ones under LevelObjects and physics ones under LevelObjectsP (the "p"
 * suffix). Update runs the editor while the "Bike" body is kinematic. In the editor, TouchDetect
 * tracks presses, DoGUI2 consumes taps on menu buttons, and raycasts select, place or delete
 * objects. When the bike is released, Update saves and reloads the physics layer, unfreezes it and
 * switches to menu 10. Save and Load share the prefab arrays and the LO parent, and store objects
 * as three text lines per prefab type: name, positions and rotations.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

[Serializable]
public class LevelBuildGUI : MonoBehaviour
{
	private string copyright = "copyright© 2011 Jane Doe";
	public string fileName = "LevelSave";
	/// <summary>
	/// Screen height and width captured in Start; they bound editor taps and the button quarters in
	/// IsButtonPressed.
	/// </summary>
	public int h = 0;
	public int w = 0;
	/// <summary>
	/// Current menu as set by SetGUIMenu: 0 is the main bar, 1 the object palette, 2 the background
	/// tiles, and 10 hides all three menus.
	/// </summary>
	public int Menu = 0;
	public bool BOn = true;
	public bool LevMode = false;
	public bool BuildMode = false;
	public bool ProMode = false;
	public bool BMode = false;
	public bool PMode = false;
	public bool RMode = true;
	/// <summary>
	/// Maximum number of distinct prefab types in one save; every saved file has exactly Asize
	/// times three lines.
	/// </summary>
	public int Asize = 40;
	public bool touchDown = false;
	public bool touchDown2 = false;
	public bool touchUp = false;
	public RaycastHit hit;
	/// <summary>
	/// Parent whose children Save or Load work on; both methods set it to LOp for suffix "p" and to
	/// LOn otherwise.
	/// </summary>
	public GameObject LO;
	public GameObject LOn;
	public GameObject LOp;
	private string[] prefabnames;
	private string[] prefabpositions;
	private string[] prefabrotations;
	public int syby4;
	private UnityScript.Lang.Array button = new UnityScript.Lang.Array();
	public string currentObject;
	public Quaternion currentRotation;
	/// <summary>
	/// Point where an empty tap in background mode met the backdrop plane; BPosy and BPosz are the
	/// 30-unit grid cells derived from it.
	/// </summary>
	public Vector3 BPos;
	public int BPosy;
	public int BPosz;
	public bool GridLock = false;
	/// <summary>
	/// Filled in Start from the Levels/BSG resource, one entry per line with three comma-separated
	/// fields, so that resource may hold at most 30 data lines.
	/// </summary>
	public BSG[] LevelBSG = new BSG[30];
	public BSG[] LevelBSGPro = new BSG[10];
	/// <summary>
	/// These two flags alternate so Update runs each build-to-play or play-to-build transition only
	/// once.
	/// </summary>
	public bool setLevelOnce = true;
	public bool setBuildOnce = true;
	public bool levelChanged = false;
	public bool downloadMode = false;
	public bool downloadLevelSet = false;
	public bool expertMode = false;
	public string proTxt = string.Empty;
	
	public LevelBuildGUI()
	{
		prefabnames = new string[Asize];
		prefabpositions = new string[Asize];
		prefabrotations = new string[Asize];
	}
	
	public virtual void Start()
	{
		
		// Mode 1 is level play, with ModeP 2 adding the "Pro" prefix to file names. Mode 2 is
		// building, mode 3 is a downloaded level and mode 4 is expert play, in which Load leaves
		// out gates.
		if(PlayerPrefs.GetInt("Mode") == 1)
		{
			LevMode = true;
			BOn = false;
			if(PlayerPrefs.GetInt("ModeP") == 2)
			{
				ProMode = true;
				proTxt = "Pro";
			}
			else{
				ProMode = false;
			}
		}
		if(PlayerPrefs.GetInt("Mode") == 2)
			BuildMode = true;
		
		if(PlayerPrefs.GetInt("Mode") == 3)
		{
			LevMode = true;
			BOn = false;
			downloadMode = true;
		}
		
		if(PlayerPrefs.GetInt("Mode") == 4){
			LevMode = true;
			BOn = false;
			expertMode = true;
		}
		
		string bsgText = Resources.Load("Levels/"+"BSG").ToString();
		string[] lines = bsgText.Split('\n');
		// The loop stops one short so the empty piece after a trailing newline is skipped:
		// "a,b,c\nd,e,f\n" splits into three pieces and gives two entries.
		for(int i=0; i<lines.Length-1; i++)
		{
			string[] items = lines[i].Split(',');
			LevelBSG[i] = new BSG(items[0],items[1],items[2]);
		}
		
		bsgText = Resources.Load("Levels/"+"BSGPro").ToString();
		lines = bsgText.Split('\n');
		for(int i=0; i<lines.Length-1; i++)
		{
			string[] items = lines[i].Split(',');
			LevelBSGPro[i] = new BSG(items[0],items[1],items[2]);
		}
		
		// Adjust screen values
		h = Screen.height;
		w = Screen.width;
		
		// Initial setup.
		LOn = GameObject.Find("LevelObjects");
		LOp = GameObject.Find("LevelObjectsP");
		
		currentObject = "Prefabs/Plank2";
		currentRotation = new Quaternion(0, 0, 0, 1);
		
		SetGUIMenu(0);
		Menu = 0;
		
		for(int i=0; i<4; i++)
			button[i] = false;
		
		if(LevMode)
		{
			// For example, pro play of PLevel 3 gives "ProLevel3" as both the current level and
			// the file name, so Load reads the resources Levels/ProLevel3 and Levels/ProLevel3p.
			PlayerPrefs.SetString("CurrentLevel",(proTxt + "Level") + PlayerPrefs.GetInt("PLevel").ToString());
			fileName = proTxt + "Level" + PlayerPrefs.GetInt("PLevel");
		}
		else
		{
			PlayerPrefs.SetString("CurrentLevel","BLevel" + PlayerPrefs.GetInt("BLevel").ToString());
			fileName = "LevelSave" + PlayerPrefs.GetInt("BLevel");
		}
		
		// Nothing is loaded here in download mode, and Update's play transition stays off while
		// downloadLevelSet is false.
		if(downloadMode)
		{
			PlayerPrefs.SetString("CurrentLevel","Download_" + "Not_Set_Yet");
			fileName = "Download";
			downloadLevelSet = false;
			SetGUIMenu(10);
			Camera.main.GetComponent<Pause2>().SetControlsUp();
		}
		else{
			downloadLevelSet = true;
			// The static layer loads before the physics layer. In build mode the physics layer is
			// then copied to Tempp.txt, so the Save("p") and Load("p") calls in Update work on
			// that copy and not on the level's own file.
			Load(string.Empty);
			Load("p");
			if(LevMode)
			{
				UnFreeze();
			}
			else
			{
				fileName = "Temp";
				Save("p");
			}
			// Cleared after the initial loads so that only later edits mark the level as changed.
			levelChanged = false;
		}
		
	}
	
	public virtual void Update() 
	{	
		// The editor branch runs only while the bike's body is frozen outside level play; the bike
		// is looked up by name every frame.
		if(GameObject.Find("Bike").rigidbody.isKinematic && !LevMode)
		{
			// When returning to build, reloading the physics layer puts objects moved during play
			// back where they were saved.
			if(setBuildOnce)
			{
				setLevelOnce = true;
				setBuildOnce = false;
				if(Menu==10)
					SetGUIMenu(0);
				Load("p");
			}
			// touch state
			TouchDetect();
			
			// Ignore tap touches in the GUI region.
			if(touchDown && !DoGUI2() && touchDown)
			{
				// Only taps inside 15–95% of the width and 5–95% of the height reach the world;
				// with w=1000, x must lie between 150 and 950.
				if( Input.mousePosition.x > w * 0.15f && Input.mousePosition.x < w * 0.95f && Input.mousePosition.y > h * 0.05f && Input.mousePosition.y < h * 0.95f )
				{
				
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					
					// Outside background mode, a tap sends "RActivate" to whatever is hit within
					// 100 units; objects whose names don't start with "Back" also activate the
					// camera's own RActivate.
					if(!BMode)
					{
						if( Physics.Raycast (ray,out hit, 100)) 
						{
	        				Debug.DrawLine (ray.origin, hit.point);
							// do arrows
							hit.transform.SendMessage("RActivate",SendMessageOptions.DontRequireReceiver);
							
							if(hit.transform.name.Substring(0,4) != "Back")
							{
								Camera.main.GetComponent<CamFollow>().RActivate();
								levelChanged = true;
							}
						}
					}
					else
					{
						if( Physics.Raycast (ray,out hit, 100)) 
						{
							// In background mode, tapping a backdrop tile destroys its parent,
							// while tapping empty space opens the tile menu at that point.
							if(hit.transform.name.Substring(0,4) == "Back")
							{
								DestroyObject(hit.transform.parent.gameObject);
								levelChanged = true;
							}
						}
						else
						{
							SetGUIMenu(2);
							// The distance takes the ray to the plane x = -5, where CreateB places
							// tiles: with origin x=10 and direction x=-0.5, the distance is 30 and
							// the point's x is 10-15=-5.
							BPos = ray.GetPoint((ray.origin.x +5) / Mathf.Abs(ray.direction.x));
							levelChanged = true;
						}
					}
				}
			}
		
			// touchUp is true for one frame after a release; hit is a field, so the object hit at
			// the start of the press gets "DActivate".
			if (touchUp && !IsGamePaused() && hit.transform != null )
			{
				hit.transform.SendMessage("DActivate",SendMessageOptions.DontRequireReceiver);
			}
			
		}
		else if(setLevelOnce && downloadLevelSet)
		{
			// Save current data
			if(!LevMode)
				Save("p");
			
			if(!downloadMode)
				Load("p");
			
			UnFreeze();
			SetGUIMenu(10);
			setBuildOnce = true;
			setLevelOnce = false;
			Camera.main.GetComponent<Pause2>().SetControlsUp();
		}
	}
	
	public virtual void UnFreeze()
	{
		foreach (Transform child in GameObject.Find("LevelObjectsP").transform) 
		{
			UnFreezeRecurse(child);
		}
	}
	
	/// <summary>
	/// Walks the whole hierarchy depth-first, turning every rigidbody dynamic and waking it so that
	/// the simulation starts at once.
	/// </summary>
	public virtual void UnFreezeRecurse(Transform src)
	{
		if(src.gameObject.rigidbody != (null))
		{
			src.gameObject.rigidbody.isKinematic = false;
			src.gameObject.rigidbody.WakeUp();
		}
		foreach (Transform child in src) 
		{
			UnFreezeRecurse(child);
		}
	}
	
	public virtual bool IsGamePaused()
	{
		return (Time.timeScale == 0);
	}
	
	/// <summary>
	/// The first button hit wins and returns true, which makes Update skip world interaction for
	/// that tap.
	/// </summary>
	public virtual bool DoGUI2() 
	{ // returns true if GUI was tapped
		
		Vector2 mouse = Input.mousePosition;
		
		// Main menu
		if(Menu == 0)
		{
			if(GameObject.Find("PreviousItem").guiTexture.HitTest(mouse))
			{
				// Paste selected object
				Create(currentObject, true);	
				return true;
			}
			if(GameObject.Find("Build").guiTexture.HitTest(mouse))
			{
				// Build Mode
				SetGUIMenu(1);
				return true;
			}
			if(GameObject.Find("BMode").guiTexture.HitTest(mouse))
			{
				// Background mode
				if(!BMode){
					BMode = true;
					SetGUIMenu(0);
				}
				else{
					BMode = false;
					SetGUIMenu(0);
				}
				return true;
			}
			if(GameObject.Find("Physics").guiTexture.HitTest(mouse))
			{
				PModePressed();
				return true;
			}
			// The RMode and GridLock tests come before Find because SetGUIMenu deactivates the
			// unused button of each pair, and GameObject.Find only returns active objects.
			if(RMode && GameObject.Find("XDrag").guiTexture.HitTest(mouse))
			{
				RMode = false;
				SetGUIMenu(0);
				return true;
			}
			if(!RMode && GameObject.Find("Rotate").guiTexture.HitTest(mouse))
			{
				RMode = true;
				SetGUIMenu(0);
				return true;
			}
			if(GridLock && GameObject.Find("GLockOff").guiTexture.HitTest(mouse))
			{
				GridLock = false;
				SetGUIMenu(0);
				return true;
			}
			if(!GridLock && GameObject.Find("GLockOn").guiTexture.HitTest(mouse))
			{
				GridLock = true;
				SetGUIMenu(0);
				return true;
			}
		}
		// First menu pressed
		else if(Menu == 1)
		{
			if(GameObject.Find("Plank").guiTexture.HitTest(mouse))
			{
				Create("Prefabs/Plank2");
				SetGUIMenu(0);
				return true;
			}
			if(GameObject.Find("Crate").guiTexture.HitTest(mouse))
			{
				Create("Prefabs/Crate2");
				SetGUIMenu(0);
				return true;
			}
			if(GameObject.Find("Barrel").guiTexture.HitTest(mouse))
			{
				Create("Prefabs/Barrel2");
				SetGUIMenu(0);
				return true;
			}
			if(GameObject.Find("Gate").guiTexture.HitTest(mouse))
			{
				Create("Prefabs/Gate2");
				SetGUIMenu(0);
				return true;
			}
			if(GameObject.Find("Prop").guiTexture.HitTest(mouse))
			{
				Create("Prefabs/Prop2");
				SetGUIMenu(0);
				return true;
			}
			if(GameObject.Find("Back").guiTexture.HitTest(mouse))
			{
				SetGUIMenu(0);
				return true;
			}
		}
		// 2nd menu expand to 3rd
		else if(Menu == 2)
		{
			// Tiles named "0" to "14" under Menu2 map to the prefabs Prefabs/Background/0 to
			// Prefabs/Background/14.
			for(int i=0; i < 15; i++)
			{
				if( GameObject.Find("Menu2").transform.Find(i.ToString()).guiTexture.HitTest(mouse) )
				{
					
					BPosy = (int)(BPos.y / 30);
					BPosz = (int)(BPos.z / 30);
					
					// The int cast truncates toward zero, so negative coordinates are shifted down
					// one cell: y=-10 gives 0, then -1, while y=45 gives 1.
					if(!(BPos.y >= 0))
						BPosy --;
					if(!(BPos.z >= 0))
						BPosz --;
					
					CreateB("Prefabs/Background/" + i.ToString());
					SetGUIMenu(0);
					return true;	
				}
			}
			
			// back
			if(GameObject.Find("Back").guiTexture.HitTest(mouse))
			{
				SetGUIMenu(0);
				return true;
			}
		}
		return false;
	}
	
	public virtual void SetGUIMenu(int m) 
	{
		Menu = m;
		// Activates every control first, then hides the groups that don't belong to menu m. Menu 0
		// also hides the unused button of each toggle pair and the highlight states.
		GameObject.Find("GUIControls").SetActiveRecursively(true);
		if(m == 0)
		{
			GameObject.Find("Arrows").SetActiveRecursively(false);
			GameObject.Find("Menu1").SetActiveRecursively(false);
			GameObject.Find("Menu2").SetActiveRecursively(false);
			// Disable button pressed
			if(!BMode)
				GameObject.Find("ButtonPressed").SetActiveRecursively(false);
			
			if(!PMode){
				GameObject.Find("PhysicsP").SetActiveRecursively(false);	
			}
			if(RMode){
				GameObject.Find("Rotate").SetActiveRecursively(false);
				}
			else{
				GameObject.Find("XDrag").SetActiveRecursively(false);
				}
			
			if(GridLock){
				GameObject.Find("GLockOn").SetActiveRecursively(false);
				}
			else{
				GameObject.Find("GLockOff").SetActiveRecursively(false);
				}
		}
		if(m == 1)
		{
			GameObject.Find("Arrows").SetActiveRecursively(false);
			GameObject.Find("Menu0").SetActiveRecursively(false);
			GameObject.Find("Menu2").SetActiveRecursively(false);
		}
		if(m == 2)
		{
			GameObject.Find("Arrows").SetActiveRecursively(false);
			GameObject.Find("Menu1").SetActiveRecursively(false);
			GameObject.Find("Menu0").SetActiveRecursively(false);
		}
		if(m == 10)
		{
			GameObject.Find("Menu1").SetActiveRecursively(false);
			GameObject.Find("Menu0").SetActiveRecursively(false);
			GameObject.Find("Menu2").SetActiveRecursively(false);
		}
	}
	public virtual void Create(string path, bool keepRotation)
	{
		levelChanged = true;
		
		Vector3 inputpos = Input.mousePosition;
	
		GameObject gameobject = (GameObject)Instantiate( Resources.Load(path));
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		// This distance reaches the plane x = 0: with origin x=20 and direction x=-0.4 it is 50.
		// The new object is placed there with x forced to 0.
		float xdist = ray.origin.x / Mathf.Abs(ray.direction.x);
		
		gameobject.AddComponent("LevelBuildMover");
		
		if(keepRotation)
			gameobject.transform.rotation = currentRotation;
		
		gameobject.transform.position = new Vector3(0,Camera.main.ScreenPointToRay(inputpos).GetPoint(xdist).y,Camera.main.ScreenPointToRay(inputpos).GetPoint(xdist).z);
		
		
		gameobject.transform.parent = LOn.transform;
		// The prefab path recorded on LevelBuildMover is what Save later uses to group and name
		// objects.
		gameobject.GetComponent<LevelBuildMover>().SetPrefab(path);
		gameobject.SendMessage("RActivate");
		
		Camera.main.GetComponent<CamFollow>().RActivate();
		
		currentObject = path ;
		
		// Objects with a rigidbody are moved to the physics parent and frozen, so they are saved
		// under the "p" file and released by UnFreeze.
		if(gameobject.rigidbody != null)
		{
			gameobject.rigidbody.isKinematic = true;
			gameobject.transform.parent = LOp.transform;
		}
	}
	
	public virtual void Create(string path)
	{
		Create(path,false);	
	}
	
	public virtual void CreateB(string path)
	{
		levelChanged = true;
		
		Vector3 inputpos = Input.mousePosition;
	
		GameObject gameobject = (GameObject)Instantiate( Resources.Load(path));
		
		gameobject.AddComponent("LevelBuildMover");
		
		// Snaps to the 30-unit grid on the backdrop plane: BPosy 1 and BPosz -1 give (-5, 29,
		// -35).
		gameobject.transform.position = new Vector3(-5,(BPosy * 30) - 1, (BPosz * 30) - 5 );

		gameobject.transform.parent = LOn.transform;
		gameobject.GetComponent<LevelBuildMover>().SetPrefab(path);
	}
	
	/// <summary>
	/// touchDown is true only on the first frame of a press, and touchDown2 stays true while the
	/// press is held. On the frame after release, touchUp is true and both press flags are cleared;
	/// the frame after that, touchUp is false again.
	/// </summary>
	public virtual void TouchDetect()
	{
		if(Input.touchCount <= 0 && !Input.GetMouseButton (0))
		{
			touchUp = false;
			if(touchDown2)
				touchUp = true;
			touchDown = false;
			touchDown2 = false;
		}
		if(Input.touchCount > 0 || Input.GetMouseButton (0))
		{
			if(touchDown)
			{
				touchDown = false;	
			}
			if(!touchDown2)
			{
				touchDown = true;
				touchDown2 = true;
			}
		}
	}
	
	/// <summary>
	/// Splits the left 15% strip into four horizontal quarters, with the bottom quarter setting
	/// button[3]. Without exactly one touch, y stays -1 and no quarter matches.
	/// </summary>
	public virtual void IsButtonPressed()
	{
		int x = -1;
		int y = -1;
		for(int i = 0; i < 4; i++)
			button[i] = false;
		
		if (Input.touchCount == 1) 
		{
		   x = (int)Input.GetTouch(0).position.x;
		   y = (int)Input.GetTouch(0).position.y;
		}
		if(touchDown && !(x >= w * 0.15f)) 
		{
			for(int i=0; i<4; i++) 
			{
				if(!( i*h*0.25f >= y ) && !( y >= (i+1)*h*0.25f ))
				{
					button[3-i] = true;
				}
				
			}
		}
	}
	
	public virtual void Save(string suffix) 
	{
		if(suffix=="p"){
			LO = LOp;
		}
		else{
			LO = LOn;
		}
		// An empty suffix saves the static layer and resets the stored best values for the current
		// level to 99999, in both plain and encrypted prefs.
		if(suffix==string.Empty)
		{
			PlayerPrefs.SetFloat(PlayerPrefs.GetString("CurrentLevel") + "best", 99999);
			EncryptedPlayerPrefs.SetFloat(PlayerPrefs.GetString("CurrentLevel") + "bestH", 99999);
			// Reset
			levelChanged = false;
		}

		for(int i=0; i<Asize; i++)
		{
			prefabnames[i] = string.Empty;
			prefabpositions[i] = string.Empty;
			prefabrotations[i] = string.Empty;
		}
		
		int length = 0;
		foreach (Transform child in LO.transform) 
		{
			bool isin = false;
			// Every child of LO must carry a LevelBuildMover, since its prefab path is the
			// grouping key.
			string prefabname = child.gameObject.GetComponent<LevelBuildMover>().GetPrefab();
			// First work out how many different prefabs there are.
			for(int j=0; j<length; j++)
			{
				if(prefabname == prefabnames[j])
					isin = true;
			}
			if(!isin)
			{
				prefabnames[length] = prefabname;
				length++;
			}
		
			// Store all the child positions and rotations.
			for(int j=0; j<length; j++)
			{
				if(prefabname == prefabnames[j])
				{
					var position = child.position;
					var rotation = child.rotation;
					// Each entry ends with '/'; two planks give "0,1,2/0,3,4/". The invariant
					// culture keeps '.' as the decimal mark whatever the device locale, which
					// matches Load's parsing.
					prefabpositions[j] += string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}/", position.x, position.y, position.z);
					prefabrotations[j] += string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}/", rotation.x, rotation.y, rotation.z, rotation.w);
				}
			}
		
		}
		// Save it
		
		string fileloc = Application.persistentDataPath + "/" + fileName + suffix + ".txt";
		// File.CreateText overwrites any earlier save at this path.
		StreamWriter writer = File.CreateText(fileloc);
		
		for(int i=0; i<Asize; i++)
		{
			writer.WriteLine(prefabnames[i]);
			writer.WriteLine(prefabpositions[i]);
			writer.WriteLine(prefabrotations[i]);
		}
		writer.Close();
	   
	}
	
	// Loads last save
	public virtual void Load(string suffix)
	{
		if(suffix=="p")
		{
			LO = LOp;
		}
		else
		{
			LO = LOn;
			
			if(PlayerPrefs.GetInt("Mode") == 3)
				LocalyticsController.tagEvent("UserMade_StartLevel");
			else
				LocalyticsController.tagEvent("StartLevel");
		}

		for(int i=0; i<Asize; i++)
		{
			prefabnames[i] = string.Empty;
			prefabpositions[i] = string.Empty;
			prefabrotations[i] = string.Empty;
		}

		// Load it
		
		string data = string.Empty;
		
		// Level play reads the shipped resource; build and download modes read the saved file and
		// fall back to the Levels/DLevel resource with the same suffix.
		if(LevMode && !downloadMode)
		{
			if(Resources.Load("Levels/"+fileName+suffix))
			 	data = Resources.Load("Levels/"+fileName+suffix).ToString();
		}
		else
		{
			if(File.Exists(Application.persistentDataPath + "/" + fileName + suffix + ".txt"))
			{
				StreamReader reader = new StreamReader(Application.persistentDataPath + "/" + fileName + suffix + ".txt");
				data = reader.ReadToEnd();
				reader.Close();
			}
			else
			{
				data = Resources.Load("Levels/" + "DLevel" + suffix).ToString();
			}
		}

		if(data != string.Empty)
		{
		
			string[] lines = data.Split('\n');
			
			for(int i=0; i<lines.Length/3; i++)
			{
				prefabnames[i] = lines[3*i+0];
				prefabpositions[i] = lines[3*i+1];
				prefabrotations[i] = lines[3*i+2];
			}
			
			// Existing children are destroyed before the new objects are created, so a reload
			// replaces the layer instead of duplicating it.
			foreach (Transform child in LO.transform) 
			{
				Destroy(child.gameObject);
			}
			
			for(int i=0; i<Asize; i++)
			{
				if(prefabnames[i] != null)
				{
					var pos = prefabpositions[i].Split('/');
					var rot = prefabrotations[i].Split('/');
					var position = new Vector3 ();
					var rotation = new Quaternion ();
					
					// Props are left out when the HideS pref is 1, and gates are left out in
					// expert mode.
					if(!(PlayerPrefs.GetInt("HideS")==1 && prefabnames[i]=="Prefabs/Prop2"))
					{
						if(!(expertMode && prefabnames[i]=="Prefabs/Gate2"))
						{
							// Because of the trailing '/', the final empty piece is excluded, and
							// an empty slot runs zero times.
							for(int j=0; j<pos.Length-1; j++)
							{
								var apos = pos[j].Split(',');
								var arot = rot[j].Split(',');
								position = new Vector3 (float.Parse(apos[0], CultureInfo.InvariantCulture), float.Parse(apos[1], CultureInfo.InvariantCulture), float.Parse(apos[2], CultureInfo.InvariantCulture));
								rotation = new Quaternion (float.Parse(arot[0], CultureInfo.InvariantCulture), float.Parse(arot[1], CultureInfo.InvariantCulture), float.Parse(arot[2], CultureInfo.InvariantCulture), float.Parse(arot[3], CultureInfo.InvariantCulture)) ;
								
								GameObject instance = (GameObject) Instantiate ( Resources.Load(prefabnames[i]) , position, rotation);
								
						        instance.transform.position = position;
						        instance.transform.rotation = rotation;
								instance.transform.parent = LO.transform;
								
								// Only in editing are loaded objects given LevelBuildMover, so
								// that they can be moved and saved again.
								if(!LevMode)
								{
									instance.AddComponent("LevelBuildMover");
									instance.GetComponent<LevelBuildMover>().SetPrefab(prefabnames[i]);
								}
								
								// Physics objects go to layer 0 together with their direct
								// children, and get a kinematic body limited to the Y-Z plane that
								// turns only about X. UnFreeze later releases it.
								if(suffix=="p"){
									instance.layer = 0;
									foreach(Transform child in instance.transform) 
									{
										child.gameObject.layer = 0;
									}
									Rigidbody body = (Rigidbody) instance.AddComponent(typeof(Rigidbody));
									body.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
									body.isKinematic = true;
								}
								else
									levelChanged = false;
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Sets the prefab path that the PreviousItem button pastes through Create.
	/// </summary>
	public virtual void SetCO(string co)
	{
		currentObject = co;
	}
	
	public virtual void SetCR(Quaternion cr)
	{
		currentRotation = cr;
	}
	
	/// <summary>
	/// Toggles PMode and redraws menu 0, which hides PhysicsP while PMode is off.
	/// </summary>
	public virtual void PModePressed()
	{
		if(!PMode){
			PMode = true;
			SetGUIMenu(0);
		}
		else{
			PMode = false;
			SetGUIMenu(0);
		}
	}
}
