// Stand-in for the Pocket Change rewards SDK: logs each call.
using UnityEngine;

public class PocketChangeAndroid
{
	public static void OpenShop()
	{
		Debug.Log("Rewards: open shop");
	}

	public static void DisplayNotification()
	{
		Debug.Log("Rewards: display notification");
	}

	public static void GrantReward(string rewardId, int amount)
	{
		Debug.Log("Rewards: grant " + rewardId + " x" + amount);
	}
}
