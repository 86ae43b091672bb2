/*
 * Sets up an on-screen arrow texture: stretches it by the screen aspect, places and hides it from
 * saved preferences, and halves it on tablets. Each frame it goes invisible while the Xperia
 * component reports XperiaOn, and otherwise reapplies the hide rules.
 */
using UnityEngine;

[System.Serializable]
public class ArrowSetup : MonoBehaviour {
	public float wh;
	public bool lean;

	private GameObject  XperiaO;
	public Xperia xperiaS;

	private bool tablet;
	public float arrowTPos;
	
	
	public void  Start () {
		float w = Screen.width;
		float h = Screen.height;
		wh = w/h;
		guiTexture.color = new Color (0.5f,0.5f,0.5f,0.4f);
		Vector3 scale = transform.localScale;
		// For example, an 800x480 screen gives wh of about 1.667, so the y scale grows by that
		// factor.
		scale.y *= wh;
		transform.localScale = scale;

		MoveArrows();
		HideArrows();

		XperiaO = GameObject.Find("Xperia");
		xperiaS = GameObject.Find("Xperia").GetComponent<Xperia>();

		if (PlayerPrefs.GetInt("Tablet") == 1) 
			tablet = true;


		if(tablet){
			transform.localScale *= 0.5f;
			Vector3 pos = transform.position;
			pos.x = arrowTPos;
			transform.position = pos;
		}	
	}
	
	public void  MoveArrows (){
		if(lean){
			// Applies only when lean is set: BPos 1 sets y to 0.15, BPos 2 sets it to 0.8, and any
			// other value leaves the position as it is.
			if (PlayerPrefs.GetInt("BPos") == 1) {
				Vector3 pos = transform.position;
				pos.y = 0.15f;
				transform.position = pos;
			}
			if (PlayerPrefs.GetInt("BPos") == 2) {
				Vector3 pos = transform.position;
				pos.y = 0.8f;
				transform.position = pos;
			}
		}
	}
	
	public void  HideArrows (){
		// HideA 1 or TempHide 2 hides the arrow. HideA 2 restores alpha 0.4 only when TempHide is
		// not 2, so TempHide takes precedence.
		if (PlayerPrefs.GetInt("HideA") == 1 || PlayerPrefs.GetInt("TempHide") == 2) {
			Color c = guiTexture.color;
			c.a = 0;
			guiTexture.color = c;
		}
		if (PlayerPrefs.GetInt("HideA") == 2 && PlayerPrefs.GetInt("TempHide") != 2) {
			Color c = guiTexture.color;
			c.a = 0.4f;
			guiTexture.color = c;
		}
	}
	
	public void  LateUpdate (){
		if(xperiaS == null)	xperiaS = GameObject.Find("Xperia").GetComponent<Xperia>();
		if (xperiaS.XperiaOn) {
			Color c = guiTexture.color;
			c.a = 0;
			guiTexture.color = c;
		}
		else 
			HideArrows();
	}


	public bool  XperiaMode (){
		return XperiaO.GetComponent<Xperia>().XperiaOn;
	}

}
