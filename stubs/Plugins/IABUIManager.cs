// Stand-in for the in-app billing plug-in: every purchase answers unpaid; only a test's own call to AnswerPaid changes that.
using UnityEngine;

public class IABUIManager : MonoBehaviour
{
	static bool paid;

	// For tests only: makes the store answer the next purchases as paid.
	public static void AnswerPaid(bool answer)
	{
		paid = answer;
	}

	public void removeAds()
	{
		Debug.Log("Purchase remove_ads: " + (paid ? "paid" : "unpaid"));
		if (!paid) return;
		Color c = GameObject.Find("RemoveAds").guiTexture.color;
		c.a = 0;
		GameObject.Find("RemoveAds").guiTexture.color = c;
		MobclixAndroidAdapter.destroyBanner();
	}

	public void UnlockAll()
	{
		Debug.Log("Purchase unlock_all: " + (paid ? "paid" : "unpaid"));
		if (!paid) return;
		EncryptedPlayerPrefs.SetInt("SoundX", 72154);
		// The start scene is built again so that its pages lose their locks (as MakeThisPro does).
		Application.LoadLevel("Start");
	}
}
