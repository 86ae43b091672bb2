/*
 * Installs the key list on EncryptedPlayerPrefs before any encrypted read or write. On first run,
 * when "test_int" is absent, it stores that marker, seeds SoundH and SoundX with random values
 * from 10000 to 39999, and copies positive plain best scores into encrypted "bestH" keys. It then
 * sets rADs if no "rADs" value is stored.
 */
using System;
using UnityEngine;

public class FirstStart : MonoBehaviour 
{

	// Use this for initialization
	bool rADs;
	void Start () 
	{
		EncryptedPlayerPrefs.keys = new string[5];
		EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_1";
		EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_2";
		EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_3";
		EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_4";
		EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_5";
		
		if (EncryptedPlayerPrefs.GetInt("test_int", -1) == -1)
		{
			EncryptedPlayerPrefs.SetInt("test_int", 1);
			var random = new System.Random();

			EncryptedPlayerPrefs.SetInt("SoundH", random.Next(10000, 40000));
			EncryptedPlayerPrefs.SetInt("SoundX",random.Next(10000, 40000));
			// Covers levels 0 to 30; for i = 3, Level3best is copied to Level3bestH only if it is
			// above zero.
			for (int i = 0; i < 31; i++)
			{
				if (PlayerPrefs.GetFloat("Level" + i.ToString() + "best") > 0)
				{
					EncryptedPlayerPrefs.SetFloat("Level" + i.ToString() + "bestH",PlayerPrefs.GetFloat("Level" + i.ToString() + "best"));
				}
				if (PlayerPrefs.GetFloat("BLevel" + i.ToString() + "best") > 0)
				{
					EncryptedPlayerPrefs.SetFloat("BLevel" + i.ToString() + "bestH",PlayerPrefs.GetFloat("BLevel" + i.ToString() + "best"));
				}
			}
		}
		
		if (EncryptedPlayerPrefs.GetInt("rADs", -1) == -1)
		{
			rADs = true;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (rADs)
		{
		}
	}
}
