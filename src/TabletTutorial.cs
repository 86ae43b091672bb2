/*
 * When the stored "Tablet" preference is 1, Start halves this object's scale and moves it to
 * tabletX, and also to tabletY only when tabletY is positive.
 */
using UnityEngine;

[System.Serializable]
public class TabletTutorial : MonoBehaviour {
	public float tabletX;
	public float tabletY;
	public virtual void Start() {
		if((PlayerPrefs.GetInt("Tablet") == 1)) {
			transform.localScale = ((transform.localScale * 0.5f));
			var tempPos = transform.position;
			tempPos.x = tabletX;
			transform.position = tempPos;
			if(!(tabletY <= 0)) {
				tempPos = transform.position;
				tempPos.y = tabletY;
				transform.position = tempPos;
			}
		}
	}
}
