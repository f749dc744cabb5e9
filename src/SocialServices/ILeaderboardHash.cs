namespace SocialServices
{
	/// <summary>
	/// Maps the game's leaderboards to a platform's leaderboard IDs.
	/// </summary>
	public interface ILeaderboardHash
	{
		string GetLeaderboardID (LeaderboardName name);
	}
}
