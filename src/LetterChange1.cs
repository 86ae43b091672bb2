/*
 * On awake, swaps this GUI texture to letter only when Input2.isMogaActive() and
 * Input2.isMogaPro() both return true.
 */
using System;
using UnityEngine;

[Serializable]
public class LetterChange1 : MonoBehaviour
{
	public Texture letter;
	public virtual void  Awake (){
		if((Input2.isMogaActive()
				&& Input2.isMogaPro()))
		{
			guiTexture.texture = letter;
		}
	}

	public virtual void  Update (){}

}
