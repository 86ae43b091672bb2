using UnityEngine;

public class ButtonPress : MonoBehaviour
{
	public Xperia xperiaS;
	void Start ()
	{
		xperiaS = (Xperia) GameObject.Find("Xperia").GetComponent("Xperia");
	}
	
	void Update ()
	{	
		Vector2 inputPos=new Vector2(0,0);
		if(xperiaS==null)xperiaS = (Xperia) GameObject.Find("Xperia").GetComponent("Xperia");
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
			// Touch is read after the pointer, so a live touch always overrides the pointer
			// position.
			inputPos=Input.GetTouch(0).position;
		}
		
		// With no touch and no pointer, inputPos stays at the origin, which still hit-tests a button at
		// the bottom-left corner.
		if (guiTexture.HitTest (inputPos)) guiTexture.color = Color.white;
		else guiTexture.color = Color.gray;
	}
}
