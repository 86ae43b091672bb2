/*
 * At start, reads the Android display metrics through JNI from the current activity's default
 * display. It works out the screen's physical width and height in inches and stores a Tablet flag
 * of 1 or 0 in PlayerPrefs.
 */
using System;
using UnityEngine;

[Serializable]
public class FirstStart2 : MonoBehaviour
{
	public virtual void  Start (){
		var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var metricsClass = new AndroidJavaClass("android.util.DisplayMetrics");
		var displayMetrics = new AndroidJavaObject("android.util.DisplayMetrics");
		var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		var windowManager = currentActivity.Call<AndroidJavaObject>("getWindowManager");
		var display = windowManager.Call<AndroidJavaObject>("getDefaultDisplay");
		display.Call("getMetrics",displayMetrics);
		var density = displayMetrics.Get<float>("density");
		var densityDpi = displayMetrics.Get<int>("densityDpi");
		var realHeight = displayMetrics.Get<int>("heightPixels");
		var realWidth = displayMetrics.Get<int>("widthPixels");
		var scaledDensity = displayMetrics.Get<float>("scaledDensity");
		var xdpi = displayMetrics.Get<float>("xdpi");
		var ydpi = displayMetrics.Get<float>("ydpi");
		// Pixels divided by dots per inch gives inches. For example, 1080 pixels at 320 xdpi is
		// about 3.4 inches.
		var widthInches = realWidth / xdpi;
		var heightInches = realHeight / ydpi;
		// Either side longer than 5 inches marks the device as a tablet.
		if(((widthInches > 5)
			|| !(heightInches <= 5)))
		{
			PlayerPrefs.SetInt("Tablet", 1);
		}
		else
		{
			PlayerPrefs.SetInt("Tablet", 0);
		}
	}
}
