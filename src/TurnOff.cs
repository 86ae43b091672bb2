/*
 * Each time it is enabled, waits the given seconds of real time, unaffected by Time.timeScale,
 * then deactivates this object and its children.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TurnOff : MonoBehaviour {
	public float seconds;
	public virtual void OnEnable() {
		StartCoroutine(Deactivate());
    }

	public virtual IEnumerator Deactivate() {
		var realTime = Time.realtimeSinceStartup;
		while(((realTime + seconds) > Time.realtimeSinceStartup)) {
			yield return 1;
		}
		gameObject.SetActiveRecursively(false);
	}
}
