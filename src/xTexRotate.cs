/*
 * Holds four public float values x, y, z and w; Start and Update do nothing.
 */
using UnityEngine;

[System.Serializable]
public class xTexRotate : MonoBehaviour {
	public float x;
	public float y;
	public float z;
	public float w;
	public void Start() {
 
	}
	
	public void Update () {

	}
}
