/*
 * Swaps a slider button between its normal and pressed textures by hit-testing the pointer each
 * frame. Touch supplies the pointer unless Xperia mode is on and XperiaM2 or XperiaM exists, whose
 * mouse position then wins.
 */
using UnityEngine;

public class ButtonPressSlider : MonoBehaviour
{
	public Texture SliderB;
	public Texture SliderBP;
	public Xperia xperiaS;
	public Color sCol;
	
	void Start ()
	{
		sCol=guiTexture.color;
		xperiaS = (Xperia) GameObject.Find("Xperia").GetComponent("Xperia");
	}
	
	void Update ()
	{	
		Vector2 inputPos=new Vector2(0,0);
		// Looked up again whenever the reference is null, not only in Start.
		if(xperiaS==null)xperiaS = (Xperia) GameObject.Find("Xperia").GetComponent("Xperia");
		//Mobile
		if (Input.touchCount > 0) 
		{
			inputPos=Input.GetTouch(0).position;
		}
		
		if(xperiaS.XperiaOn)
		{
			if(GameObject.Find("XperiaM2"))
			{
				inputPos=((XperiaMouse)GameObject.Find("XperiaM2").GetComponent("XperiaMouse")).pos;
			}else
			if(GameObject.Find("XperiaM"))inputPos=((XperiaMouse)GameObject.Find("XperiaM").GetComponent("XperiaMouse")).pos;
		}
		
		if(guiTexture.HitTest(inputPos))
		{
			guiTexture.texture=SliderBP;
			// Pressed state is drawn in white; the colour saved in Start comes back when not
			// hovered.
			guiTexture.color=Color.white;
		}
		else{guiTexture.texture=SliderB;guiTexture.color=sCol;}
	}
}
