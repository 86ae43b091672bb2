/*
 * Does nothing: its only method, Update, is empty.
 */
using UnityEngine;

[System.Serializable]
public class Tutorial : MonoBehaviour {
	public virtual void Update() {
	}
}
