/*
 * On the OnCrash message it hides this object and its children and spawns deadReplacement in the
 * same pose, matching child poses by name and taking the velocity of the object named Bike.
 */
using UnityEngine;

[System.Serializable]
public class ReplacementCrash : MonoBehaviour {
    public Transform deadReplacement;
    void OnCrash() {
        gameObject.SetActiveRecursively(false);
        if (deadReplacement) {
            var dead = (Transform) Instantiate(deadReplacement, transform.position, transform.rotation);
            CopyTransformsRecurse(transform, dead);
            dead.rigidbody.velocity = GameObject.Find("Bike").rigidbody.velocity;
        }
    }

    public static void CopyTransformsRecurse(Transform src, Transform dst) {
        dst.position = src.position;
        dst.rotation = src.rotation;
		
		// Only direct children are looked up by name at each level; unmatched children keep their
		// spawned pose.
		foreach(Transform child in dst)
		{
            var curSrc = src.Find(child.name);
            if (curSrc) {
                CopyTransformsRecurse(curSrc, child);
            }
        }
    }
}
