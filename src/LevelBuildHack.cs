/*
 * Runs an in-game level editor. Pointer hit tests on named GUI textures switch between three menus
 * and toggle editing flags, and the object menu spawns a prefab at the pointer, projected onto the
 * x = 0 plane. Spawned objects go under LOn, or under LOp if they carry a Rigidbody, which stays
 * kinematic until UnFreeze releases it. Save and Load share three parallel string arrays and write
 * or read a text file with three lines per prefab: its name, its positions and its rotations. The
 * suffix "p" selects LOp in both, so a level and its physics layer are kept as two files, and
 * SetGUIMenu must follow any flag change so the button visuals match.
 */
using UnityEngine;
using System.Globalization;
using System.IO;

[System.Serializable]
public class LevelBuildHack : MonoBehaviour {
	private string copyright = "copyright© 2011 Alex Example";
	
	/// <summary>
	/// Menu selects the active menu: 0 is the builder, 1 the object choice, 2 the background
	/// choice, and 10 hides every menu but keeps the arrows. IsButtonPressed reads h and w as the
	/// height and width of the touch area.
	/// </summary>
	public int h, w, Menu;
	public bool BOn = true, LevMode = false, BuildMode = false, ProMode = false, BMode = false, PMode = false, RMode = true;
	
	
	/// <summary>
	/// Bounds every loop in Save and Load over the prefab arrays, so it must not exceed their
	/// length of 60.
	/// </summary>
	public int Asize = 60;
	
	/// <summary>
	/// TouchDetect sets these flags. touchDown is true only on the first frame of a press,
	/// touchDown2 stays true while the press is held, and touchUp is true only on the first frame
	/// after release.
	/// </summary>
	public bool 
		touchDown, 
		touchDown2, 
		touchUp;
	public RaycastHit hit;
	/// <summary>
	/// LO is the container that the last Save or Load used. LOn holds non-physics objects and LOp
	/// holds objects with a Rigidbody.
	/// </summary>
	public GameObject LO, LOn, LOp;
	
	/// <summary>
	/// These arrays are parallel: slot i holds one prefab path, plus the joined positions and
	/// rotations of every placement of that prefab.
	/// </summary>
	private string[] prefabnames = new string[60], prefabpositions = new string[60], prefabrotations = new string[60];
	public int syby4;
	/// <summary>
	/// Holds four flags; index 0 is the top screen band and index 3 the bottom one.
	/// </summary>
	private UnityScript.Lang.Array button = new UnityScript.Lang.Array();
	public string currentObject;
	/// <summary>
	/// Create applies this rotation when keepRotation is set, so a repeated placement matches the
	/// last one.
	/// </summary>
	public Quaternion currentRotation = new Quaternion();
	
	public Vector3 BPos;
	/// <summary>
	/// These are grid cells of 30 units for backgrounds, computed in the background menu of DoGUI2
	/// and used by CreateB.
	/// </summary>
	public int BPosy, BPosz;
	public bool GridLock = true;
	
	public BSG[] LevelBSG = new BSG[30];
	public BSG[] LevelBSGPro = new BSG[10];

	public bool setLevelOnce = true;
	public bool setBuildOnce = true;
	
	public bool levelChanged = false;
	
	public bool downloadMode = false;
	public bool downloadLevelSet = false;
	public bool expertMode = false;
	
	public string proTxt = "";
	public string FileName = "";
	
	public GameObject tapToContinue;
	

	//	###############################
	//	############ START ############
	//	###############################
	public void Start()
	{
		tapToContinue.SetActiveRecursively(false);
	}
	
	
	//	################################
	//	############ UPDATE ############
	//	################################
	public void Update() {

	}

	//	########################################
	//	############ UNFREEZE (on))) ############
	//	########################################
	public void UnFreeze() {
		// Recurses into every descendant, so rigidbodies nested inside placed objects are released
		// too.
		foreach (Transform t in GameObject.Find("LevelObjectsP").transform) {
			UnFreezeRecurse(t);
		}
	}

	//	###################################################
	//	############ UNFREEZERECURSIVE  (on))) ############
	//	###################################################
	public void UnFreezeRecurse(Transform src) {
		
		if(src.gameObject.GetComponent<Rigidbody>() != null)
		{
			src.gameObject.GetComponent<Rigidbody>().isKinematic = false;
			// Waking the body means one that slept while kinematic starts simulating at once.
			src.gameObject.GetComponent<Rigidbody>().WakeUp();
		}
			
		
		foreach(Transform t in src)
        {
			UnFreezeRecurse(t);
        }
	}

	
	//	###########################################################
	//	############ ISGAMEPAUSED ############
	//	###########################################################
	public bool IsGamePaused() {
		return (Time.timeScale == 0);
	}
	
	
	
	//	#########################################################
	//	############ BUTTONS ############
	//	#########################################################
	public bool DoGUI2()
	{
		// Returns true if the pointer hit one of the current menu's controls. Each branch returns
		// right away, so at most one control acts per call.
		var mousePos = Input.mousePosition;
		
		//Level Builer menu
		if(Menu == 0)
		{
			// Re-spawns the last placed prefab with the stored rotation.
			if(GameObject.Find("PreviousItem").guiTexture.HitTest(mousePos))
			{
				Create(currentObject, true);
				return true;
			}
			if(GameObject.Find("Build").guiTexture.HitTest(mousePos))
			{
				SetGUIMenu(1);
				return true;
			}
			if(GameObject.Find("BMode").guiTexture.HitTest(mousePos))
			{
				if(!BMode) {
					BMode = true;
					SetGUIMenu(0);
				}
				else {
					BMode = false;
					SetGUIMenu(0);
				}
				return true;
			}
			if(GameObject.Find("Physics").guiTexture.HitTest(mousePos))
			{
				PModePressed();
				return true;
			}
			// Only the button for switching to the other state is visible, so only that one is
			// tested. While RMode is on, XDrag turns it off.
			if(RMode)
			{
				if(GameObject.Find("XDrag").guiTexture.HitTest(mousePos))
				{
					RMode = false;
					SetGUIMenu(0);
					return true;
				}
			}
			else
			{
				if(GameObject.Find("Rotate").guiTexture.HitTest(mousePos))
				{
					RMode = true;
					SetGUIMenu(0);
					return true;
				}
			}
			if(GridLock)
			{
				if(GameObject.Find("GLockOff").guiTexture.HitTest(mousePos))
				{
					GridLock = false;
					SetGUIMenu(0);
					return true;
				}
			}
			else
			{
				if(GameObject.Find("GLockOn").guiTexture.HitTest(mousePos))
				{
					GridLock = true;
					SetGUIMenu(0);
					return true;
				}
			}
			
		}
		
		//Choice of Object menu
		else if (Menu == 1)
		{
			if(GameObject.Find("Plank").guiTexture.HitTest(mousePos))
			{
				Create("Prefabs/Plank2");
				SetGUIMenu(0);
				return true;
			}
			if(GameObject.Find("Crate").guiTexture.HitTest(mousePos))
			{
				Create("Prefabs/Crate2");
				SetGUIMenu(0);
				return true;
			}
			if(GameObject.Find("Barrel").guiTexture.HitTest(mousePos))
			{
				Create("Prefabs/Barrel2");
				SetGUIMenu(0);
				return true;
			}
			if(GameObject.Find("Gate").guiTexture.HitTest(mousePos))
			{
				Create("Prefabs/Gate2");
				SetGUIMenu(0);
				return true;
			}
			if(GameObject.Find("Prop").guiTexture.HitTest(mousePos))
			{
				Create("Prefabs/Prop2");
				SetGUIMenu(0);
				return true;
			}
			if(GameObject.Find("Back").guiTexture.HitTest(mousePos))
			{
				SetGUIMenu(0);
				return true;
			}
		}
		
		//Choice of Background menu
		else if (Menu == 2)
		{
			// The background buttons are children of Menu2 named "0" to "14", and the same index
			// names the prefab under Prefabs/Background.
			for(int i=0; i<15; i++)
			{
				if(GameObject.Find("Menu2").transform.Find(i.ToString()).guiTexture.HitTest(mousePos))
				{
					// The cast truncates toward zero, so negative values are stepped down one
					// cell. For example, BPos.y = -10 gives (int)(-0.33) = 0, then -1.
					BPosy = (int)(BPos.y/30);
					BPosz = (int)(BPos.z/30);
					if(BPos.y < 0)
						BPosy--;
					if(BPos.z < 0)
						BPosz--;
					CreateB("Prefabs/Background/" + i.ToString());
					SetGUIMenu(0);
					return true;
				}
			}
			if(GameObject.Find("Back").guiTexture.HitTest(mousePos))
			{
				SetGUIMenu(0);
				return true;
			}
		}
		return false;
		
	}
	
	
	//	###########################################################
	//	############ SETGUIMENU ############
	//	###########################################################
	public void SetGUIMenu(int m)
	{
		Menu = m;
		// Activates the whole GUI tree first and then hides the groups that don't belong to menu
		// m. Without this, a menu hidden earlier would stay hidden.
		GameObject.Find("GUIControls").SetActiveRecursively(true);
		if(m == 0)
		{
			GameObject.Find("Arrows").SetActiveRecursively(false);
			GameObject.Find("Menu1").SetActiveRecursively(false);
			GameObject.Find("Menu2").SetActiveRecursively(false);
			// ButtonPressed and PhysicsP are the "on" visuals, so they are hidden while their flag
			// is off.
			if(!BMode)
				GameObject.Find("ButtonPressed").SetActiveRecursively(false);
			if(!PMode)
				GameObject.Find("PhysicsP").SetActiveRecursively(false);
			// Hides the button for the current mode and leaves the toggle to the other mode
			// visible.
			if(RMode)
				GameObject.Find("Rotate").SetActiveRecursively(false);
			else
				GameObject.Find("XDrag").SetActiveRecursively(false);
			if(GridLock)
				GameObject.Find("GLockOn").SetActiveRecursively(false);
			else
				GameObject.Find("GLockOff").SetActiveRecursively(false);
			
		}
		
		else if(m == 1)
		{
			GameObject.Find("Arrows").SetActiveRecursively(false);
			GameObject.Find("Menu0").SetActiveRecursively(false);
			GameObject.Find("Menu2").SetActiveRecursively(false);
		}
		
		else if(m == 2)
		{
			GameObject.Find("Arrows").SetActiveRecursively(false);
			GameObject.Find("Menu1").SetActiveRecursively(false);
			GameObject.Find("Menu0").SetActiveRecursively(false);
		}
		
		else if(m == 10)
		{
			GameObject.Find("Menu1").SetActiveRecursively(false);
			GameObject.Find("Menu0").SetActiveRecursively(false);
			GameObject.Find("Menu2").SetActiveRecursively(false);
		}
	}
	
	//	###########################################################
	//	############ CREATE ############
	//	###########################################################
	public void Create(string path, bool keepRotation)
	{
		levelChanged = true;
		var mousePos = Input.mousePosition;
		// The path is relative to a Resources folder, for example "Prefabs/Crate2".
		var gameobject = (GameObject)Instantiate(Resources.Load(path));
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // The distance along the ray to the x = 0 plane, so GetPoint(xdist) lands on the build
        // plane; a camera at x = -10 looking along +x gives a distance of 10.
        float xdist = ray.origin.x / Mathf.Abs(ray.direction.x);
		// LevelBuildMover keeps the prefab path that Save later reads back through GetPrefab.
		gameobject.AddComponent("LevelBuildMover");

		if(keepRotation) gameobject.transform.rotation = currentRotation;
		
		// Forces x to 0. The y and z values come from the ray point at xdist.
		gameobject.transform.position = new Vector3(0, Camera.main.ScreenPointToRay(mousePos).GetPoint(xdist).y, Camera.main.ScreenPointToRay(mousePos).GetPoint(xdist).z);
		
		gameobject.transform.parent = LOn.transform;	

		
		gameobject.GetComponent<LevelBuildMover>().SetPrefab(path);
		
		
		gameobject.SendMessage("RActivate");
		
		
		
		 Camera.main.GetComponent<CamFollow>().RActivate();
		
		currentObject = path;
		// The object is reparented from LOn to LOp, so only Save("p") writes it. Being kinematic
		// keeps it fixed while editing.
		if(gameobject.GetComponent<Rigidbody>()!= null)
		{
			gameobject.GetComponent<Rigidbody>().isKinematic = true;
			gameobject.transform.parent = LOp.transform;
		}
	}
	
	public void Create(string path)
	{
		Create(path, false);
	}
	
	//	###########################################################
	//	############ CREATEB ############
	//	###########################################################
	public void CreateB(string path)
	{
		levelChanged = true;
		var mousePos = Input.mousePosition;
		var gameobject = (GameObject)Instantiate(Resources.Load(path));
		gameobject.AddComponent("LevelBuildMover");
		
		// Places the background at x = -5, behind the build plane. For example, BPosy = -1 and
		// BPosz = 2 give (-5, -31, 55).
		gameobject.transform.position = new Vector3(-5, BPosy*30-1, BPosz*30-5);
		gameobject.transform.parent = LOn.transform;	
	
		gameobject.GetComponent<LevelBuildMover>().SetPrefab(path);
		
	}	
	
	//	#######################################################
	//	############ TOUCH DETECT ############
	//	#######################################################
	
	public void TouchDetect()
	{
		// This must run once per frame. On the press frame both flags become true, and on the next
		// frame touchDown clears. On release, touchUp is true for one frame; on the frame after,
		// touchDown2 is already false, so touchUp drops back.
		if (Input.touchCount <= 0 && !Input.GetMouseButton (0)) {
			touchUp = false;
			if (touchDown2) 
				touchUp = true;
			touchDown = false;
			touchDown2 = false;
		}
			
			
		if (Input.touchCount > 0 || Input.GetMouseButton (0)) {
			if (touchDown)
				touchDown = false;
			if (touchDown2 == false) {
				touchDown = true;
				touchDown2 = true;
			}
		}
	}	
	//	#######################################################
	//	############ IS BUTTON PRESSED ############
	//	#######################################################
	
	public void IsButtonPressed()
	{
		int x = -1;
		int y = -1;
		// Resets the flags on each call. Only a single touch supplies coordinates; otherwise y
		// stays -1 and no band matches.
		for (int i = 0; i < 4; i++) {button[i] = false;}
		if(Input.touchCount==1) 
		{
			x = (int)Input.GetTouch(0).position.x;
			y = (int)Input.GetTouch(0).position.y;
		}
		if(touchDown && x < w*0.15f)
		{

			for(int i = 0; i < 4; i++)
			{
				// For example, with h = 800, y = 100 falls in band 0 and sets button[3], and y =
				// 700 sets button[0]. The comparisons are strict, so y = 200 matches no band.
				if((i*h*0.25f) < y && y < (i+1)*h*0.25f)
					button[3-i] = true;
			}
		}
	}
	
	//	#######################################################
	//	############ SAVE ############
	//	#######################################################
	
	public void Save(string suffix)
	{
		if(suffix == "p")
		{
			LO = LOp;
		}
		else
		{
			LO = LOn;
		}
		
		if(suffix == "")
		{
			// A plain Save resets both best-score keys of the current level to 99999 and clears
			// levelChanged.
			PlayerPrefs.SetFloat(PlayerPrefs.GetString("CurrentLevel")+"best", 99999);
			EncryptedPlayerPrefs.SetFloat(PlayerPrefs.GetString("CurrentLevel")+"bestH", 99999);
			levelChanged = false;
		}
		
		for(int i=0; i<Asize; i++)
		{
			prefabnames[i] = "";
			prefabpositions[i] = "";
			prefabrotations[i] = "";
		}
		
		// length counts the distinct prefab names seen, so each slot groups every placement of one
		// prefab; prefabnames[0..length) never holds duplicates.
		int length = 0;
		foreach(Transform child in LO.transform) {
			bool hasBeen = false;
			// Every child of LO is expected to carry LevelBuildMover; the path it returns is the
			// key for grouping.
			string prefabname = child.gameObject.GetComponent<LevelBuildMover>().GetPrefab();
			for(int j=0; j<length; j++)
			{
				if(prefabname == prefabnames[j])
					hasBeen = true;
			}
			
			if(!hasBeen)
			{
				prefabnames[length] = prefabname;
				length++;
			}
			
			for(int j=0; j<length; j++)
			{
				if(prefabname == prefabnames[j])
				{
					// Using the invariant culture keeps '.' as the decimal point, so Load's
					// invariant parsing reads the values back. Each entry ends in '/'.
					prefabpositions[j] += string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}/", child.position.x, child.position.y, child.position.z);
					prefabrotations[j] += string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}/", child.rotation.x, child.rotation.y, child.rotation.z, child.rotation.w);
				}
			}
		}
		// Save and Load build the same path under persistentDataPath.
		string filePath = Application.persistentDataPath + "/" + FileName + suffix + ".txt";
		var writer = File.CreateText(filePath);
		// Writes all Asize slots, with unused slots as empty lines, so the file always has 3 *
		// Asize lines.
		for(int i=0; i<Asize; i++)
		{
			writer.WriteLine (prefabnames[i]);
			writer.WriteLine (prefabpositions[i]);
			writer.WriteLine (prefabrotations[i]);
		}
		writer.Close();
	}
	
	//	#######################################################
	//	############ LOAD ############
	//	#######################################################
	
	public void Load(string fileName)
	{
		// Loads the non-physics layer.
		Load("", fileName);
	}                               
	
	public void Load(string suffix, string fileName)
	{
		if(suffix == "p")
		{
			LO = LOp;
		}
		else
		{
			LO = LOn;
		}
		
		for(int i=0; i<Asize; i++)
		{
			prefabnames[i] = "";
			prefabpositions[i] = "";
			prefabrotations[i] = "";
		}
		
		string data = "";
		
		// In LevMode without downloadMode, the level comes from a bundled text asset. Otherwise it
		// comes from the saved file, and falls back to the bundled DLevel asset if that file is
		// missing.
		if(LevMode && !downloadMode)
		{
			// A missing asset loads as null, which tests false, so data stays "" and the scene is
			// left untouched.
			if (Resources.Load("Levels/" + fileName + suffix))
				data = Resources.Load("Levels/" + fileName + suffix).ToString();
		}
		else
		{
			print("loadlevel");
			if(File.Exists(Application.persistentDataPath + "/" + fileName + suffix + ".txt")) {
				StreamReader reader = new StreamReader(Application.persistentDataPath + "/" + fileName + suffix + ".txt");
				data = reader.ReadToEnd();
				reader.Close();
			}
			else {
				data = Resources.Load("Levels/" + "DLevel" + suffix).ToString();
			}
		}
		
		if(data != "")
		{
			// A file from Save ends with a newline, so splitting 3 * Asize lines gives 3 * Asize +
			// 1 pieces, and integer division by 3 still yields Asize slots.
			string[] lines = data.Split("\n"[0]);
			
			for (int i=0; i < lines.Length/3; i++)
				{
					prefabnames[i] = lines[3*i];
					prefabpositions[i] = lines[3*i+1];
					prefabrotations[i] = lines[3*i+2];
				}
				
			// Clears the container before rebuilding it from the file.
			foreach (Transform child in LO.transform)
			{
				Destroy (child.gameObject);
			}
			for(int i=0; i<Asize; i++)
			{
				if(prefabnames[i] != null)
				{
					string[] posArray = prefabpositions[i].Split("/"[0]);
					string[] rotArray = prefabrotations[i].Split("/"[0]);
					Vector3 p = new Vector3();
					Quaternion r = new Quaternion();

					// Prop2 is skipped when the HideS preference is 1, and Gate2 is skipped in
					// expertMode.
					if(!(PlayerPrefs.GetInt("HideS") == 1 && prefabnames[i] == "Prefabs/Prop2"))
						if(!expertMode || (expertMode && prefabnames[i] != "Prefabs/Gate2"))
						for(int j=0; j<posArray.Length-1; j++)
						{
							string[] apos = posArray[j].Split(","[0]);
							string[] arot = rotArray[j].Split(","[0]);
							p = new Vector3(float.Parse(apos[0], CultureInfo.InvariantCulture), float.Parse(apos[1], CultureInfo.InvariantCulture), float.Parse(apos[2], CultureInfo.InvariantCulture));
							r = new Quaternion(float.Parse(arot[0], CultureInfo.InvariantCulture), float.Parse(arot[1], CultureInfo.InvariantCulture), float.Parse(arot[2], CultureInfo.InvariantCulture), float.Parse(arot[3], CultureInfo.InvariantCulture));
							GameObject instance = (GameObject)Instantiate(Resources.Load(prefabnames[i]), p, r);
							
							instance.transform.position = p;
							instance.transform.rotation = r;
							instance.transform.parent = LO.transform;
							
							// Tags each loaded object with its prefab path.
							InfoOnObject info = (InfoOnObject) instance.AddComponent(typeof(InfoOnObject));
							info.prefabName = prefabnames[i];
							
							// For the physics layer, this sets layer 0 on the object and its
							// direct children. The rigidbody's constraints lock x position and
							// rotation about y and z, so motion stays in the y-z plane, and the
							// body stays kinematic until UnFreeze.
							if(suffix == "p"){
							instance.layer = 0;
							foreach (Transform child in instance.transform){
								child.gameObject.layer = 0;
							}

							Rigidbody body = (Rigidbody) instance.AddComponent(typeof(Rigidbody));
							body.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX;
							body.isKinematic = true;
							}
							else
								levelChanged = false;
						}
				}
			}
		}
	}
	
	/// <summary>
	/// SetCO and SetCR store the prefab and rotation that PreviousItem re-creates.
	/// </summary>
	public void SetCO(string co)
	{
		currentObject = co;
	}
	
	public void SetCR(Quaternion cr)
	{
		currentRotation = cr;
	}
	
	/// <summary>
	/// Toggles PMode and redraws menu 0, so PhysicsP shows or hides to match.
	/// </summary>
	public void PModePressed()
	{
		if(!PMode) {
			PMode = true;
			SetGUIMenu(0);
		}
		else {
			PMode = false;
			SetGUIMenu(0);
		}
	}
	
	public void Main() {
	
	}
}
