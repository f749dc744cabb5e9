// Stand-in for the engine's social API: UnityEngine.Social and the UnityEngine.SocialPlatforms
// interfaces the game uses, with the local platform. Its user signs in when asked; reported scores
// (the best per board) and achievement progress (the highest per achievement) are kept in memory
// and logged; the leaderboard and achievements UIs log what is kept.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	/// <summary>
	/// The active social platform and shortcuts to it.
	/// </summary>
	public static class Social
	{
		private static ISocialPlatform _active;

		/// <summary>The platform the calls go to; the local one until another is set.</summary>
		public static ISocialPlatform Active
		{
			get
			{
				if (_active == null)
				{
					_active = new Local();
				}
				return _active;
			}
			set { _active = value; }
		}

		/// <summary>The user of the active platform.</summary>
		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		/// <summary>Reports progress (0..100) on an achievement.</summary>
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		/// <summary>Reports a score to a leaderboard.</summary>
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		/// <summary>Shows the platform's achievements UI.</summary>
		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}

		/// <summary>Shows the platform's leaderboard UI.</summary>
		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// A social platform: its user, reports and UIs.
	/// </summary>
	public interface ISocialPlatform
	{
		/// <summary>The user on this device.</summary>
		ILocalUser localUser { get; }

		/// <summary>Reports progress (0..100) on an achievement.</summary>
		void ReportProgress(string achievementID, double progress, Action<bool> callback);

		/// <summary>Reports a score to a leaderboard.</summary>
		void ReportScore(long score, string board, Action<bool> callback);

		/// <summary>Shows the achievements UI.</summary>
		void ShowAchievementsUI();

		/// <summary>Shows the leaderboard UI.</summary>
		void ShowLeaderboardUI();
	}

	/// <summary>
	/// The user on this device.
	/// </summary>
	public interface ILocalUser
	{
		/// <summary>Whether the user is signed in.</summary>
		bool authenticated { get; }

		/// <summary>Signs the user in; the callback gets whether it worked.</summary>
		void Authenticate(Action<bool> callback);
	}

	/// <summary>
	/// A user's state of one achievement.
	/// </summary>
	public interface IAchievement
	{
		/// <summary>The achievement's id on the platform.</summary>
		string id { get; set; }

		/// <summary>Progress, 0..100.</summary>
		double percentCompleted { get; set; }

		/// <summary>Whether it is done.</summary>
		bool completed { get; }

		/// <summary>Whether it is hidden until done.</summary>
		bool hidden { get; }

		/// <summary>When progress was last reported.</summary>
		DateTime lastReportedDate { get; }

		/// <summary>Reports percentCompleted to the platform.</summary>
		void ReportProgress(Action<bool> callback);
	}

	/// <summary>
	/// How an achievement is shown.
	/// </summary>
	public interface IAchievementDescription
	{
		/// <summary>The achievement's id on the platform.</summary>
		string id { get; set; }

		/// <summary>Its title.</summary>
		string title { get; }

		/// <summary>Its picture.</summary>
		Texture2D image { get; }

		/// <summary>The text once done.</summary>
		string achievedDescription { get; }

		/// <summary>The text before it is done.</summary>
		string unachievedDescription { get; }

		/// <summary>Whether it is hidden until done.</summary>
		bool hidden { get; }

		/// <summary>The points it gives.</summary>
		int points { get; }
	}

	/// <summary>
	/// The platform that lives on this device only.
	/// </summary>
	public class Local : ISocialPlatform
	{
		private readonly LocalUser _localUser = new LocalUser();
		private readonly Dictionary<string, long> _bestScores = new Dictionary<string, long>();
		private readonly Dictionary<string, double> _progress = new Dictionary<string, double>();

		/// <summary>The user on this device.</summary>
		public ILocalUser localUser
		{
			get { return _localUser; }
		}

		/// <summary>Keeps the highest progress of the achievement; completed at 100.</summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!CanReport(achievementID, "achievement", callback))
			{
				return;
			}

			double kept;
			if (!_progress.TryGetValue(achievementID, out kept) || progress > kept)
			{
				kept = progress;
				_progress[achievementID] = kept;
			}
			Debug.Log(string.Format("Social: achievement {0} progress {1} reported, {2} kept{3}",
				achievementID, progress, kept, kept >= 100d ? " (completed)" : ""));
			Answer(callback, true);
		}

		/// <summary>Keeps the best score of the board.</summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!CanReport(board, "leaderboard", callback))
			{
				return;
			}

			long best;
			if (!_bestScores.TryGetValue(board, out best) || score > best)
			{
				best = score;
				_bestScores[board] = best;
			}
			Debug.Log(string.Format("Social: score {0} reported to {1}, best {2}", score, board, best));
			Answer(callback, true);
		}

		/// <summary>Logs every achievement reported and its progress.</summary>
		public void ShowAchievementsUI()
		{
			Debug.Log(string.Format("Social: achievements UI ({0} reported)", _progress.Count));
			foreach (KeyValuePair<string, double> achievement in _progress)
			{
				Debug.Log(string.Format("Social:   {0}: {1}%", achievement.Key, achievement.Value));
			}
		}

		/// <summary>Logs every leaderboard and its best score.</summary>
		public void ShowLeaderboardUI()
		{
			Debug.Log(string.Format("Social: leaderboard UI ({0} boards)", _bestScores.Count));
			foreach (KeyValuePair<string, long> board in _bestScores)
			{
				Debug.Log(string.Format("Social:   {0}: {1}", board.Key, board.Value));
			}
		}

		private bool CanReport(string id, string what, Action<bool> callback)
		{
			if (!_localUser.authenticated)
			{
				Debug.LogWarning(string.Format("Social: {0} report refused, the user is not signed in", what));
				Answer(callback, false);
				return false;
			}
			if (string.IsNullOrEmpty(id))
			{
				Debug.LogWarning(string.Format("Social: {0} report refused, no id", what));
				Answer(callback, false);
				return false;
			}
			return true;
		}

		private static void Answer(Action<bool> callback, bool success)
		{
			if (callback != null)
			{
				callback(success);
			}
		}

		/// <summary>
		/// The user of the local platform: signing in always works.
		/// </summary>
		private class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				Debug.Log("Social: local user signed in");
				Answer(callback, true);
			}
		}
	}
}
