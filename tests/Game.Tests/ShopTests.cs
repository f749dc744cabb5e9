/*
 * Drives the hero shop through the booted scene with drags, scrolls and clicks, reading its title,
 * button text, counter and scroll position. It also checks the achievement progress sent to a
 * recording social platform. DragBy and HeroWidth turn a number of heroes into scroll moves.
 * Reports replaces Social.Active so that each progress report lands in a dictionary keyed by
 * achievement id, which Of reads back by AchievementName.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Localization;
using SocialServices;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The hero shop (browse, unlock a free hero, play a hero, from the retry screen and
/// back); the scroll grid's snapping; the achievement progress the shop and the runs report.
/// </summary>
public class ShopTests
{
	private const string Free = "免费";
	private const string Locked = "待解锁";
	private static string Play => "shop_play".TranslateAndDecorate();
	private static string Title(int hero) => WorldScene.HeroName(hero).TranslateAndDecorate();
	/// <summary>
	/// This is the normalized horizontal scroll of the grid. With 11 heroes, hero n sits at n / 10,
	/// so hero 6 gives 0.6.
	/// </summary>
	private static float Position => GameObject.Find("ShopGrid").GetComponent<ScrollRect>().horizontalNormalizedPosition;

	private const string SpikedCubeAhead = "<SegmentData><Segment><Mode>Simple</Mode><Difficulty>Easy</Difficulty><Length>20</Length><CountRoads>3</CountRoads></Segment>"
		+ "<UnitSegmentInfo><UnitType>Cub</UnitType><Position><x>5.5</x><y>1.5</y></Position><IsLeft>true</IsLeft></UnitSegmentInfo></SegmentData>";

	[Fact]
	public void BrowsingSnapsToAHeroAndShowsItsNameAndButton()
	{
		Game.Boot(seed: save => save.HeroBuyAt(5));
		// With hero 5 seeded as owned, the counter reads 2 of 11. Hero 2 then shows the Free text,
		// owned hero 5 shows the play text, and hero 6 shows the Locked text.
		Assert.Equal("2 / 11", Game.Text("ShopCounter"));

		DragBy(2);
		Assert.Equal(Title(2), Game.Text("ShopTitle"));
		Assert.Equal(Free, Game.Text("ShopPlayText"));
		DragBy(3);
		Assert.Equal(Title(5), Game.Text("ShopTitle"));
		Assert.Equal(Play, Game.Text("ShopPlayText"));
		DragBy(1);
		Assert.Equal(Title(6), Game.Text("ShopTitle"));
		Assert.Equal(Locked, Game.Text("ShopPlayText"));
		Assert.Equal(0.6f, Position, 0.02f);
	}

	[Fact]
	public void AFreeHeroIsUnlockedByAWatchedAdAndAHeroAboveThreeIsNot()
	{
		Game.Boot();
		Reports reports = Reports.Install();
		DragBy(3);
		Player.Click("ShopPlayBtn");
		Game.WaitFor(() => Game.Text("ShopCounter") == "2 / 11");
		Assert.Equal(Play, Game.Text("ShopPlayText"));
		Assert.True(Game.HasButton("ShopPlayBtn"));
		Assert.True(new SaveDataFile().Data.isHeroBoughtAt(3));
		// Unlocking hero 3 makes two owned heroes of 11, which is reported as 2 / 11 × 200.
		Assert.Equal(2.0 / 11 * 200, reports.Of(AchievementName.Shop_Half_Heroes_Bought), 3);

		DragBy(1);
		Player.Click("ShopPlayBtn");
		// Hero 4 stays locked after the press and a wait, and the counter and save stay unchanged.
		Player.Wait(2f);
		Assert.Equal(Locked, Game.Text("ShopPlayText"));
		Assert.Equal("2 / 11", Game.Text("ShopCounter"));
		Assert.False(new SaveDataFile().Data.isHeroBoughtAt(4));
	}

	[Fact]
	public void PlayingAnOwnedHeroStartsARunWithItAfterTheFirstControlChoice()
	{
		Game.Boot(seed: save => save.HeroBuyAt(2));
		DragBy(2);
		Player.Click("ShopPlayBtn");

		Game.WaitFor(() => Game.Screen == ScreensUI.SelectControlScreen);
		Assert.False(Game.HasButton("ShopPlayBtn"));
		Assert.True(Game.HasButton("ControlsPlayBtn"));
		Assert.False(Game.HasButton("ControlsBackBtn"));
		// On the control screen time is paused at scale 0 while the chosen hero is current and
		// shown. Time resumes at 1 once the run starts.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(2, new SaveDataFile().Data.CurrentHero);
		Assert.True(WorldScene.Heroes.GetCurrentHero().activeInHierarchy);
		Assert.StartsWith(WorldScene.HeroName(2), WorldScene.Heroes.GetCurrentHero().name);

		Player.Click("ControlsPlayBtn");
		Game.WaitFor(() => Game.Screen == ScreensUI.HudScreen && Time.timeScale == 1f);
	}

	[Fact]
	public void TheShopOpensFromTheRetryScreenAndGoesBackToIt()
	{
		Game.Boot(SpikedCubeAhead);
		Player.Click("ShopPlayBtn");
		Game.WaitFor(() => Game.HasButton("ControlsPlayBtn"));
		Player.Click("ControlsPlayBtn");
		Game.WaitFor(() => Game.Screen == ScreensUI.RetryScreen && Game.HasButton("ShopBtn"));

		Player.Click("ShopBtn");
		Game.WaitFor(() => Game.HasButton("ShopBackBtn"));
		// While the shop is open over the retry screen, no screen is current, and the shop opens
		// on hero 0's title.
		Assert.Null(Game.Screen);
		Assert.Equal(Title(0), Game.Text("ShopTitle"));

		Player.Click("ShopBackBtn");
		Game.WaitFor(() => Game.Screen == ScreensUI.RetryScreen && Game.HasButton("RetryBtn"));
		Assert.False(Game.HasButton("ShopPlayBtn"));
	}

	/// <summary>
	/// A slow drag (no fling) lets go at some distance in heroes; the grid settles on the nearest hero, never
	/// past the first or the last.
	/// </summary>
	[Theory]
	[InlineData(0.4f, 0)]
	[InlineData(0.6f, 1)]
	[InlineData(-1f, 0)]
	[InlineData(12f, 10)]
	public void ADragSnapsToTheNearestHero(float heroes, int hero)
	{
		Game.Boot();
		// A drag of 0.4 heroes goes back to hero 0, while 0.6 goes on to hero 1. Drags of -1 and
		// 12 clamp to the first and last heroes, 0 and 10.
		DragBy(heroes);
		Assert.Equal(Title(hero), Game.Text("ShopTitle"));
		Assert.Equal(hero / 10f, Position, 0.02f);
	}

	[Fact]
	public void AFlingGlidesOnAndSnapsOnceSlowedHidingTitleAndButtonMeanwhile()
	{
		Game.Boot();
		// A single scroll of 0.7 heroes is a fling, so title and play button stay hidden while the
		// grid glides. It settles past 0.7, on hero 2 or later.
		Player.Scroll("ShopGrid", -HeroWidth * 0.7f);
		Assert.Null(Game.Text("ShopTitle"));
		Assert.False(Game.HasButton("ShopPlayBtn"));

		Player.Wait(2f);
		int hero = (int)Math.Round(Position * 10f);
		Assert.True(hero >= 2, "landed on hero " + hero);
		Assert.Equal(hero / 10f, Position, 0.02f);
		Assert.Equal(Title(hero), Game.Text("ShopTitle"));
		Assert.True(Game.HasButton("ShopPlayBtn"));
	}

	[Fact]
	public void TheShopOpensOnTheCurrentHero()
	{
		Game.Boot(seed: save =>
		{
			save.HeroBuyAt(7);
			save.CurrentHero = 7;
		});
		Assert.Equal(Title(7), Game.Text("ShopTitle"));
		Assert.Equal(Play, Game.Text("ShopPlayText"));
		Assert.Equal(0.7f, Position, 0.001f);
	}

	/// <summary>
	/// A run after earlier ones: each tier of distance (this run's), total distance, broken cubes and rounds (the
	/// totals with this run) reports its progress, and a tier above the first reports 0 until the one below is reached.
	/// </summary>
	[Theory]
	[InlineData(0, 0, 0, 450, "90 0 0  4.5 0 0  0 0 0  0.2 0")]
	[InlineData(9700, 4000, 0, 600, "100 66.7 0  100 20.6 0  80 0 0  0.2 0")]
	[InlineData(49400, 12000, 1198, 1200, "100 100 80  100 100 25.3  100 100 60  100 12")]
	public void ARunReportsTheTieredAchievements(int earlierDistance, int earlierCubes, int earlierRounds, int distance, string expected)
	{
		Game.Boot();
		Reports reports = Reports.Install();
		// The earlier distance and cubes arrive as one attempt, and each earlier round as an empty
		// one. With this run added, the round total is earlierRounds + 2.
		SimpleSingelton<StatisticDataFile>.Instance.Data.AddInfoToCurrentSession(new AttemptStatInfo { Distance = earlierDistance, CubesDestroyed = earlierCubes });
		for (int i = 0; i < earlierRounds; i++)
			SimpleSingelton<StatisticDataFile>.Instance.Data.AddInfoToCurrentSession(new AttemptStatInfo());

		Messenger.Broadcast("OnHeroDiedStats", new AttemptStatInfo { Distance = distance });

		AchievementName[] tiers =
		{
			AchievementName.Distance_500, AchievementName.Distance_900, AchievementName.Distance_1500,
			AchievementName.Total_Distance_10000, AchievementName.Total_Distance_50000, AchievementName.Total_Distance_200000,
			AchievementName.Total_Cubes_Broken_5000, AchievementName.Total_Cubes_Broken_10000, AchievementName.Total_Cubes_Broken_20000,
			AchievementName.Total_Round_Played_1000, AchievementName.Total_Round_Played_10000
		};
		// Take 9700 earlier plus a run of 600. The first distance tier caps at 100, 600 / 900
		// gives 66.7, and the 1500 tier gets 0 because 900 isn't reached. Total 10300 gives 100
		// and 20.6. Cubes give 4000 / 5000 = 80. Two rounds give 0.2.
		double[] progress = expected.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => double.Parse(p, CultureInfo.InvariantCulture)).ToArray();
		for (int i = 0; i < tiers.Length; i++)
			Assert.True(Math.Abs(progress[i] - reports.Of(tiers[i])) < 0.05, tiers[i] + ": " + reports.Of(tiers[i]));
	}

	[Theory]
	[InlineData(true, true)]
	[InlineData(false, false)]
	public void NothingIsReportedWhileCheatingOrSignedOut(bool cheating, bool signedIn)
	{
		// Cheating: the saved coins are changed behind the game's back.
		Game.Boot(seed: save =>
		{
			// Sets the private _value inside SaveData's _coins field by reflection. With 500 the
			// attempt is not counted, and with 0 it is, as the last assertion checks.
			FieldInfo field = typeof(SaveData).GetField("_coins", BindingFlags.NonPublic | BindingFlags.Instance);
			object coins = field.GetValue(save);
			coins.GetType().GetField("_value", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(coins, cheating ? 500 : 0);
			field.SetValue(save, coins);
		});
		// Only two combinations run, cheating while signed in and honest while signed out, and
		// neither reports any progress.
		Reports reports = Reports.Install(signedIn);

		Messenger.Broadcast("OnHeroDiedStats", new AttemptStatInfo { Distance = 600 });

		Assert.Empty(reports.Progress);
		Assert.Equal(!cheating, new StatisticDataFile().Data.CountTotalAttempts == 1);
	}

	private static float HeroWidth => ((RectTransform)GameObject.Find("ShopGrid").transform).sizeDelta.x / 3f;

	/// <summary>
	/// A finger drags the grid slowly (no fling) by this many heroes (positive: on to later heroes), rests
	/// and lifts; the grid settles.
	/// </summary>
	private static void DragBy(float heroes)
	{
		// Positive heroes give a negative scroll. It moves in steps of at most 100 so no fling
		// starts, and the last step is exactly what is left, so the loop ends at 0. The zero step
		// rests before the finger lifts, and 1.5 seconds let the grid settle.
		float left = -heroes * HeroWidth;
		while (left != 0f)
		{
			float move = Math.Clamp(left, -100f, 100f);
			Player.Scroll("ShopGrid", move);
			left -= move;
		}
		Player.Scroll("ShopGrid", 0f);
		Player.Wait(1.5f);
	}

	/// <summary>
	/// The social platform, made the active one: keeps the achievement progress reported, by id.
	/// </summary>
	private class Reports : ISocialPlatform, ILocalUser
	{
		public readonly Dictionary<string, double> Progress = new Dictionary<string, double>();
		public ILocalUser localUser => this;
		public bool authenticated { get; private set; }

		public static Reports Install(bool signedIn = true)
		{
			Reports reports = new Reports { authenticated = signedIn };
			Social.Active = reports;
			return reports;
		}

		/// <summary>
		/// This throws if the achievement was never reported, because the dictionary indexer finds
		/// no key.
		/// </summary>
		public double Of(AchievementName name) => Progress[SocialServiceBinder.Instance.GetAchievementID(name)];
		public void Authenticate(Action<bool> callback) => callback?.Invoke(authenticated);
		/// <summary>
		/// Keeps the latest value for each id; the callback is not called.
		/// </summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) => Progress[achievementID] = progress;
		public void ReportScore(long score, string board, Action<bool> callback) { }
		public void ShowAchievementsUI() { }
		public void ShowLeaderboardUI() { }
	}
}
