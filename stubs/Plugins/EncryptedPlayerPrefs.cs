// Stand-in for the community EncryptedPlayerPrefs helper: PlayerPrefs with an MD5 tamper check, written from its callers.
using UnityEngine;

public class EncryptedPlayerPrefs
{
	// Set by FirstStart before any read or write.
	public static string[] keys;
	static string privateKey = "PRIVATE_KEY_PLACEHOLDER";
	static System.Random random = new System.Random();

	// The plain value stays under the key; the index of the key used and the check string sit beside it,
	// as UploadScores.AddEFloat reads them.
	static void SaveCheck(string key, string type, string value)
	{
		int keyIndex = random.Next(keys.Length);
		PlayerPrefs.SetInt(key + "_used_key", keyIndex);
		PlayerPrefs.SetString(key + "_encryption_check", Check(type, keyIndex, value));
	}

	static string Check(string type, int keyIndex, string value)
	{
		return Md5Script.Md5Sum(type + "_" + privateKey + "_" + keys[keyIndex] + "_" + value);
	}

	static bool CheckIsValid(string key, string type, string value)
	{
		if (!PlayerPrefs.HasKey(key + "_encryption_check")) return false;
		int keyIndex = PlayerPrefs.GetInt(key + "_used_key");
		if (keyIndex < 0 || keyIndex >= keys.Length) return false;
		return PlayerPrefs.GetString(key + "_encryption_check") == Check(type, keyIndex, value);
	}

	static string FloatText(float value)
	{
		return Mathf.Floor(value * 1000).ToString();
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		SaveCheck(key, "int", value.ToString());
	}

	public static void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
		SaveCheck(key, "float", FloatText(value));
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		SaveCheck(key, "string", value);
	}

	public static int GetInt(string key, int defaultValue)
	{
		int value = PlayerPrefs.GetInt(key);
		return CheckIsValid(key, "int", value.ToString()) ? value : defaultValue;
	}

	public static float GetFloat(string key, float defaultValue)
	{
		float value = PlayerPrefs.GetFloat(key);
		return CheckIsValid(key, "float", FloatText(value)) ? value : defaultValue;
	}

	public static string GetString(string key, string defaultValue)
	{
		string value = PlayerPrefs.GetString(key);
		return CheckIsValid(key, "string", value) ? value : defaultValue;
	}
}
