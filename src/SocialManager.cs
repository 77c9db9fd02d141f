using UnityEngine;

/// <summary>
/// The platform's achievement and leaderboard service, through the engine's Social interface.
/// </summary>
public class SocialManager : MonoBehaviour
{
	public static SocialManager Instance = null;

	void Awake()
	{
		Instance = this;
	}

	public void AchievementFinish(string storeAchievementID, double progress)
	{
		Social.ReportProgress(storeAchievementID, progress, success => { });
	}

	public void ShowAchievement()
	{
		Social.ShowAchievementsUI();
	}

	public void ShowLearderboard()
	{
		Social.ShowLeaderboardUI();
	}
}
