using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>
/// The Messenger's rules the game rests on: listeners run in the order they were added, and a listener
/// may remove itself while its event is broadcast.
/// </summary>
public class MessengerTests
{
	/// <summary>
	/// The social platform of the device, keeping the last progress reported per achievement.
	/// </summary>
	private class Reports : ISocialPlatform
	{
		private readonly ISocialPlatform _platform;
		public readonly Dictionary<string, double> Progress = new Dictionary<string, double>();

		public Reports(ISocialPlatform platform) => _platform = platform;

		public ILocalUser localUser => _platform.localUser;

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Progress[achievementID] = progress;
			_platform.ReportProgress(achievementID, progress, callback);
		}

		public void ReportScore(long score, string board, Action<bool> callback) => _platform.ReportScore(score, board, callback);

		public void ShowAchievementsUI() => _platform.ShowAchievementsUI();

		public void ShowLeaderboardUI() => _platform.ShowLeaderboardUI();
	}

	[Fact]
	public void TheStatFileCountsADeathBeforeTheAchievementsAreReported()
	{
		Game.Boot(MenuTests.CoinThenCube);
		Reports reports = new Reports(Social.Active);
		Social.Active = reports;
		MenuTests.Play();

		Game.WaitFor(() => Game.Screen == ScreensUI.RetryScreen);
		int total = (int)SimpleSingelton<StatisticDataFile>.Instance.Data.TotalAttemtsInfo.Distance;
		Assert.True(total > 0);
		string id = SocialServices.SocialServiceBinder.Instance.GetAchievementID(SocialServices.AchievementName.Total_Distance_10000);
		Assert.Equal(total / 100d, reports.Progress[id], 6);
	}

	[Fact]
	public void TheTitleListenerRemovesItselfDuringTheBootBroadcast()
	{
		Game.Boot();
		UnityEngine.UI.Image title = Game.Loading.tittleImg;

		title.color = Color.white;
		Messenger.Broadcast("RemoveTittleScreen");
		Assert.Equal(Color.white, title.color);
		Assert.Empty(Debug.Errors);
	}
}
