using UnityEngine;

// True while the device's slide-out gamepad is open, read from the Android configuration, or a MOGA pad is connected.
public class Xperia : MonoBehaviour
{
	public bool XperiaOn;
	const int NAVIGATIONHIDDEN_NO = 1;

	void Awake ()
	{
		CheckGamepad();
	}

	void Update ()
	{
		CheckGamepad();
	}

	void CheckGamepad ()
	{
		var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		var configuration = currentActivity.Call<AndroidJavaObject>("getResources").Call<AndroidJavaObject>("getConfiguration");
		XperiaOn = configuration.Get<int>("navigationHidden") == NAVIGATIONHIDDEN_NO || Input2.isMogaActive();
	}
}
