/*
 * Makes a GUI button one of a group of mode selectors. A mouse press on it tells every sibling
 * which number is active and asks the main camera's LevelSharer to switch to that mode.
 */
using UnityEngine;

public class ButtonPressLevelSort : MonoBehaviour
{
	public Texture B;
	public Texture BP;
	public int ObjectNum;
	public bool isActive;
	
	void Update ()
	{	
		Vector2 pressPos=new Vector2(0,0);
		if(Input.GetMouseButtonDown(0))pressPos=Input.mousePosition;
				
		if (guiTexture.HitTest(pressPos))
		{
			transform.parent.BroadcastMessage("SetActive",ObjectNum);
			((LevelSharer)Camera.main.GetComponent("LevelSharer")).SelectMode(ObjectNum);
		}
	}
	
	void SetActive(int ONum)
	{
		// Every child of the parent gets the broadcast, this one included, so only the matching
		// button shows BP.
		isActive=ONum==ObjectNum;
		if(isActive)guiTexture.texture=BP;else guiTexture.texture=B;
	}
}
