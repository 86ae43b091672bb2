/*
 * Shows a medal or tick on one row of a scrolling download list. When the row goes above 0.85 or
 * to -0.14 and below, it wraps by 0.99, its slot moves by 9 entries and the icon clears. While
 * unset, it maps the slot through LevelSharer.filtered and picks the texture from the saved
 * Download_<name>Medal value.
 */
using UnityEngine;

public class DownloadMenuMedal : MonoBehaviour
{
	public int startNum;
	private int currentNum;
	public bool levelSet;
	public Texture bronzeT;
	public Texture silverT;
	public Texture goldT;
	public Texture tickT;
	
	/// <summary>
	/// Re-enabling forces the icon to be looked up again.
	/// </summary>
	void OnEnable()
	{
		levelSet=false;
	}
	void Start ()
	{
		currentNum=startNum;
		var GTCol = guiTexture.color;
		GTCol.a = 0;
		guiTexture.color=GTCol;
	}
	
	void Update ()
	{
		var tY = transform.position.y;
		if(tY>0.85f)
		{
			var pos = transform.position;
			pos.y = tY-0.99f;
			transform.position=pos;
			currentNum+=9;
			var GTCol = guiTexture.color;
			GTCol.a = 0;
			guiTexture.color=GTCol;
			levelSet=false;
		}
		if(tY<=-0.14f)
		{
			var pos = transform.position;
			pos.y = tY+0.99f;
			transform.position=pos;
			currentNum-=9;
			var GTCol = guiTexture.color;
			GTCol.a = 0;
			guiTexture.color=GTCol;
			levelSet=false;
		}
		if(!levelSet )
		{
			// levelSet stays false when the name is too short, so this lookup repeats every frame
			// until a name appears.
			var levelIndex=((LevelSharer)Camera.main.GetComponent("LevelSharer")).filtered[currentNum];
			if(((LevelSharer)Camera.main.GetComponent("LevelSharer")).levelNames[levelIndex].Length>1)
			{
			var medal=PlayerPrefs.GetInt("Download_"+(((LevelSharer)Camera.main.GetComponent("LevelSharer")).levelNames[levelIndex])+"Medal");
			var GTCol = guiTexture.color;
			GTCol.a = 0.5f;
			guiTexture.color=GTCol;
				// -1 shows the tick and 1 to 3 bronze, silver and gold at half alpha; 0 hides it;
				// other values keep the previous texture at half alpha.
				if(medal==-1)guiTexture.texture=tickT;
				if(medal==1)guiTexture.texture=bronzeT;
				if(medal==2)guiTexture.texture=silverT;
				if(medal==3)guiTexture.texture=goldT;
				if(medal==0)
				{
					var GTColor = guiTexture.color;
					GTColor.a = 0;
					guiTexture.color=GTColor;
				}
			levelSet=true;
			}
			// Past the end of a complete list: an "N" slot, or a slot that the filter maps to no level (999).
			else if(((LevelSharer)Camera.main.GetComponent("LevelSharer")).levelRatings[currentNum]=="N"
				|| (levelIndex==999 && !((LevelSharer)Camera.main.GetComponent("LevelSharer")).moreLevels))
			{
				var GTCol = guiTexture.color;
				GTCol.a = 0;
				guiTexture.color=GTCol;
			}
		}
	}
	
	/// <summary>
	/// Hides the icon and forces a fresh lookup on the next Update.
	/// </summary>
	void ResetMenuToUnset()
	{
		var GTCol = guiTexture.color;
		GTCol.a = 0;
		guiTexture.color=GTCol;
		levelSet=false;
	}
}
