/*
 * Draws four half-transparent grey markers with the skin's first custom style, each 15% of screen
 * width square, two along the top and two further right along the bottom.
 */
using UnityEngine;

public class CustomGUI : MonoBehaviour
{
	public GUISkin guiskin;
	public int s15;
	public int s25;
	public int s5;
	public int h;
	
	void Update () {}
	
	void Start ()
	{
		// Sizes are fixed in Start, so a later resolution change keeps the old layout.
		s15=(int)(Screen.width*0.15f);
		s25=(int)(Screen.width*0.25f);
		s5=(int)(Screen.width*0.05f);
		h=Screen.height;
	}
	void OnGUI()
	{
		GUI.color=new Color(0.5f,0.5f,0.5f,0.5f);
		GUI.Label(new Rect(s5,s5,s15,s15), "", guiskin.customStyles[0]);
		GUI.Label(new Rect((s5+s25),s5,s15,s15), "", guiskin.customStyles[0]);
		GUI.Label(new Rect((s5+s25*2),(h-s5-s15),s15,s15), "", guiskin.customStyles[0]);
		GUI.Label(new Rect((s5+s25*3),(h-s5-s15),s15,s15), "", guiskin.customStyles[0]);
	}
}
