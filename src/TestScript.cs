/*
 * Every frame, puts child "PJ" at this object's position and rotation, then offsets it by Height
 * along the object's tilt about x: z gains Height times cos(angle) and y loses Height times
 * sin(angle).
 */
using UnityEngine;

[System.Serializable]
public class TestScript : MonoBehaviour {
	public virtual void Update() {
		float Height = (-3);
		Vector3 center = transform.position;
		Transform plane = transform.FindChild("PJ");
		float angle = ((transform.rotation.eulerAngles.x * Mathf.Deg2Rad));
		plane.transform.position = center;
		plane.transform.rotation = transform.rotation;
		// With an x rotation of 0 and Height -3, z drops by 3 and y stays; at 90 degrees z stays
		// and y rises by 3.
		float zpos = ((plane.transform.position.z + ((Height * Mathf.Cos(angle)))));
		var tempPos = plane.transform.position;
		tempPos.z = zpos;
		plane.transform.position = tempPos;
		float ypos = ((plane.transform.position.y - ((Height * Mathf.Sin(angle)))));
		tempPos = plane.transform.position;
		tempPos.y = ypos;
		plane.transform.position = tempPos;
		plane.transform.parent = transform;
	}
}
