/*
 * Each LateUpdate, dims this GUI texture. It turns gray at alpha 0.25 when OpenFeint reports no
 * login, or when start is false and the saved Mode is 2. A false start lowers the alpha to 0.1,
 * and an OFButton texture always ends at alpha 0.5.
 */
using System;
using UnityEngine;

[Serializable]
public class HighScoreOn : MonoBehaviour
{
	public bool start;
	public bool OFButton;
	public virtual void  LateUpdate (){
		if(((Camera.main.GetComponent<OpenFeintController>().LoggedIn()
					== false)
				|| (start == false
					&& PlayerPrefs.GetInt("Mode") == 2)))
		{
			guiTexture.color = Color.gray;

			var color = guiTexture.color;
			color.a = 0.25F;
			guiTexture.color = color;
			if(start == false)
			{
				color = guiTexture.color;
				color.a = 0.1F;
				guiTexture.color = color;
			}
			// OFButton is checked last, so its 0.5 alpha overrides the 0.1 set for a false start.
			if(OFButton)
			{
				color = guiTexture.color;
				color.a = 0.5F;
				guiTexture.color = color;
			}
		}
		else if(OFButton)
		{
			var color = guiTexture.color;
			color.a = 0.5F;
			guiTexture.color = color;
		}
	}
}
