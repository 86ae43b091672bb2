/*
 * Removes any Rigidbody from its object and, checking every frame, keeps it parented under
 * LevelObjectsP.
 */
using UnityEngine;

public class DestroyRigidBody : MonoBehaviour
{
	
	void Update ()
	{
		if(gameObject.rigidbody!=null)
		{
			Destroy(rigidbody);
			transform.parent=GameObject.Find("LevelObjectsP").transform;
		}
		else if(transform.parent.name!="LevelObjectsP")transform.parent=GameObject.Find("LevelObjectsP").transform;
	}
}
