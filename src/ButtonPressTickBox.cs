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
		Vector2 v=new Vector2(0,0);
		if(xperiaS==null)xperiaS = (Xperia) GameObject.Find("Xperia").GetComponent("Xperia");
		// When XperiaM2 exists, v stays unchanged, so only touch can hit this box.
		if(xperiaS.XperiaOn)
		{
			if(GameObject.Find("XperiaM2"))
			{
			
			}else
			if(GameObject.Find("XperiaM"))v=((XperiaMouse)GameObject.Find("XperiaM").GetComponent("XperiaMouse")).pos;
		}

		//Mobile
		if (Input.touchCount > 0) 
		{
			v=Input.GetTouch(0).position;
		}
		
		
		// Only alpha changes: fully visible under touch or pointer, fully hidden otherwise,
		// keeping the tint.
		if(guiTexture.HitTest(v))
		{
			var _sCola = 1;
			var GTCola = guiTexture.color;
			GTCola.a = _sCola;
			guiTexture.color=GTCola;
		}
		else
		{
			var ssCola = 0;
			var GGTCola = guiTexture.color;
			GGTCola.a = ssCola;
			guiTexture.color=GGTCola;
		}
	}
}
