namespace SocialServices
{
	/// <summary>
	/// The game's leaderboards; each platform maps them to its own IDs (ILeaderboardHash).
	/// </summary>
	public enum LeaderboardName
	{
		Distance
	}
}
