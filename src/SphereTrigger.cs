using UnityEngine;

[System.Serializable]
public class SphereTrigger : MonoBehaviour {
    
	// Update is called once per frame
	void Update () {
	
	}
    
	/// <summary>
	/// Sends PJTrue on every physics step while a plank other than the parent stays inside.
	/// </summary>
	void OnTriggerStay(Collider other) {
		// First we check if the object that entered in that collider was what we need.
		if(other.gameObject.tag == "Plank" && other.transform != transform.parent) 
			transform.parent.gameObject.SendMessage("PJTrue", other.transform);
	}

	/// <summary>
	/// Any plank leaving sends PJFalse, even while another plank is still inside.
	/// </summary>
	void OnTriggerExit(Collider other) {
		// First we check if the object that entered in that collider was what we need.
		if(other.gameObject.tag == "Plank" && other.transform != transform.parent)
			transform.parent.gameObject.SendMessage("PJFalse");
	}
}
