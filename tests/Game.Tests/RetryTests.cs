/*
 * Helpers for every retry test: Segment builds a 12 long course, Die boots on it and plays one run
 * to its end screen, GiftLater postpones the gift, and Console captures what an action prints. The
 * tests then drive quick start, the gift and lottery, rewarded ads, triple coins, sharing and the
 * platform UIs, checking both Game.Save and the saved file.
 */
using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Localization;
using UnityEngine;
using Xunit;

/// <summary>
/// The retry screen after a run and what it offers: quick start, the gift, the hero
/// lottery, rewarded ads, triple coins, the best result with its share, the leaderboard and achievements.
/// </summary>
public class RetryTests
{
	/// <summary>
	/// A 12 long segment of three roads: coins along the middle road (the hero's), a cube spiked on its
	/// left in the top road and, when deadly, one in the middle road at 11.5.
	/// </summary>
	internal static string Segment(int coins, bool deadly = true)
	{
		// Invariant formatting keeps the decimal point in x and y whatever the culture; only cubes
		// get IsLeft true.
		string Unit(string type, float x, float y) =>
			FormattableString.Invariant($"<UnitSegmentInfo><UnitType>{type}</UnitType><Position><x>{x}</x><y>{y}</y></Position><IsLeft>{(type == "Cub" ? "true" : "false")}</IsLeft></UnitSegmentInfo>");
		// The top-road cube is always there; a middle-road cube at 11.5 is added only when deadly,
		// and coin i sits at 0.5 + i, so 3 coins lie at 0.5, 1.5 and 2.5.
		string units = Unit("Cub", 11.5f, 2.5f) + (deadly ? Unit("Cub", 11.5f, 1.5f) : "");
		for (int i = 0; i < coins; i++)
			units += Unit("Coin", 0.5f + i, 1.5f);
		return "<SegmentData><Segment><Name>S</Name><Mode>Simple</Mode><Difficulty>Easy</Difficulty><Length>12</Length><CountRoads>3</CountRoads></Segment>"
			+ units + "</SegmentData>";
	}

	/// <summary>
	/// Boots on the segment with the seeded save (tap controls), plays the first run through the control
	/// choice and waits until the run has ended on a screen other than the HUD.
	/// </summary>
	internal static void Die(Action<SaveData> seed, int coins = 1, bool deadly = true)
	{
		// Tap controls are set before the seed runs, so a seed may override them.
		Game.Boot(Segment(coins, deadly), save =>
		{
			save.ControlType = HeroInputDetector.ControlType.Tap;
			seed(save);
		});
		Player.Click("ShopPlayBtn");
		Game.WaitFor(() => Game.Screen == ScreensUI.SelectControlScreen);
		Player.Click("ControlsPlayBtn");
		if (!deadly)
		{
			// A run that cannot die on the segment waits up to 60 s until the distance passes 150,
			// then taps once; the wait below then needs the run to have ended on another screen.
			Game.WaitFor(() => int.TryParse(Game.Text("Distance"), out int distance) && distance > 150, 60f);
			Player.Tap(100f, 450f);
		}
		// Screen is null while no screen is active, so both checks are needed to tell a finished
		// run from a moment between screens.
		Game.WaitFor(() => Game.Screen != null && Game.Screen != ScreensUI.HudScreen);
	}

	/// <summary>
	/// Sets the next free gift an hour ahead, as taking a gift does.
	/// </summary>
	internal static void GiftLater() =>
		ObscuredPrefs.SetString(CenterPopBtn.NEXT_FREE_GIFT_DATETIME, DateTime.Now.AddHours(1).ToString());

	/// <summary>
	/// What the action writes to the console (the log of the native share and the platform's UI).
	/// </summary>
	private static string Console(Action action)
	{
		// Console.Out is swapped for the action and restored in finally, even if the action or an
		// assertion in it throws.
		TextWriter old = System.Console.Out;
		StringWriter log = new StringWriter();
		System.Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			System.Console.SetOut(old);
		}
		return log.ToString();
	}

	[Fact]
	public void RetryScreenShowsTheRunAndQuickStartSpendsOneOnABoostedShieldedRun()
	{
		// One quick start is owned, so the retry screen offers quick start instead of retry.
		Die(s =>
		{
			s.LaunchType = SaveData.TypeLaunch.Default;
			s.BestDistance = 100;
			s.CountQuickStart = 1;
		});

		Assert.Equal(ScreensUI.RetryScreen, Game.Screen);
		Assert.Equal("retry_screen_best".TranslateAndDecorate() + "   100", Game.Text("RetryBest"));
		// The distance shown must be that of the last attempt of the last session.
		int distance = (int)SimpleSingelton<StatisticDataFile>.Instance.Data.Sessions.Last().Attempts.Last().Distance;
		Assert.Equal(distance.ToString(), Game.Text("LastDistance"));
		Assert.Equal("1", Game.Text("RetryCoins"));
		Assert.Equal("1", Game.Text("QuickStartCount"));
		Assert.False(Game.HasButton("RetryBtn"));

		// Quick start spends the one owned, and the run starts with a shield and a trail.
		Player.Click("QuickStartBtn");
		Game.WaitFor(() => Game.Screen == ScreensUI.HudScreen);
		Assert.Equal(0, Game.Save.CountQuickStart);
		Assert.NotNull(GameObject.Find("ShieldView"));
		Assert.NotNull(GameObject.Find("Trail"));

		// With none left, retry is offered, and a plain run has no trail; the file confirms the
		// count stays 0.
		Game.WaitFor(() => Game.Screen == ScreensUI.RetryScreen);
		Assert.False(Game.HasButton("QuickStartBtn"));
		Player.Click("RetryBtn");
		Game.WaitFor(() => Game.Screen == ScreensUI.HudScreen);
		Assert.Null(GameObject.Find("Trail"));
		Assert.Equal(0, new SaveDataFile().Data.CountQuickStart);
	}

	[Fact]
	public void GiftOfferPaysTheSequencesCoinsAndTheRetryScreenCountsDownToTheNextGift()
	{
		Die(s =>
		{
			// FirstPrize100 pays 100 on top of the run's 1 coin, moves to SecondLottery and sets
			// the next gift 100 to 120 s ahead.
			s.LaunchType = SaveData.TypeLaunch.FirstPrize100;
			s.BestDistance = 100;
		});

		Player.Click("GiftBtn");
		Game.WaitFor(() => Game.Save.Coins == 101);
		Assert.Equal(SaveData.TypeLaunch.SecondLottery, Game.Save.LaunchType);
		DateTime next = DateTime.Parse(ObscuredPrefs.GetString(CenterPopBtn.NEXT_FREE_GIFT_DATETIME));
		Assert.InRange((next - DateTime.Now).TotalSeconds, 100, 120);
		Player.Drag("LotteryCube1", "LotteryCore");
		Game.WaitFor(() => Game.HasButton("LotteryOkBtn"));
		Assert.Equal("100".Decorate(), Game.Text("LotteryCoins"));

		Player.Click("LotteryOkBtn");
		Game.WaitFor(() => Game.Screen == ScreensUI.RetryScreen);
		// The countdown therefore reads one minute and some seconds.
		Assert.Matches("^00:01:[0-5][0-9]$", Game.Text("GiftTime"));
		Assert.Equal(101, (int)new SaveDataFile().Data.Coins);
	}

	[Theory]
	[InlineData("LotteryPlayBtn", "HudScreen")]
	[InlineData("LotteryBackBtn", "RetryScreen")]
	public void HeroLotteryTakesAHundredCoinsAndGrantsTheRevealedHero(string button, string screen)
	{
		// The 100 seeded coins plus the run's 1 leave 1 after the lottery takes its 100.
		Die(s =>
		{
			s.LaunchType = SaveData.TypeLaunch.SecondLottery;
			s.BestDistance = 100;
			s.Coins = 100;
		});

		Player.Click("LotteryBtn");
		Game.WaitFor(() => Game.Save.Coins == 1);
		// Single throws unless exactly one hero other than 0 is owned, which is the one the
		// lottery granted.
		int hero = Enumerable.Range(1, WorldScene.HeroCount - 1).Single(i => Game.Save.isHeroBoughtAt(i));
		Player.Drag("LotteryCube3", "LotteryCore");
		Game.WaitFor(() => Game.HasButton(button));
		Assert.Equal(WorldScene.HeroName(hero).TranslateAndDecorate(), Game.Text("LotteryHeroName"));
		Assert.Equal("gravity_hero_new".TranslateAndDecorate(), Game.Text("LotteryHeroDesc"));

		Player.Click(button);
		Game.WaitFor(() => Game.Screen == screen);
		// Playing equips the new hero; going back keeps hero 0 but the hero stays owned in the
		// file.
		Assert.Equal(button == "LotteryPlayBtn" ? hero : 0, Game.Save.CurrentHero);
		Assert.True(new SaveDataFile().Data.isHeroBoughtAt(hero));
	}

	/// <summary>
	/// Best 100 leads to the coin ad paying 20; best 300 to the quick start ad paying 5 quick
	/// starts; each then gives way to its play button.
	/// </summary>
	[Theory]
	[InlineData(100, "AdCoinsBtn", 20, 0, "RetryBtn")]
	[InlineData(300, "AdQuickStartBtn", 0, 5, "QuickStartBtn")]
	public void RewardedAdOnTheRetryScreenPaysItsReward(int best, string offer, int coins, int quickStarts, string play)
	{
		Die(s =>
		{
			s.LaunchType = SaveData.TypeLaunch.Default;
			s.BestDistance = best;
			GiftLater();
		});

		Player.Click(offer);
		Game.WaitFor(() => Game.Save.Coins == 1 + coins && Game.Save.CountQuickStart == quickStarts);
		Assert.False(Game.HasButton(offer));
		Assert.True(Game.HasButton(play));
		SaveData saved = new SaveDataFile().Data;
		Assert.Equal(1 + coins, (int)saved.Coins);
		Assert.Equal(quickStarts, saved.CountQuickStart);
	}

	[Theory]
	[InlineData("TripleCoinsBtn", 30, true)]
	[InlineData("NoThanksBtn", 0, true)]
	[InlineData("TripleCoinsBtn", 0, false)]
	public void TripleCoinsPaysThreeTimesTheRunsCoinsAfterTheAdThenTheRetryScreen(string button, int bonus, bool online)
	{
		// Ten coins with best 100 open the triple-coins screen; the connection is set before the
		// click, and only the online triple pays 30 more.
		Die(s => s.BestDistance = 100, coins: 10);
		typeof(CheckInternet).GetProperty(nameof(CheckInternet.IsConnectedToInternet)).SetValue(null, online);

		Assert.Equal(ScreensUI.DoubleCoinsScreen, Game.Screen);
		Assert.Equal("10", Game.Text("TripleCoins"));
		Player.Click(button);
		// Waiting for ShopBtn as well ensures the retry screen is fully shown.
		Game.WaitFor(() => Game.Screen == ScreensUI.RetryScreen && Game.HasButton("ShopBtn"));
		Assert.Equal(10 + bonus, (int)Game.Save.Coins);
		Assert.Equal(10 + bonus, (int)new SaveDataFile().Data.Coins);
	}

	[Fact]
	public void BestResultSharesTextAndPictureThenEitherWayLeadsToTheRetryScreenWhichSharesToo()
	{
		string folder = null;
		Die(s =>
		{
			s.BestDistance = 100;
			// Die does not return Boot's folder, so the seed records the data path where the share
			// picture is written.
			folder = Application.persistentDataPath;
		});

		Player.Click("TopScoreBtn");
		Game.WaitFor(() => Game.Screen == ScreensUI.BestResultScreen);
		// Until its close animation has ended, the retry screen would hide itself after being shown again.
		Player.Wait(1f);
		Assert.Equal("100".Decorate(), Game.Text("ScoreBest"));
		Assert.NotNull(WorldScene.Screens.GetComponentInChildren<BestResultScreen>().heroImage.sprite);
		string log = Console(() =>
		{
			Player.Click("ShareBtn");
			Game.WaitFor(() => Game.Screen == ScreensUI.RetryScreen);
		});
		// The printed share text carries the best of 100, and the written picture must match
		// ShareImages/0 byte for byte.
		Assert.Contains(string.Format("share_text".Translate(), 100), log);
		Assert.Equal(Resources.Load<TextAsset>("ShareImages/0").bytes, File.ReadAllBytes(Path.Combine(folder, "ShareImage.png")));

		Player.Click("TopScoreBtn");
		Game.WaitFor(() => Game.Screen == ScreensUI.BestResultScreen);
		Player.Wait(1f);
		Player.Click("BestOkBtn");
		Game.WaitFor(() => Game.Screen == ScreensUI.RetryScreen);

		// The retry screen also shares, and after 2 s it must still be open with its shop button.
		Player.Wait(1f);
		Assert.Contains(string.Format("share_text".Translate(), 100), Console(() => Player.Click("RetryShareBtn")));
		Player.Wait(2f);
		Assert.Equal(ScreensUI.RetryScreen, Game.Screen);
		Assert.True(Game.HasButton("ShopBtn"));
	}

	[Fact]
	public void LeaderboardAndAchievementsOpenThePlatformsUi()
	{
		Die(s => s.BestDistance = 100);

		// Each platform UI prints a line when opened, so both clicks must show in the log.
		string log = Console(() =>
		{
			Player.Click("LeaderboardBtn");
			Player.Click("AchievementsBtn");
		});

		Assert.Contains("leaderboard UI", log);
		Assert.Contains("achievements UI", log);
	}
}
