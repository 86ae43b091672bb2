// Stand-in for the Localytics analytics plug-in: logs each event.
using UnityEngine;

public class LocalyticsController
{
	public static void tagEvent(string eventName)
	{
		Debug.Log("Analytics event: " + eventName);
	}
}
