using UnityEngine;

public class Leaderboards : MonoBehaviour
{
	//Reports the launches count to the leaderboard
	public void report(int launches) {
		Social.ReportScore(launches, "launches", (bool success) => {
			if (success) Debug.Log("Reported " + launches + " launches");
			else Debug.LogWarning("Could not report " + launches + " launches");
		});
	}
}
