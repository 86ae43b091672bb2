/*
 * Drives one row of a scrolling level list. The row wraps between top and bottom, moves its slot
 * by nine, and shows the level name that LevelSharer's filtered table maps its slot to. While the
 * row sits in a band near the top, it writes its slot into LevelSharer as the current level.
 * Tapping the named row, or an xTap from the XperiaHighlighter object over it, starts
 * LevelSharer.setLevelDetails. The levelSet flag stops the name lookup from repeating until a wrap
 * or ResetMenuToUnset clears it.
 */
using System;
using UnityEngine;

[Serializable]
public class DownloadMenuText : MonoBehaviour
{
	public int startNum;
	private int currentNum;
	public bool touchDown;
	public bool touchDown2;
	public bool touchUp;
	public bool touchTap;
	public float touchTime;
	public Vector2 touchPos;
	public Vector2 touchLPos;
	public Touch touch1;
	public bool levelSet;
	public virtual void  Start (){
		currentNum = startNum;
		guiText.text = ("Loading Level " + currentNum) + "...";
	}

	public virtual void  Update (){
		var yPos = transform.position.y;
		int levelIndex;
		Vector3 pos;

		// Wrapping at 0.85 moves the row down by 0.99 and nine slots on, so y 0.86 becomes -0.13
		// and slot 5 becomes 14.
		if((yPos >= 0.85F))
		{
			pos = transform.position;
			pos.y = yPos - 0.99F;
			transform.position = pos;
			currentNum += 9;
			guiText.text = ("Loading Level " + currentNum) + "...";
			levelSet = false;
		}
		if((yPos < -0.14F))
		{
			pos = transform.position;
			pos.y = yPos + 0.99F;
			transform.position = pos;
			currentNum -= 9;
			guiText.text = ("Loading Level " + currentNum) + "...";
			levelSet = false;
		}
		// Inside the band from 0.74 up to 0.85, this row's slot becomes LevelSharer.currentLevel
		// every frame.
		if(((yPos < 0.85F)
			&& (yPos >= 0.74F)))
		{
			Camera.main.GetComponent<LevelSharer>().currentLevel = currentNum;
			Camera.main.GetComponent<LevelSharer>().currentLevelMenu = startNum;
		}
		if(!(levelSet))
		{
			levelIndex = Camera.main.GetComponent<LevelSharer>().filtered[currentNum];
			if((Camera.main.GetComponent<LevelSharer>().levelNames[levelIndex].Length) > 2)
			{
				guiText.text = Camera.main.GetComponent<LevelSharer>().levelNames[levelIndex];
				levelSet = true;
				// Placeholder names are shown but leave levelSet false, so the row keeps polling
				// for a real name.
				if(((guiText.text == "Enter Search Here") || (guiText.text == "No Results Found")))
				{
					levelSet = false;
				}
			}
			// Past the end of a complete list: an "N" slot, or a slot that the filter maps to no level (999).
			else if((Camera.main.GetComponent<LevelSharer>().levelNames[currentNum] == "N")
				|| ((levelIndex == 999) && !Camera.main.GetComponent<LevelSharer>().moreLevels))
			{
				guiText.text = string.Empty;
			}
		}
		TouchDetect();
		// touchUp is true only on the frame after a release, and touchLPos is the last held
		// position, so releasing over the named text sends its name and slot.
		if(((levelSet
			&& touchUp)
			&& guiText.HitTest(touchLPos)))
		{
			Debug.Log(("Sending Level " + guiText.text));
			Camera.main.GetComponent<LevelSharer>().StartCoroutine(Camera.main.GetComponent<LevelSharer>().setLevelDetails(guiText.text, currentNum));
		}
		if(((levelSet
			&& (GameObject.Find("XperiaHighlighter")).GetComponent<XperiaDownloadMenu>().xTap)
			&& guiText.HitTest((GameObject.Find("XperiaHighlighter")).GetComponent<XperiaDownloadMenu>().xPos)))
		{
			Debug.Log(("Sending Level " + guiText.text));
			Camera.main.GetComponent<LevelSharer>().StartCoroutine(Camera.main.GetComponent<LevelSharer>().setLevelDetails(guiText.text, currentNum));
		}
	}

	public virtual void  ResetMenuToUnset (){
		guiText.text = ("Loading Level " + currentNum) + "...";
		levelSet = false;
	}

	/// <summary>
	/// A touch or left mouse button sets touchDown on the first pressed frame only, while
	/// touchDown2 stays true until release. touchUp is true on the first frame with no input after
	/// a press. touchPos and touchTime are taken at the press, and touchLPos is taken on every held
	/// frame.
	/// </summary>
	public virtual void  TouchDetect (){
		if((!(Input.touchCount > 0)
			&& !(Input.GetMouseButton(0))))
		{
			touchUp = false;
			if(touchDown2)
			{
				touchUp = true;
			}
			touchDown = false;
			touchDown2 = false;
			touchTap = false;
		}
		if((Input.touchCount > 0
			|| Input.GetMouseButton(0)))
		{
			if(touchDown)
			{
				touchDown = false;
			}
			if(!(touchDown2))
			{
				touchDown = true;
				touchDown2 = true;
			}
			touchLPos = Input.mousePosition;
		}
		if(touchDown)
		{
			touchPos = Input.mousePosition;
			touchTime = Time.time;
		}
		// A tap needs a release within one second and under 20 pixels of drift. For example, a
		// press at (100,100) that was last held at (110,105) after 0.4 seconds is about 11.2
		// pixels away, so it counts as a tap.
		if((touchUp
			&& !((Time.time - touchTime) >= 1)
			&& !(Vector2.Distance(touchPos, touchLPos) >= 20)))
		{
			touchTap = true;
		}
	}
}
