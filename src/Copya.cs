/*
 * Copies objectA's GUITexture alpha onto this one in LateUpdate, after Update has run this frame.
 */
using UnityEngine;

public class Copya : MonoBehaviour
{
	public GameObject objectA;
	void LateUpdate ()
	{
		var alpha = objectA.guiTexture.color.a;
		var color = guiTexture.color;
		color.a = alpha;
		guiTexture.color=color;
	}
}
