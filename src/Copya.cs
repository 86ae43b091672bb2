using UnityEngine;

public class Copya : MonoBehaviour
{
	public GameObject objectA;
	/// <summary>
	/// Runs in LateUpdate so it copies the alpha after objectA's Update has set it.
	/// </summary>
	void LateUpdate ()
	{
		var af = objectA.guiTexture.color.a;
		var _c = guiTexture.color;
		_c.a = af;
		guiTexture.color=_c;
	}
}
