using UnityEngine;

[System.Serializable]
public class TabletTutorial : MonoBehaviour {
	public float tabletX;
	public float tabletY;
	public virtual void Start() {
		if((PlayerPrefs.GetInt("Tablet") == 1)) {
			transform.localScale = ((transform.localScale * 0.5f));
			float tabletXTemp = tabletX;
			var 
			tempPos = transform.position;
			tempPos.x = tabletXTemp;
			transform.position = tempPos;
			if(!(tabletY <= 0)) {
				float tabletYTemp = tabletY;
				tempPos = transform.position;
				tempPos.y = tabletYTemp;
				transform.position = tempPos;
			}
		}
	}
}
