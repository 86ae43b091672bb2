// Stand-in for the OpenFeint leaderboards and sign-in plug-in: never signed in, logs each report.
using UnityEngine;

public class OpenFeintController : MonoBehaviour
{
	public bool LoggedIn()
	{
		return false;
	}

	public static void ReportScore(int score, string displayText, string leaderboard)
	{
		Debug.Log("Leaderboard " + leaderboard + ": score " + score + " (" + displayText + ")");
	}

	public static void ReportScoreExpert(int score, string displayText)
	{
		Debug.Log("Leaderboard Expert: score " + score + " (" + displayText + ")");
	}

	public static void ViewLevelDashboard(string leaderboard)
	{
		Debug.Log("Leaderboard dashboard: " + leaderboard);
	}

	public static void UnlockAward(int award)
	{
		Debug.Log("Award unlocked: " + award);
	}
}
