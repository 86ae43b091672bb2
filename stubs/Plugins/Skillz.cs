// Stand-in for the Skillz tournament SDK: enabled only by the setting SKILLZ_ENABLED; logs each call; opening the
// tournaments while enabled joins a match, which loads the game's tournament scene.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Skillz
{
	public static bool IsSkillzEnabled()
	{
		string setting = Environment.GetEnvironmentVariable("SKILLZ_ENABLED");
		return setting == "1" || string.Equals(setting, "true", StringComparison.OrdinalIgnoreCase);
	}

	public static void StartSkillzActivity()
	{
		Debug.Log("Tournaments opened");
		if (IsSkillzEnabled()) Application.LoadLevel("Tournament");
	}

	public static void ReportFinalScore(Dictionary<string, string> score)
	{
		foreach (var entry in score) Debug.Log("Tournament final score: " + entry.Key + " " + entry.Value);
	}
}
