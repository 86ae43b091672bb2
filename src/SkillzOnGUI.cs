/*
 * Dims this GUI texture unless the stored SkillzEnabled flag is 1, and asks Skillz once, on the
 * second LateUpdate, whether to set that flag.
 */
using UnityEngine;

[System.Serializable]
public class SkillzOnGUI : MonoBehaviour {

	
	public bool firstFrame = true;
	public bool secondFrame = false;
	
    void CheckAtStart () {
		// The flag is only ever set to 1 here, so once stored it is never asked again or cleared.
		if(EncryptedPlayerPrefs.GetInt("SkillzEnabled", 0) != 1)
		{
			Debug.Log("CheckingSkillz");
			if (Skillz.IsSkillzEnabled()) {
				Debug.Log("SkillzTrue");
				EncryptedPlayerPrefs.SetInt("SkillzEnabled", 1);
			}
		}
		var skillz = EncryptedPlayerPrefs.GetInt("SkillzEnabled", 0);
		Debug.Log("Skillz is " + skillz);
    }
	
	void LateUpdate ()
	{
		// This runs before the firstFrame block, so the check lands on the second call, not the
		// first.
		if (secondFrame == true) 
		{
			secondFrame = false;
			CheckAtStart ();
		}
		if (firstFrame == true) {
			secondFrame = true;
			firstFrame = false;
		}
		
		
		if(EncryptedPlayerPrefs.GetInt("SkillzEnabled", 0) != 1)
		{
			var tempColor = guiTexture.color;
			tempColor.a = 0.25f;
			guiTexture.color = tempColor;
		}
		else
		{
			var tempColor = guiTexture.color;
			tempColor.a = 1f;
			guiTexture.color = tempColor;
		}
	}
}
