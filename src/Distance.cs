using UnityEngine;

public class Distance : MonoBehaviour
{
	public float dAtStart;
	public float currentD;
	public GameObject Bike;
	public GUIText gui;
	public bool expertMode;
	void Start()
	{
		if(PlayerPrefs.GetInt("Mode")==4)
		{
			expertMode=true;
			var _y = 0.2f;
			var _TP = GameObject.Find("Timer GUI").transform.position;
			_TP.x = _y;
			GameObject.Find("Timer GUI").transform.position=_TP;	
		}
	}
	
	void Update ()
	{
		if(expertMode)
		{
			if(!((BikeControllerstickbike)Bike.GetComponent("BikeControllerstickbike")).crashed)
				currentD=dAtStart+Bike.transform.position.z;
			// Clamped at zero so travel behind the start never shows a negative value.
			if(currentD<0)currentD=0;
			// Distance is shown times 100 with group separators and no decimals.
			gui.text=(currentD*100).ToString("N0");
		}
	}
}
