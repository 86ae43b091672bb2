/*
 * In Mode 4 (expertMode) shows the distance as dAtStart plus the bike's z, times 100, on gui, and
 * moves Timer GUI to x 0.2.
 */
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
			var timerPos = GameObject.Find("Timer GUI").transform.position;
			timerPos.x = 0.2f;
			GameObject.Find("Timer GUI").transform.position=timerPos;	
		}
	}
	
	void Update ()
	{
		if(expertMode)
		{
			// Frozen once crashed so the value holds; negatives clamp to 0, and 1.234 shows as
			// 123.
			if(!((BikeControllerstickbike)Bike.GetComponent("BikeControllerstickbike")).crashed)
				currentD=dAtStart+Bike.transform.position.z;
			if(currentD<0)currentD=0;
			gui.text=(currentD*100).ToString("N0");
		}
	}
}
