/*
 * Highlights a GUI button while the current pointer is over it. Touch sets the pointer first; with
 * Xperia mode on, the highlighter's position, then XperiaM2's, then XperiaM's replaces it, tried
 * in that order.
 */
using UnityEngine;

public class ButtonPress2 : MonoBehaviour
{
	public Color sCol;
	public Xperia xperiaS;
	void Start ()
	{
		xperiaS = (Xperia) GameObject.Find("Xperia").GetComponent("Xperia");
		// The starting colour is kept so that un-hovering restores it and hovering can reuse its
		// alpha.
		sCol = guiTexture.color;
	}
	
	void Update ()
	{	
		Vector2 inputPos=new Vector2(0,0);
		//Mobile
		if (Input.touchCount > 0) 
		{
			inputPos=Input.GetTouch(0).position;
		}
		
		if(xperiaS.XperiaOn)
		{
			if(GameObject.Find("XperiaHighlighter"))
				inputPos=((XperiaDownloadMenu)GameObject.Find("XperiaHighlighter").GetComponent("XperiaDownloadMenu")).pos;
			else if(GameObject.Find("XperiaM2"))
				inputPos=((XperiaMouse)GameObject.Find("XperiaM2").GetComponent("XperiaMouse")).pos;
			else if(GameObject.Find("XperiaM"))
				inputPos=((XperiaMouse)GameObject.Find("XperiaM").GetComponent("XperiaMouse")).pos;
		}
		
		if (guiTexture.HitTest (inputPos)) 
		{
			guiTexture.color = Color.white;
			// Only the alpha is copied back, so a hovered button is white at its original
			// transparency.
			var GTCol = guiTexture.color;
			GTCol.a = sCol.a;
			guiTexture.color = GTCol;
		}
		else guiTexture.color = sCol;
	}
}
