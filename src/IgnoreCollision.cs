/*
 * At start, turns off physics collisions between the wheel object's collider and this object's
 * collider.
 */
using System;
using UnityEngine;

[Serializable]
public class IgnoreCollision : MonoBehaviour
{
	public GameObject wheel;
	public virtual void  Start (){
		Physics.IgnoreCollision(wheel.collider, this.collider, true);
	}

}
