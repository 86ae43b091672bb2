/*
 * Moves a faint highlight over a scrolling list of downloadable levels and a download button,
 * driven by keys, the gamepad helper Input2 or touch. Each frame Update runs only while the Xperia
 * component reports XperiaOn; otherwise it just hides the texture. Column 0 walks the list rows
 * and scrolls the DownloadMenu object, column 1 is the download button. A confirm press either
 * selects a row by hit test or starts LevelSharer's download coroutine. TouchDetect runs inside
 * Update and supplies the release position used as a tap.
 */
using UnityEngine;

[System.Serializable]
public class XperiaDownloadMenu : MonoBehaviour {
	public int column = 0;
	public int row = 0;
	public Vector2 pos;
	public Vector2 xPos;
	public bool xTap = false;
	public int oNum = 1;
	public int h;
	public int w;
	public bool touchDown;
	public bool touchDown2;
	public bool touchUp;
	public bool touchTap;
	public float touchTime;
	public Vector2 touchPos;
	public Vector2 touchLPos;
	public Touch touch1;
	/// <summary>
	/// Screen size is cached once, so later resolution changes are not picked up.
	/// </summary>
	public void Start() {
		h = Screen.height;
		w = Screen.width;
	}
	
	public void Update () {								
		if(GameObject.Find("Xperia").GetComponent<Xperia>().XperiaOn==false)
		{	var tempColor = guiTexture.color;
			tempColor.a = 0;
			guiTexture.color = tempColor;}
		else
		{
	var tempColor = guiTexture.color;
		tempColor.a = 0.0627f;
		guiTexture.color = tempColor;

		// Rows can only change while on the list column; the button column has no rows.
		if(Input.GetKeyDown("right") || Input2.mRight)
		column++;
		if(Input.GetKeyDown("left") || Input2.mLeft)
		column--;
		if(column == 0)
		{
			if(Input.GetKeyDown("up") || Input2.mUp)
			row--;
			if(Input.GetKeyDown("down") || Input2.mDown)
			row++;
		}
		// Row has no upper limit here; the list scrolls instead.
		if(row<0)
			row = 0;
		if(column<0)
			column = 0;
		if(column>1)
			column = 1;
	var localPos = transform.localPosition;
		// Rows are spaced 0.11 apart from 0.75 down, e.g. row 3 gives 0.75 - 0.33 = 0.42.
		localPos.y = 0.75f-0.11f*row;
		transform.localPosition = localPos;
		// When the highlight leaves the band 0.09 to 0.75, the DownloadMenu is shifted one row
		// spacing to bring it back into view.
		if(transform.position.y>0.75f)
		{
	var menuPos = GameObject.Find("DownloadMenu").transform.position;
			menuPos.y = GameObject.Find("DownloadMenu").transform.position.y-0.11f;
			GameObject.Find("DownloadMenu").transform.position = menuPos;
		}
		if(transform.position.y<0.09f)
		{
	var menuPos = GameObject.Find("DownloadMenu").transform.position;
			menuPos.y = GameObject.Find("DownloadMenu").transform.position.y+0.11f;
			GameObject.Find("DownloadMenu").transform.position = menuPos;
		}
		pos = new Vector2(0,0);
		// Cursor point in pixels for HitTest: near the left edge at the highlight's height.
		pos = new Vector2(0.02f*w,transform.position.y*h);

		// On the button column the highlight is hidden and the cursor points at the button.
		if(column == 1)
		{
			pos = new Vector2(0.75f*w, 0.267f*h);
	var hiddenColor = guiTexture.color;
			hiddenColor.a = 0;
			guiTexture.color = hiddenColor;
		}
		TouchDetect();
		// A touch release overrides the cursor with the last touched point.
		if(touchUp)
		{
			pos = touchLPos;
		}
		// xTap is set on a row selection and cleared on the next frame, so it lasts one frame.
		if(xTap)
		{
			xTap = false;
		}
		if (touchUp || Input.GetKeyDown("joystick button 0")||Input.GetButtonDown ("Fire1")||Input2.mAPress)
		{
			if(column == 1)
			{
				// A download starts only if a level name object exists and the loading overlay is
				// fully transparent, which blocks a second download while one is shown.
				if(GameObject.Find ("Level Name"))
					if(GameObject.Find("LoadingLevel").guiTexture.color.a == 0)
				{
	var loadingColor = GameObject.Find("LoadingLevel").guiTexture.color;
					loadingColor.a = 0.5f;
					GameObject.Find("LoadingLevel").guiTexture.color = loadingColor;
					Camera.main.GetComponent<LevelSharer>().StartCoroutine(Camera.main.GetComponent<LevelSharer>().downloadAndRun(
						GameObject.Find("Level Name").guiText.text));
					// Returns to the list after starting the download.
					column = 0;
				}
			}
			else if(guiTexture.HitTest(pos))
			{
				// The stored row point keeps the left-edge x whatever the touch x was.
				pos.x = 0.02f*w;
				xPos = pos;
				xTap = true;
				column = 1;
			}
		}
		// Modes are kept in 1 to 4; each change is broadcast to the Buttons children and passed to
		// LevelSharer.
		if(Input.GetKeyDown(KeyCode.RightShift) || Input2.mRTPress)
		{
			if(oNum < 4)
			{
				oNum++;
				GameObject.Find("Buttons").BroadcastMessage("SetActive", oNum);
				Camera.main.GetComponent<LevelSharer>().SelectMode(oNum);
			}
		}
		if(Input.GetKeyDown(KeyCode.LeftShift) || Input2.mLTPress)
		{
			if(oNum > 1)
			{
				oNum--;
				GameObject.Find("Buttons").BroadcastMessage("SetActive", oNum);
				Camera.main.GetComponent<LevelSharer>().SelectMode(oNum);
			}
		}
		
	}
}
	
	/// <summary>
	/// Tracks a press as: touchDown for its first frame only, touchDown2 while held, touchUp for
	/// one frame after release, and touchTap when that release is within 1 second and under 20
	/// pixels of where it began.
	/// </summary>
	public void TouchDetect() {
		if (Input.touchCount <= 0 && !Input.GetMouseButton(0)){
			touchUp = false;
			// touchUp is raised only on the frame right after a held press ends.
			if(touchDown2)
				touchUp = true;
			touchDown=false;
			touchDown2=false;
			touchTap=false;
		}
		
		if (Input.touchCount > 0 || Input.GetMouseButton(0)){
			
			
			if (touchDown)
				touchDown=false;
			
			if(!touchDown2)
			{
				touchDown=true;
				touchDown2=true;
			}
			
			// Mouse position is read for touch too, tracking the latest point while held.
			touchLPos = Input.mousePosition;
			
		}
		
		if (touchDown)
		{
			touchPos = Input.mousePosition;
			touchTime = Time.time;
		}
		
		
		
		if (touchUp && !(Time.time - touchTime >= 1) && !(Vector2.Distance(touchPos, touchLPos) >= 20))
		{
			touchTap = true;
		}
	}
}
