using UnityEngine;

/// <summary>
/// Opens the platform leaderboard screen.
/// </summary>
public class LeaderboardTrigger : MonoBehaviour {

	public void OnClick()
	{
		UnityEngine.Social.ShowLeaderboardUI();
	}
}
