/*
 * Connects the game's social-service interfaces to Unity's Social API, with Google Play Games as
 * the active platform. The static constructor builds a default client configuration, initializes
 * the Play Games platform and activates it before any instance member runs, so later Social calls
 * go through that platform. The instance methods forward sign-in, achievement progress,
 * leaderboard scores and the built-in UIs to Social. Two switch lookups turn the game's
 * AchievementName and LeaderboardName values into the string IDs those calls need. No state is
 * held per instance, and sign-in status is read live from Social.localUser each time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace AssemblyCSharp
{
	public class GooglePlayGamesServicies : SocialServices.ISocialService, SocialServices.ILeaderboardHash, SocialServices.IAchievementHash
	{
		/// <summary>
		/// ID returned by GetLeaderboardID for LeaderboardName.Distance; it ends up as the board
		/// argument of Social.ReportScore.
		/// </summary>
		private const string LEADERBOARD_NAME = "YOUR_LEADERBOARD_ID_DISTANCE";
		/// <summary>
		/// Each achievement ID below is returned by exactly one case of GetAchievementID and is
		/// passed unchanged to Social.ReportProgress, so it must equal the ID registered with the
		/// service.
		/// </summary>
		private const string ACHIEVEMENT_TOTAL_DISTANCE_10000_NAME = "YOUR_ACHIEVEMENT_ID_TOTAL_DISTANCE_10000";
		private const string ACHIEVEMENT_TOTAL_DISTANCE_50000_NAME = "YOUR_ACHIEVEMENT_ID_TOTAL_DISTANCE_50000";
		private const string ACHIEVEMENT_TOTAL_ROUND_PLAYED_1000_NAME = "YOUR_ACHIEVEMENT_ID_TOTAL_ROUND_PLAYED_1000";
		private const string ACHIEVEMENT_TOTAL_DISTANCE_200000_NAME = "YOUR_ACHIEVEMENT_ID_TOTAL_DISTANCE_200000";
		private const string ACHIEVEMENT_TOTAL_ROUND_PLAYED_10000_NAME = "YOUR_ACHIEVEMENT_ID_TOTAL_ROUND_PLAYED_10000";
		private const string ACHIEVEMENT_DISTANCE_900_NAME = "YOUR_ACHIEVEMENT_ID_DISTANCE_900";
		private const string ACHIEVEMENT_TOTAL_SHOOTS_USED_1000_NAME = "YOUR_ACHIEVEMENT_ID_TOTAL_SHOOTS_USED_1000";
		private const string ACHIEVEMENT_DISTANCE_500_NAME = "YOUR_ACHIEVEMENT_ID_DISTANCE_500";
		private const string ACHIEVEMENT_TOTAL_CUBES_BROKEN_10000_NAME = "YOUR_ACHIEVEMENT_ID_TOTAL_CUBES_BROKEN_10000";
		private const string ACHIEVEMENT_TOTAL_CUBES_BROKEN_20000_NAME = "YOUR_ACHIEVEMENT_ID_TOTAL_CUBES_BROKEN_20000";
		private const string ACHIEVEMENT_DISTANCE_1500_NAME = "YOUR_ACHIEVEMENT_ID_DISTANCE_1500";
		private const string ACHIEVEMENT_SHOP_HALF_HEROES_BOUGHT = "YOUR_ACHIEVEMENT_ID_SHOP_HALF_HEROES_BOUGHT";
		private const string ACHIEVEMENT_TOTAL_COINS_PICKED_UP_1000_NAME = "YOUR_ACHIEVEMENT_ID_TOTAL_COINS_PICKED_UP_1000";
		private const string ACHIEVEMENT_SHOP_FIRST_HERO_BOUGHT = "YOUR_ACHIEVEMENT_ID_SHOP_FIRST_HERO_BOUGHT";
		private const string ACHIEVEMENT_TOTAL_CUBES_BROKEN_5000_NAME = "YOUR_ACHIEVEMENT_ID_TOTAL_CUBES_BROKEN_5000";
		private const string ACHIEVEMENT_TOTAL_SHIELDS_PICKED_UP_500_NAME = "YOUR_ACHIEVEMENT_ID_TOTAL_SHIELDS_PICKED_UP_500";

		/// <summary>
		/// A static constructor runs once, before the first instance is created. InitializeInstance
		/// must come before Activate so the platform that becomes active already has its
		/// configuration.
		/// </summary>
		static GooglePlayGamesServicies ()
		{
			// A builder with no options set yields the default configuration.
			var build = new PlayGamesClientConfiguration.Builder ();
			var configuration = build.Build ();
			PlayGamesPlatform.InitializeInstance (configuration);
			PlayGamesPlatform.Activate ();
		}

		#region ISocialService implementation

		/// <summary>
		/// When not signed in, this starts Authenticate and lets it report the result later through
		/// the callback. When already signed in, it calls the callback with true at once and skips
		/// a null callback.
		/// </summary>
		public void AskForAuthIfNedeed (Action<bool> callback)
		{
			if (!IsAuthenticated) {
				Social.localUser.Authenticate (callback);
			} else if (callback != null) {
				callback (true);
			}
		}

		/// <summary>
		/// Progress is a percentage that is passed through unchanged; the binder computes it, and
		/// this class applies no clamping.
		/// </summary>
		public void ReportAchievementProgress (double progress, string achievementID, Action<bool> callback)
		{
			Social.ReportProgress (achievementID, progress, callback);
		}

		public void ReportLeaderboardScore (long score, string board, Action<bool> callback)
		{
			Social.ReportScore (score, board, callback);
		}

		public void LoadAchivimentsData (List<global::SocialServices.SocialServiceAchievement> achiviments, Action callback)
		{

		}

		public void ShowDefaultLeaderboard ()
		{
			Social.ShowLeaderboardUI ();
		}

		public void ShowDefaultAchievementsUI ()
		{
			Social.ShowAchievementsUI ();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Reads the flag from Social.localUser on every access, so it reflects the current sign-in
		/// state with no caching.
		/// </summary>
		public bool IsAuthenticated {
			get {
				return Social.localUser.authenticated;
			}
		}

		#endregion

		#region IAchievementHash implementation

		/// <summary>
		/// Maps each of the 16 listed AchievementName values to its constant. Any other value
		/// returns null, and that null flows on to Social.ReportProgress as the ID.
		/// </summary>
		public string GetAchievementID (SocialServices.AchievementName name)
		{
			switch (name) {
			case global::SocialServices.AchievementName.Total_Distance_10000:
				return ACHIEVEMENT_TOTAL_DISTANCE_10000_NAME;
			case global::SocialServices.AchievementName.Total_Distance_50000:
				return ACHIEVEMENT_TOTAL_DISTANCE_50000_NAME;
			case global::SocialServices.AchievementName.Total_Distance_200000:
				return ACHIEVEMENT_TOTAL_DISTANCE_200000_NAME;
			case global::SocialServices.AchievementName.Distance_500:
				return ACHIEVEMENT_DISTANCE_500_NAME;
			case global::SocialServices.AchievementName.Distance_900:
				return ACHIEVEMENT_DISTANCE_900_NAME;
			case global::SocialServices.AchievementName.Distance_1500:
				return ACHIEVEMENT_DISTANCE_1500_NAME;
			case global::SocialServices.AchievementName.Total_Cubes_Broken_5000:
				return ACHIEVEMENT_TOTAL_CUBES_BROKEN_5000_NAME;
			case global::SocialServices.AchievementName.Total_Cubes_Broken_10000:
				return ACHIEVEMENT_TOTAL_CUBES_BROKEN_10000_NAME;
			case global::SocialServices.AchievementName.Total_Cubes_Broken_20000:
				return ACHIEVEMENT_TOTAL_CUBES_BROKEN_20000_NAME;
			case global::SocialServices.AchievementName.Total_Shoot_Used_1000:
				return ACHIEVEMENT_TOTAL_SHOOTS_USED_1000_NAME;
			case global::SocialServices.AchievementName.Total_Coin_Picked_Up_1000:
				return ACHIEVEMENT_TOTAL_COINS_PICKED_UP_1000_NAME;
			case global::SocialServices.AchievementName.Total_Shield_Picked_Up_500:
				return ACHIEVEMENT_TOTAL_SHIELDS_PICKED_UP_500_NAME;
			case global::SocialServices.AchievementName.Total_Round_Played_1000:
				return ACHIEVEMENT_TOTAL_ROUND_PLAYED_1000_NAME;
			case global::SocialServices.AchievementName.Total_Round_Played_10000:
				return ACHIEVEMENT_TOTAL_ROUND_PLAYED_10000_NAME;
			case global::SocialServices.AchievementName.Shop_First_Hero_Bought:
				return ACHIEVEMENT_SHOP_FIRST_HERO_BOUGHT;
			case global::SocialServices.AchievementName.Shop_Half_Heroes_Bought:
				return ACHIEVEMENT_SHOP_HALF_HEROES_BOUGHT;
			default:
				return null;
			}
		}

		#endregion

		#region ILeaderboardHash implementation

		/// <summary>
		/// Only Distance has a board; any other LeaderboardName returns null.
		/// </summary>
		public string GetLeaderboardID (SocialServices.LeaderboardName name)
		{
			switch (name) {
			case global::SocialServices.LeaderboardName.Distance:
				return LEADERBOARD_NAME;
			}
			return null;
		}

		#endregion
	}
}
