/*
 * When the bike enters, sends it AtEnd, which need not have a receiver, and tags a finish event,
 * marked as user-made when Mode is 3.
 */
using UnityEngine;

[System.Serializable]
public class TriggerEnd : MonoBehaviour {
	public virtual void Update() {
	}
	
	public virtual void OnTriggerEnter(Collider other) {
		if(other.gameObject.name == "Bike") {
			other.gameObject.SendMessage("AtEnd", null, SendMessageOptions.DontRequireReceiver);
			if((PlayerPrefs.GetInt("Mode") == 3)) LocalyticsController.tagEvent("UserMade_FinishLevel"); else LocalyticsController.tagEvent("FinishLevel");
		}
	}
}
