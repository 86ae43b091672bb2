/*
 * Builds up to fifteen level buttons in Awake, five per row over three rows, labelled from
 * startI+1 and stopping at levelIndex endI-1.
 */
using UnityEngine;

public class CreateSlider : MonoBehaviour
{
	public GameObject ButtonPre;
	public float yDif;
	public float xDif;
	public int startI;
	public int endI;
	
	void Awake ()
	{
		for(int i=0;i<15;i++)
		{
			int levelIndex=i+startI;
			// x is i mod 5 and y is i div 5; i = 7 gives column 2, row 1, placed 2·xDif right of
			// and yDif below the top-left slot.
			int x=i-(5*(i/5));
			int y=i/5;
			GameObject buttonTemp=(GameObject)Instantiate(ButtonPre);
			buttonTemp.transform.parent=transform;
			buttonTemp.transform.localPosition=new Vector3(-0.3114286f+(xDif*x),0.28333f-(yDif*y),1);
			buttonTemp.transform.localScale=new Vector3(0.1428571f,0.23f,1);
			foreach(Transform t in buttonTemp.transform)
			{
				// Labels are 1-based and zero-padded; levelIndex 8 shows "09", levelIndex 9 shows "10".
				if(levelIndex<9)
				{
					t.guiText.text="0"+(levelIndex+1);
					buttonTemp.name="L0"+(levelIndex+1);
				}
				else
				{
					t.guiText.text=""+(levelIndex+1);
					buttonTemp.name="L"+(levelIndex+1);
				}
			}
			// Checked after the button is built, so levelIndex endI-1 still gets a button.
			if(levelIndex==(endI-1))break;
		}
	}
	
	void Update ()
	{	
	}
}
