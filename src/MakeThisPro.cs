/*
 * During one fixed UTC day, shows AppOfTheDayUnlocked and destroys this object after five seconds.
 * One frame later it stores fixed SoundH and SoundX values and reloads the Start scene, unless
 * SoundX already holds that value.
 */
using UnityEngine;
using System.Collections;
using System;

public class MakeThisPro : MonoBehaviour
{
	// Use this for initialization
	public System.DateTime start;
	public System.DateTime end;
	public int test;
	void Start ()
	{
		start = new DateTime(2014, 5, 19, 0, 0, 0, 0);
		end = new DateTime(2014, 5, 20, 0, 0, 0, 0);
		if (DateIsMarch() == true)
		{
			GameObject.Find("AppOfTheDayUnlocked").SetActiveRecursively(true);
			Destroy(gameObject, 5f);
			StartCoroutine(oneFrameLater());
		}
		
	}
	IEnumerator oneFrameLater()
	{
		yield return 1;
		if (EncryptedPlayerPrefs.GetInt ("SoundX", 32424) == 72154)
		{
			yield break;
		}

		EncryptedPlayerPrefs.SetInt("SoundH", 51868);
		EncryptedPlayerPrefs.SetInt("SoundX", 72154);
		print ("ProUnlocked");
		Application.LoadLevel("Start");
	}
	bool DateIsMarch()
	{
		DateTime now = DateTime.UtcNow;
		
		// Both bounds are exclusive, so a time of exactly midnight at the start gives false.
		if (now > start && now < end)
			return true;
		
		return false;
	}
}
