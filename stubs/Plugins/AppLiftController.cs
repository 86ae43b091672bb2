// Stand-in for the AppLift exit-ad plug-in: shows (logs) the exit ad, then quits.
using UnityEngine;

public class AppLiftController
{
	public static void QuitApp()
	{
		Debug.Log("Exit ad shown");
		Application.Quit();
	}
}
