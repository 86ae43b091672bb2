/*
 * Sends OnCrash to the Bike when a trigger is entered while the bike is simulated, ignoring
 * colliders whose material has dynamic friction exactly 0.95532.
 */
using UnityEngine;

public class Crash : MonoBehaviour
{
	private GameObject Bike;
	void Start ()
	{
		if(!Bike)Bike = GameObject.Find("Bike");
	}
	
	void Update ()
	{
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.material.dynamicFriction!=0.95532f&&!GameObject.Find("Bike").rigidbody.isKinematic)
		{
			// When the cached Bike is missing, this trigger only looks it up and sends nothing.
			if(!Bike)Bike = GameObject.Find("Bike");
			else Bike.SendMessage("OnCrash");
		}
	}
}
