/*
 * A singleton, created on first use, that stands between game events and the social service. Init
 * picks the Google Play Games delegate, subscribes to the hero-death, hero-opened and item-bought
 * messages, and starts sign-in. After each death it posts the distance to the leaderboard, then
 * recomputes and reports every listed achievement. Reports are sent only while the delegate says
 * the user is signed in; otherwise they are dropped. The delegate translates enum names into IDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SocialServices
{
	public class SocialServiceBinder
	{
		private static SocialServiceBinder _instance;

		private List<SocialServiceAchievement> _achievements;
		private ISocialService _delegate;

		public SocialServiceBinder ()
		{
			// These achievements are recomputed after every death. The shop achievements are not
			// in this list because they are reported from shop events instead.
			_achievements = new List<SocialServiceAchievement> {
				new TotalDistance10000 (),
				new TotalDistance50000 (),
				new TotalDistance200000 (),
				new Distance500 (),
				new Distance900 (),
				new Distance1500 (),
				new TotalCubesBroken5000 (),
				new TotalCubesBroken10000 (),
				new TotalCubesBroken20000 (),
				new TotalShootsUsed1000 (),
				new TotalCoinsPickedUp1000 (),
				new TotalShieldsPickedUp500 (),
				new TotalRoundPlayed1000 (),
				new TotalRoundPlayed10000 ()
			};
		}

		/// <summary>
		/// Instance and InitInstance share one creation path; whichever runs first calls Init, so
		/// each instance subscribes its listeners once.
		/// </summary>
		public static SocialServiceBinder Instance {
			get {
				if (_instance == null) {
					_instance = new SocialServiceBinder ();
					_instance.Init ();
				}
				return _instance;
			}
		}

		public static void InitInstance ()
		{
			if (_instance == null) {
				_instance = new SocialServiceBinder ();
				_instance.Init ();
			}
		}

		private void Init ()
		{
			_delegate = ChooseDelegate ();

			// StatisticDataFile also listens to this message. Whether the totals read in
			// UpdateAchievementStats already include this attempt depends on which listener
			// Messenger calls first.
			Messenger.AddListener<AttemptStatInfo> ("OnHeroDiedStats", PostData);
			Messenger.AddListener<int, Shop.ShopStatInfo> ("HeroOpened", OnHeroOpened);
			Messenger.AddListener<Shop.IAP.IAPInfo> ("ItemBought", OnHeroBought);

			// The null callback is accepted: the delegate skips invoking it when the user is
			// already signed in.
			AskForAuthIfNedeed (null);
		}

		public void ShowDefaultLeaderboard ()
		{
			// The UI opens only after sign-in succeeds; a failed or cancelled sign-in shows
			// nothing.
			_delegate.AskForAuthIfNedeed ((bool success) => {
				if (success) {
					_delegate.ShowDefaultLeaderboard ();
				}
			});
		}

		public void ShowDefaultAchievementsUI ()
		{
			_delegate.AskForAuthIfNedeed ((bool success) => {
				if (success) {
					_delegate.ShowDefaultAchievementsUI ();
				}
			});
		}

		#region Internal Logic

		private void PostData (AttemptStatInfo stat)
		{
			// The cheating flag blocks both the leaderboard post and the achievement updates for
			// this attempt.
			if (!RootLauncher.isCheating) {
				PostDataToLeaderboards (stat);
				UpdateAchievementStats (stat);
			}
		}

		private void OnHeroOpened (int id, Shop.ShopStatInfo stat)
		{
			// The double cast avoids integer division. Multiplying by 200 makes half the items
			// equal 100. Example: 3 of 6 gives 100, and 4 of 6 gives about 133.3, which is passed
			// on unclamped.
			double progress = ((double)(stat.AvailableItems)) / stat.TotalItems * 200f;


			ReportAchievementProgress (progress, new ShopHalfHeroesBought ().Name);
		}

		private void OnHeroBought (Shop.IAP.IAPInfo iap)
		{
			// Any purchase reports the first-hero achievement as complete, whatever the purchase
			// was.
			ReportAchievementProgress (new ShopFirstHeroBought ().Name);
		}

		private void PostDataToLeaderboards (AttemptStatInfo stat)
		{
			// The distance is truncated to an int, then widened to the long score.
			ReportLeaderboardScore ((int)stat.Distance, LeaderboardName.Distance);
		}

		private void UpdateAchievementStats (AttemptStatInfo stat)
		{	
			var total = SimpleSingelton<StatisticDataFile>.Instance.Data.TotalAttemtsInfo;
			foreach (var achievement in _achievements) {
				// Updates the shared achievement objects on every death, then reports each one
				// even if it did not change. When the user is not signed in, the reports are
				// dropped but the local values still update.
				achievement.percentCompleted = achievement.CalculateProgress (stat, total);
				achievement.completed = achievement.percentCompleted >= 100;

				ReportAchievementProgress (achievement.percentCompleted, achievement.Name);
			}
		}

		#endregion

		private ISocialService ChooseDelegate ()
		{
			// Always returns the Google Play Games implementation.
			return new AssemblyCSharp.GooglePlayGamesServicies ();
		}

		#region ISocialService implementation

		public void AskForAuthIfNedeed (Action<bool> callback)
		{
			_delegate.AskForAuthIfNedeed (callback);
		}

		public void ReportAchievementProgress (double progress, string achievementID, Action<bool> callback)
		{
			// When the user is not signed in, the report is skipped and the callback is never
			// invoked.
			if (IsAuthenticated)
				_delegate.ReportAchievementProgress (progress, achievementID, callback);
		}

		public void ReportLeaderboardScore (long score, string board, Action<bool> callback)
		{
			if (IsAuthenticated) {
				_delegate.ReportLeaderboardScore (score, board, callback);
			}
		}

		public bool IsAuthenticated {
			get {
				return _delegate.IsAuthenticated;
			}
		}

		#endregion

		#region IAchievementHash implementation

		public string GetAchievementID (AchievementName name)
		{
			return _delegate.GetAchievementID (name);
		}

		#endregion

		#region ILeaderboardHash implementation

		public string GetLeaderboardID (LeaderboardName name)
		{
			return _delegate.GetLeaderboardID (name);
		}

		#endregion

		#region SBI Extensions

		public void ReportAchievementProgress (double progress, AchievementName achievement,
		                                       Action<bool> callback = null)
		{
			// An unmapped name gives a null ID, which is passed through unchanged.
			ReportAchievementProgress (progress, GetAchievementID (achievement), callback);
		}

		public void ReportAchievementProgress (AchievementName achievement, Action<bool> callback = null)
		{
			// 100.0 marks the achievement as fully complete.
			ReportAchievementProgress (100.0, achievement, callback);
		}

		public void ReportLeaderboardScore (long score, LeaderboardName board, Action<bool> callback = null)
		{
			ReportLeaderboardScore (score, GetLeaderboardID (board), callback);
		}

		#endregion
	}
}
