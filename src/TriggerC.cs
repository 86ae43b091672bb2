/*
 * When an object named "Bike" enters, sends it AtCheckpoint with this trigger's position moved 4
 * down in y and 1 back in z.
 */
using UnityEngine;

[System.Serializable]
public class TriggerC : MonoBehaviour {
	public virtual void Update() {
	}
	
	public virtual void OnTriggerEnter(Collider other) {
		if(other.gameObject.name == "Bike") {
			gameObject.SetActiveRecursively(true);
			other.gameObject.SendMessage("AtCheckpoint", new Vector3(transform.position.x, (transform.position.y - 4), (transform.position.z - 1)));
		}
	}
}
