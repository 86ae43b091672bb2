/*
 * Shows the pressed texture on a touched submit slider only while its SubmitCover child is fully
 * transparent.
 */
using UnityEngine;

public class ButtonPressSliderSubmit : MonoBehaviour
{
	public Texture SliderB;
	public Texture SliderBP;
	
	void Update ()
	{	
		Vector2 inputPos=new Vector2(0,0);
		//Mobile
		if (Input.touchCount > 0) 
		{
			inputPos=Input.GetTouch(0).position;
		}
				
		if(guiTexture.HitTest(inputPos))
		{
			// With a visible cover, a hit leaves whatever texture is already set.
			if( transform.FindChild("SubmitCover").guiTexture.color.a==0)
			guiTexture.texture=SliderBP;
		}
		else guiTexture.texture=SliderB;
	}
}
