/*
 * When an object named "Bike" enters, sends it AntiGravity once; stop stays false until
 * GravityReset makes the trigger fire again.
 */
using UnityEngine;

[System.Serializable]
public class TriggerAntiGravity : MonoBehaviour {
	public bool stop = true;
	public virtual void Update() {
	}
	
	public virtual void OnTriggerEnter(Collider other) {
		if((other.gameObject.name == "Bike" && stop)) {
			gameObject.SetActiveRecursively(true);
			other.gameObject.SendMessage("AntiGravity");
			stop = false;
		}
	}
	
	public virtual void GravityReset() {
		stop = true;
	}
}
