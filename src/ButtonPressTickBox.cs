/*
 * Shows a tick-box highlight by setting its alpha to 1 while the pointer is over it and to 0
 * otherwise.
 */
using UnityEngine;

public class ButtonPressTickBox : MonoBehaviour
{
	public Xperia xperiaS;
	void Start ()
	{
		xperiaS = (Xperia) GameObject.Find("Xperia").GetComponent("Xperia");
	}
	
	void Update ()
	{	
		// Touch is read after the Xperia branch, so it takes precedence over the XperiaM mouse
		// position.
		Vector2 inputPos=new Vector2(0,0);
		if(xperiaS==null)xperiaS = (Xperia) GameObject.Find("Xperia").GetComponent("Xperia");
		// When XperiaM2 exists, inputPos stays unchanged, so only touch can hit this box.
		if(xperiaS.XperiaOn)
		{
			if(GameObject.Find("XperiaM2"))
			{
			
			}else
			if(GameObject.Find("XperiaM"))inputPos=((XperiaMouse)GameObject.Find("XperiaM").GetComponent("XperiaMouse")).pos;
		}

		//Mobile
		if (Input.touchCount > 0) 
		{
			inputPos=Input.GetTouch(0).position;
		}
		
		
		// Only alpha changes; the RGB set elsewhere is kept.
		if(guiTexture.HitTest(inputPos))
		{
			var GTCol = guiTexture.color;
			GTCol.a = 1;
			guiTexture.color=GTCol;
		}
		else
		{
			var GTCol = guiTexture.color;
			GTCol.a = 0;
			guiTexture.color=GTCol;
		}
	}
}
