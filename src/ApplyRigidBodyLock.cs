/*
 * Adds a hinge joint that breaks at strength force and torque once the rigidbody stops being
 * kinematic.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ApplyRigidBodyLock : MonoBehaviour {
	public bool kineticOff = true;
	public int strength = 2;

	public void  Update (){
		if(kineticOff && !rigidbody.isKinematic){
			// Cleared before starting, so only one coroutine is started.
			kineticOff = false;
			StartCoroutine(ApplyJoint());	
		}
		
	}

	public IEnumerator  ApplyJoint (){
		yield return 5;
		HingeJoint hinge = (HingeJoint)gameObject.AddComponent(typeof(HingeJoint));
		hinge.breakForce = strength;
		hinge.breakTorque = strength;
	}

}
