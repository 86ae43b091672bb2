/*
 * Keeps the object's height inside a band by shifting it 0.99 whenever it leaves, so y 0.9 becomes
 * -0.09.
 */
using UnityEngine;

[System.Serializable]
public class SeperatorJumper : MonoBehaviour {
    
    // Update is called once per frame
    void Update () {
        var yPos = gameObject.transform.position.y;
        if (yPos > 0.85f)
        {
            var tempPos = transform.position;
            tempPos.y = yPos - 0.99f;
            transform.position = tempPos;
        }
        // yPos is read before the first shift, so at most one shift happens per frame.
        if (yPos <= -0.14f)
        {
            var tempPos = transform.position;
            tempPos.y = yPos + 0.99f;
            transform.position = tempPos;
        }
    }
}
