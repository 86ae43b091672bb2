/*
 * On awake, swaps this GUI texture to letter when Input2.isMogaActive() returns true.
 */
using System;
using UnityEngine;

[Serializable]
public class LetterChange : MonoBehaviour
{
	public Texture letter;
	public virtual void  Awake (){
		if(Input2.isMogaActive())
		{
			guiTexture.texture = letter;
		}
	}

	public virtual void  Update (){}

}
