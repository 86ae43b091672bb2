/*
 * When the bike enters, activates this object and its children and sends the bike AtStart without
 * the DontRequireReceiver option.
 */
using UnityEngine;

[System.Serializable]
public class TriggerStart : MonoBehaviour {
	public virtual void Start() {
	}
	
	public virtual void Update() {
	}
	
	public virtual void OnTriggerEnter(Collider other) {
		if(other.gameObject.name == "Bike") {
			gameObject.SetActiveRecursively(true);
			other.gameObject.SendMessage("AtStart", null);
		}
	}
}
