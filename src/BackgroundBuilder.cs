/*
 * Builds a backdrop on Start by instantiating prefabs as children at fixed local offsets. The back
 * wall is always placed, and the top, bottom, left and right flags add a roof, floor and side
 * walls.
 */
using UnityEngine;

[System.Serializable]
public class BackgroundBuilder : MonoBehaviour {
	public GameObject Swall;
	public GameObject Floor,Roof;
	public GameObject Bwall;

	public bool top,bottom,left,right;
	/// <summary>
	/// Reused for each piece, so only the last instantiated piece stays referenced.
	/// </summary>
	private GameObject newplank;

	public void  Start () {
		newplank = (GameObject) Instantiate(Bwall);
		newplank.transform.parent = transform;
		newplank.transform.localPosition = new Vector3 (0,15,15);
		newplank.transform.localRotation = Quaternion.Euler (0,0,0);


		if(top){
			newplank = (GameObject) Instantiate(Roof);
			newplank.transform.parent = transform;
			// The roof is tilted 20 degrees about z.
			newplank.transform.localPosition = new Vector3 (10.11831f,33.23f,15);
			newplank.transform.localRotation = Quaternion.Euler (0,0,20);

		}
		if(bottom){
			newplank = (GameObject) Instantiate(Floor);
			newplank.transform.parent = transform;
			newplank.transform.localPosition = new Vector3 (10,0,15);
			newplank.transform.localRotation = Quaternion.Euler (0,0,0);
		}
		if(left){
			newplank = (GameObject) Instantiate(Swall);
			newplank.transform.parent = transform;
			newplank.transform.localPosition = new Vector3 (10,15,0);
			newplank.transform.localRotation = Quaternion.Euler (0,90,0);
			// When there is a roof, the side wall is raised to y 18.5 and scaled to (0.1, 37, 20)
			// so that it extends up beside the roof.
			if (top){
				newplank.transform.localPosition = new Vector3 (10,18.5f,0);
				newplank.transform.localScale = new Vector3 (0.1f,37,20);
			}
				
		}
		if(right){
			newplank = (GameObject) Instantiate(Swall);
			newplank.transform.parent = transform;
			// Sits at z 30, mirroring the left wall at z 0 around the back wall at z 15.
			newplank.transform.localPosition = new Vector3 (10,15,30);
			newplank.transform.localRotation = Quaternion.Euler (0,90,0);
			if (top){
				newplank.transform.localPosition = new Vector3 (10,18.5f,30);
				newplank.transform.localScale = new Vector3 (0.1f,37,20);
			}
		}
	}
	
	
}
