/*
 * While XperiaOn, pulses the texture alpha between about 0.1 and 0.5 by 0.01 per frame; otherwise
 * hides it.
 */
using UnityEngine;

[System.Serializable]
public class XperiaHide : MonoBehaviour {
	public Color sCol;
	public Xperia xperiaS;
	/// <summary>
	/// Fade direction: -1 fading out, 1 fading in.
	/// </summary>
	public int upD = -1;
	public void Start() {
		xperiaS = GameObject.Find("Xperia").GetComponent<Xperia>();
		sCol = guiTexture.color;
		Color color = guiTexture.color;
		color.a = 0.5f;
		guiTexture.color = color;
	}
	
	public void Update () {
		if(xperiaS.XperiaOn)
		{
	Color color = guiTexture.color;
			color.a = guiTexture.color.a+0.01f*upD;
			guiTexture.color = color;
			if(guiTexture.color.a<0.1f)
				upD=1;
			if(guiTexture.color.a>0.5f)
				upD=-1;
		}
		else
		{
			Color color = guiTexture.color;
			color.a = 0;
			guiTexture.color = color;
		}
	}
}
