/*
 * Shows the rating for one row of a scrolling level list. The row wraps between the bottom and the
 * top of the screen and moves its slot index by nine as it does. It fills its text once from
 * LevelSharer's filtered table and ratings, and stays filled until a wrap or ResetMenuToUnset
 * clears levelSet.
 */
using System;
using System.Globalization;
using UnityEngine;

[Serializable]
public class DownloadMenuRating : MonoBehaviour
{
	public int startNum;
	private int currentNum;
	public bool levelSet;
	public virtual void  Start (){
		currentNum = startNum;
		guiText.text = string.Empty;
	}

	public virtual void  Update (){
		var yPos = transform.position.y;
		int levelIndex;
		Vector3 pos;

		// A row that rises past 0.84 drops by 0.99 and takes the slot nine places on. For example,
		// y 0.86 becomes -0.13 and slot 3 becomes 12.
		if((yPos > 0.84F))
		{
			pos = transform.position;
			pos.y = yPos - 0.99F;
			transform.position = pos;
			currentNum += 9;
			guiText.text = string.Empty;
			levelSet = false;
		}
		if((yPos <= -0.15F))
		{
			pos = transform.position;
			pos.y = yPos + 0.99F;
			transform.position = pos;
			currentNum -= 9;
			guiText.text = string.Empty;
			levelSet = false;
		}
		if(levelSet == false)
		{
			levelIndex = Camera.main.GetComponent<LevelSharer>().filtered[currentNum];
			if((Camera.main.GetComponent<LevelSharer>().levelRatings[levelIndex].Length) > 1)
			{
				// Only ratings longer than one character are parsed, using the invariant culture,
				// and shown with two decimals, so "3.5" shows as "3.50".
				guiText.text = float.Parse(Camera.main.GetComponent<LevelSharer>().levelRatings[levelIndex], CultureInfo.InvariantCulture).ToString("F2");
				levelSet = true;
			}
			// Past the end of a complete list: an "N" slot, or a slot that the filter maps to no level (999).
			else if((Camera.main.GetComponent<LevelSharer>().levelRatings[currentNum] == "N")
				|| ((levelIndex == 999) && !Camera.main.GetComponent<LevelSharer>().moreLevels))
			{
				guiText.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Clears the text and levelSet, so the next Update looks the rating up again.
	/// </summary>
	public virtual void  ResetMenuToUnset (){
		guiText.text = string.Empty;
		levelSet = false;
	}
}
