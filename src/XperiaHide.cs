using UnityEngine;

[System.Serializable]
public class XperiaHide : MonoBehaviour {
	public Color sCol;
	public Xperia xperiaS;
	public int upD = -1;
	public void Start() {
		xperiaS = GameObject.Find("Xperia").GetComponent(typeof(Xperia)) as Xperia;
		sCol = guiTexture.color;
		float ia = 0.5f;
		Color temp = guiTexture.color;
		temp.a = ia;
		guiTexture.color = temp;
	}
	
	public void Update () {
		if(xperiaS.XperiaOn)
		{
	float ia;Color temp = guiTexture.color;
			// Step of 0.01 per frame, so one sweep takes about 40 frames and depends on frame
			// rate.
			ia = guiTexture.color.a+0.01f*upD;
			temp.a = ia;
			guiTexture.color = temp;
			if(guiTexture.color.a<0.1f)
				upD=1;
			if(guiTexture.color.a>0.5f)
				upD=-1;
		}
		else
		{
			float ia;Color temp = guiTexture.color;
			ia = 0;
			temp.a = ia;
			guiTexture.color = temp;
		}
	}
}
