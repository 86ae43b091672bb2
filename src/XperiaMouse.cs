/*
 * Moves a cursor over a grid whose cells are screen fractions in columns and rows, scaled by
 * screen size. Passing a grid edge on a slider menu pages the Sliders object instead, and the
 * Options layout overrides some positions. A gamepad A press hands the cursor point to the start
 * menu, pause menu or crashed bike controller as a tap, according to the flags set.
 */
using UnityEngine;

[System.Serializable]
public class XperiaMouse : MonoBehaviour {
	private GameObject XperiaO;
	public float[] columns = new float[5];
	public float[] rows = new float[5];
	public int startColumn;
	public int startRow;
	public int column = 0;
	public int row = 0;
	public Vector2 pos;
	public Xperia xperiaS;
	public int h;
	public int w;
	// slider changes
	public bool slider;
	public int sliderNumber;
	/// <summary>
	/// Current slider page, from 1 to sliderNumber.
	/// </summary>
	private int sliderN = 1;
	public bool StartMenu;
	public bool PauseMenu;
	public bool CrashMenu;
	public bool Options;
	public void Start() {
		xperiaS = GameObject.Find("Xperia").GetComponent<Xperia>();
		h = Screen.height;
		w = Screen.width;
	}
	
	public void OnEnable() {

		// Resets to the start cell; on the first enable Unity calls this before Start, when w and
		// h are still 0, and Update recomputes pos each frame.
		column = startColumn;
		row = startRow;
		pos = new Vector2(columns[column]*w, rows[row]*h);
		
	}
	
	
	public void Update () {
		if(xperiaS == null)
			xperiaS = GameObject.Find("Xperia").GetComponent<Xperia>();
		
		if(Input.GetKeyDown("right") || Input2.mRight)
			column++;
		if(Input.GetKeyDown("left") || Input2.mLeft)
			column--;
		if(Input.GetKeyDown("up") || Input2.mUp)
			row--;
		if(Input.GetKeyDown("down") || Input2.mDown)
			row++;
		// On Options, rows 2 to 4 have only one column.
		if(Options)
		{
			if(row>1 && row<5)
				column = 0;
		}
		if(row<0)
			row = 0;
		if(row>= rows.Length)
			row = rows.Length-1;
		// The else belongs to the inner if: past the left edge the previous slider page opens at
		// column 4, else column stays 0. E.g. sliderN 2 and column -1 give sliderN 1, column 4 and
		// Sliders x 0.
		if(column<0)
			if(slider && sliderN>1)
		{
			sliderN--;
			column = 4;
	var slidersPos = GameObject.Find("Sliders").transform.position;
			slidersPos.x = 0-0.75f*(sliderN-1);
			GameObject.Find("Sliders").transform.position = slidersPos;
		}
		else
			column = 0;
		// Past the right edge the next page opens at column 0, e.g. sliderN 1 to 2 moves Sliders x
		// to -0.75.
		if(column>=columns.Length)
			if(slider && sliderN<sliderNumber)
				{
					sliderN++;
					column = 0;
			var slidersPos = GameObject.Find("Sliders").transform.position;
					slidersPos.x = 0-0.75f*(sliderN-1);
					GameObject.Find("Sliders").transform.position = slidersPos;
				}
			else
				column = columns.Length-1;
		
		pos = new Vector2(columns[column]*w, rows[row]*h);
		// Options rows 3 and 4 and the first cell of row 5 use fixed x positions instead of the
		// column table.
		if(Options)
		{
			if(row>2 && row <5)
				pos.x = 0.68f*w;
			if(row == 5 && column ==0)
				pos.x = 0.44f*w;
			
		}
		if(Input.GetKeyDown("joystick button 0") || Input2.mAPress)
		{
			if(StartMenu)
			{
				Camera.main.GetComponent<StartGUI>().touchLPos = pos;
				Camera.main.GetComponent<StartGUI>().xperiaTap = true;
			}
			if(PauseMenu)
			{
				Camera.main.GetComponent<Pause2>().touchLPos = pos;
				Camera.main.GetComponent<Pause2>().xperiaTap = true;

			}
			if(CrashMenu)
			{
				GameObject.Find("Bike").GetComponent<BikeControllerstickbike>().touchLPos = pos;
				GameObject.Find("Bike").GetComponent<BikeControllerstickbike>().xperiaTap = true;

			}
		}
	}
}
