using System;

namespace SocialServices
{
	/// <summary>
	/// A platform's game service as SocialServiceBinder uses it: sign-in, score and achievement
	/// reports by platform ID, the platform's own UIs, and the ID lookups.
	/// </summary>
	public interface ISocialService : ILeaderboardHash, IAchievementHash
	{
		/// <summary>
		/// Signs the user in if needed; the callback, which may be null, gets whether the user is
		/// signed in.
		/// </summary>
		void AskForAuthIfNedeed (Action<bool> callback);

		/// <summary>
		/// Progress is in percent, 100 being unlocked.
		/// </summary>
		void ReportAchievementProgress (double progress, string achievementID, Action<bool> callback);

		void ReportLeaderboardScore (long score, string board, Action<bool> callback);

		void ShowDefaultLeaderboard ();

		void ShowDefaultAchievementsUI ();

		bool IsAuthenticated { get; }
	}
}
