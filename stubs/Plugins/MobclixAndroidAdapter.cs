// Stand-in for the Mobclix ad banner plug-in: keeps and logs the banner's state, shows no ad.
using UnityEngine;

public class MobclixAndroidAdapter : MonoBehaviour
{
	public static bool bannerVisible;
	public static bool bannerDestroyed;

	void Awake()
	{
		bannerDestroyed = false;
	}

	public void HideAd(bool hide)
	{
		bannerVisible = !hide && !bannerDestroyed;
		Debug.Log(bannerVisible ? "Ad banner shown" : "Ad banner hidden");
	}

	public void MoveAd(bool bottom)
	{
		Debug.Log("Ad banner moved to the " + (bottom ? "bottom" : "top"));
	}

	public void DisplayFullScreen()
	{
		Debug.Log("Full-screen ad shown");
	}

	public static void destroyBanner()
	{
		bannerVisible = false;
		bannerDestroyed = true;
		Debug.Log("Ad banner destroyed");
	}
}
