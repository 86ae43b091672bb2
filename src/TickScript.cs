/*
 * Keeps a tick overlay in step with this GUI texture's color: any non-gray color spawns one
 * "Prefabs/Tick" child, and going back to gray destroys every child, not only the tick.
 */
using UnityEngine;

[System.Serializable]
public class TickScript : MonoBehaviour {
	public bool tickOn;
	public virtual void Update() {
		// tickOn stops the tick from being spawned or destroyed again on every frame.
		if(((guiTexture.color != Color.gray) && !tickOn)) TurnTickOn();
		if(((guiTexture.color == Color.gray) && tickOn)) TurnTickOff();
	}
	
	public virtual void TurnTickOn() {
		tickOn = true;
		var objTick = ((GameObject)Instantiate(Resources.Load("Prefabs/Tick")));
		objTick.transform.parent = transform;
		objTick.transform.localPosition = new Vector3(0, 0, ((transform.position.z + 1)));
		objTick.transform.localScale = new Vector3(1, 1, 1);
	}
	
	public virtual void TurnTickOff() {
		tickOn = false;
		foreach(Transform child in transform) {
			Destroy(child.gameObject);
		}
	}
}
