/*
 * Theories on the retry rules, each built on RetryTests.Die with a seeded save and checked through
 * the screen shown, the offered buttons, the coins and the saved launch type, gift time and
 * lottery counters. Every case boots afresh, so the seed alone sets the earlier history.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the retry screen rests on: the screen chosen after a death, the launch sequence with its
/// centre offers and gift amounts, and the lottery's forcing of a new hero.
/// </summary>
public class RetryRulesTests
{
	/// <summary>
	/// With best 100, 9 coins give the retry screen and 10 the triple-coins one; 10 coins with best
	/// 0 still give triple coins, and only the survived run past 150 gives the best result.
	/// </summary>
	[Theory]
	[InlineData(100, 9, true, "RetryScreen")]
	[InlineData(100, 10, true, "DoubleCoinsScreen")]
	[InlineData(0, 10, true, "DoubleCoinsScreen")]
	[InlineData(100, 0, false, "BestResultScreen")]
	public void DeathOpensTheBestResultAboveANewBestOf150ElseTripleCoinsFrom10CoinsElseRetry(int best, int coins, bool deadly, string screen)
	{
		RetryTests.Die(s => s.BestDistance = best, coins, deadly);

		Assert.Equal(screen, Game.Screen);
	}

	/// <summary>
	/// ZeroTutorial with no best offers only retry and stays; with best 100 it offers the gift
	/// without retry and moves to FirstPrize100; SecondLottery offers the lottery; Default offers
	/// the gift beside retry.
	/// </summary>
	[Theory]
	[InlineData(SaveData.TypeLaunch.ZeroTutorial, 0, null, "RetryBtn", SaveData.TypeLaunch.ZeroTutorial)]
	[InlineData(SaveData.TypeLaunch.ZeroTutorial, 100, "GiftBtn", null, SaveData.TypeLaunch.FirstPrize100)]
	[InlineData(SaveData.TypeLaunch.SecondLottery, 100, "LotteryBtn", null, SaveData.TypeLaunch.SecondLottery)]
	[InlineData(SaveData.TypeLaunch.Default, 100, "GiftBtn", "RetryBtn", SaveData.TypeLaunch.Default)]
	public void RetryScreenOffersWhatTheLaunchSequenceHolds(SaveData.TypeLaunch launch, int best, string offer, string play, SaveData.TypeLaunch next)
	{
		RetryTests.Die(s =>
		{
			s.LaunchType = launch;
			s.BestDistance = best;
		});

		// Array.Find returns the first of these names on screen, or null when none is, so the
		// order matters only if two are shown.
		string[] offers = { "GiftBtn", "LotteryBtn", "AdCoinsBtn", "AdQuickStartBtn", "RateBtn" };
		Assert.Equal(offer, Array.Find(offers, Game.HasButton));
		Assert.Equal(play, Game.HasButton("RetryBtn") ? "RetryBtn" : null);
		// The launch type is read from the file, so it is the value saved after the death.
		Assert.Equal(next, new SaveDataFile().Data.LaunchType);
	}

	/// <summary>
	/// The gift is postponed, so the centre offer alternates: 300 coins give the lottery after the
	/// first death, and the ad after the second.
	/// </summary>
	[Fact]
	public void NormalLaunchesRotateTheLotteryAndTheAdWhileTheGiftWaits()
	{
		RetryTests.Die(s =>
		{
			s.LaunchType = SaveData.TypeLaunch.Default;
			s.BestDistance = 100;
			s.Coins = 300;
			// The seed runs after Fresh.Start inside Boot, so this preference is not wiped by the
			// reset.
			RetryTests.GiftLater();
		});
		Assert.True(Game.HasButton("LotteryBtn"));

		Player.Click("RetryBtn");
		Game.WaitFor(() => Game.Screen == ScreensUI.HudScreen);
		Game.WaitFor(() => Game.Screen == ScreensUI.RetryScreen);
		Assert.True(Game.HasButton("AdCoinsBtn"));
		Assert.False(Game.HasButton("LotteryBtn"));
	}

	/// <summary>
	/// The run picks no coins, so the balance is the gift alone: 80, 75 and 120 exactly for the
	/// fixed prizes, 50 to 115 by default, always a multiple of 5.
	/// </summary>
	[Theory]
	[InlineData(SaveData.TypeLaunch.ThirdPrize80, 80, 80, SaveData.TypeLaunch.FourthPrize75, 7)]
	[InlineData(SaveData.TypeLaunch.FourthPrize75, 75, 75, SaveData.TypeLaunch.FivethPrizeBig, 60)]
	[InlineData(SaveData.TypeLaunch.FivethPrizeBig, 120, 120, SaveData.TypeLaunch.Default, 360)]
	[InlineData(SaveData.TypeLaunch.Default, 50, 115, SaveData.TypeLaunch.Default, 360)]
	public void GiftPaysAndSchedulesTheNextByTheLaunchSequence(SaveData.TypeLaunch launch, int least, int most, SaveData.TypeLaunch next, int minutes)
	{
		RetryTests.Die(s =>
		{
			s.LaunchType = launch;
			s.BestDistance = 100;
		}, 0);

		Player.Click("GiftBtn");
		Game.WaitFor(() => Game.Save.Coins > 0);

		int coins = Game.Save.Coins;
		Assert.InRange(coins, least, most);
		Assert.Equal(0, coins % 5);
		Assert.Equal(next, Game.Save.LaunchType);
		DateTime due = DateTime.Parse(ObscuredPrefs.GetString(CenterPopBtn.NEXT_FREE_GIFT_DATETIME));
		// The next gift is due within the last minute before the row's delay, for example 6 to 7
		// minutes for ThirdPrize80.
		Assert.InRange((due - DateTime.Now).TotalMinutes, minutes - 1, minutes);
	}

	/// <summary>
	/// Hero 7 is left unowned and recorded as the last lottery win; one spin or four earlier misses
	/// force it, two spins with three misses do not, and nothing can be forced once all are owned.
	/// </summary>
	[Theory]
	[InlineData(1, 0, false, true)]
	[InlineData(2, 4, false, true)]
	[InlineData(2, 3, false, false)]
	[InlineData(0, 0, true, false)]
	public void LotteryForcesANewHeroOnTheFirstTwoSpinsAndAfterFourOwnedOnes(int spins, int owned, bool all, bool forced)
	{
		const int Last = 7;
		StatData stat = null;
		RetryTests.Die(s =>
		{
			s.LaunchType = SaveData.TypeLaunch.SecondLottery;
			s.BestDistance = 100;
			s.Coins = 100;
			// Buys heroes 1 up to HeroCount - 1, skipping Last unless all are to be owned.
			for (int i = 1; i < WorldScene.HeroCount; i++)
				if (all || i != Last)
					s.HeroBuyAt(i);
			// The statistics object is kept so that the checks below read it live, after the
			// lottery changes it.
			stat = SimpleSingelton<StatisticDataFile>.Instance.Data;
			stat.LotterySpinCount = spins;
			stat.LotteryBadTrySequence = owned;
			SimpleSingelton<StatisticDataFile>.Instance.Save();
			PlayerPrefs.SetInt("ID_HERO_WIN_IN_LOTTERY_LAST", Last);
		});

		Player.Click("LotteryBtn");
		Game.WaitFor(() => stat.LotterySpinCount == spins + 1);

		Assert.Equal(forced || all, Game.Save.isHeroBoughtAt(Last));
		// A forced win resets the miss streak to 0; otherwise the spin counts as one more miss.
		Assert.Equal(forced ? 0 : owned + 1, stat.LotteryBadTrySequence);
	}
}
