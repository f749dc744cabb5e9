/*
 * Checks the game's rules on the booted World scene through its live components: the level
 * generator's order of segments and cards, the hero mover's road targets, a cube's spiked sides,
 * and how taps and swipes turn into move and fire messages. Generation tests seed Unity's random
 * state so the drawn order repeats. The touch tests start a real run and only then listen on the
 * messenger.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules a run rests on: level generation, roads, spiked sides and the touch areas.
/// </summary>
public class RulesTests
{
	private static LevelGenerator Generator => WorldScene.World.GetComponentInChildren<LevelGenerator>(true);

	/// <summary>
	/// The first entries of a level, as the segment maker takes them, rounds after the first drawn again.
	/// </summary>
	private static List<SegmetWithCard> Entries(int count)
	{
		// CreateLevel restarts generation, so every call draws from the start of a level. Each
		// draw is copied into its own entry that keeps its segment, card and speed.
		Generator.CreateLevel();
		List<SegmetWithCard> entries = new List<SegmetWithCard>();
		for (int i = 0; i < count; i++)
		{
			SegmetWithCard entry = Generator.GetNextSegment();
			entries.Add(new SegmetWithCard(entry.SegmentData, entry.Card, entry.SpeedHeroX));
		}
		return entries;
	}

	private static SegmentInfo.ModeSegmentType Mode(SegmetWithCard entry) => entry.SegmentData.Segment.Mode;

	#region Level generation

	[Theory]
	[InlineData(42, true)]
	[InlineData(43, false)]
	public void TheTutorialOpensTheLevelUntilTheBestDistancePassesIt(int best, bool isTutorial)
	{
		// The cases put the tutorial threshold between best distances 42 and 43. At 42 the first
		// entry is a tutorial and the level's tutorial flag is unset; at 43 neither holds.
		Game.Boot(seed: data => data.BestDistance = best);

		Assert.Equal(isTutorial, Mode(Entries(1)[0]) == SegmentInfo.ModeSegmentType.Tutorial);
		Assert.Equal(isTutorial, !WorldScene.Level.isTutorialComplete);
	}

	[Fact]
	public void TheRoadCountChangesAcrossAJumpBetweenRoundsOnly()
	{
		Game.Boot();
		Random.InitState(3);

		List<SegmetWithCard> entries = Entries(60);

		Assert.Equal(SegmentInfo.ModeSegmentType.Tutorial, Mode(entries[0]));
		Assert.NotEqual(SegmentInfo.ModeSegmentType.Jump, Mode(entries[1]));
		int jumps = 0;
		// From the third entry on, an entry right after a jump must be Simple, with a road count
		// that differs from the entry before the jump. Two non-jump neighbours must share a road
		// count, and jump entries themselves are not compared.
		for (int i = 2; i < entries.Count; i++)
		{
			if (Mode(entries[i - 1]) == SegmentInfo.ModeSegmentType.Jump)
			{
				jumps++;
				Assert.Equal(SegmentInfo.ModeSegmentType.Simple, Mode(entries[i]));
				Assert.NotEqual(entries[i - 2].SegmentData.Segment.CountRoads, entries[i].SegmentData.Segment.CountRoads);
			}
			else if (Mode(entries[i]) != SegmentInfo.ModeSegmentType.Jump)
				Assert.Equal(entries[i - 1].SegmentData.Segment.CountRoads, entries[i].SegmentData.Segment.CountRoads);
		}
		Assert.True(jumps > 3);
	}

	[Fact]
	public void NoCardOrSegmentComesTwiceInARowAndARelaxSegmentFollowsACardsMiddleOne()
	{
		Game.Boot(seed: data => data.BestDistance = 100);
		RoundSetup rounds = Kit.Make<RoundSetup>("Rounds");
		// Casual and hardcore rounds are emptied, leaving one midcore stage with 2 roads and 8
		// cards, so cards come from the three midcore cards made below.
		rounds.CasualRound = rounds.HardcoreRound = new StageElementOfRoundInfo[0];
		rounds.MidcoreRound = new[] { new StageElementOfRoundInfo { FlagCountRoads = 2, CountCards = 8 } };
		for (int i = 0; i < 3; i++)
		{
			CardElement card = Kit.Make<CardElement>("Card" + i, rounds.transform);
			card.Difficulty = CardInfo.DifficultyCardType.Midcore;
			card.Relax = 1f;
			card.Segments = new[] { SegmentInfo.DifficultySegmentType.Easy, SegmentInfo.DifficultySegmentType.Easy, SegmentInfo.DifficultySegmentType.Easy };
		}
		BaseDataLevel level = WorldScene.Level;
		level.bdCards.AllCards = rounds.gameObject;
		// A duplicate of the Simple_Easy_3 asset is appended to the segment list. Init then
		// rebuilds the level data from the changed cards and segments.
		level.bdSegments.SegmentsXML = level.bdSegments.SegmentsXML.Concat(level.bdSegments.SegmentsXML.Where(a => a.name == "Simple_Easy_3")).ToArray();
		level.Init();
		Random.InitState(5);

		List<SegmetWithCard> entries = Entries(64).Where(e => Mode(e) != SegmentInfo.ModeSegmentType.Jump).ToList();

		for (int i = 0; i + 4 <= entries.Count; i += 4)
		{
			// Each group of four is Simple, Simple, Relax, Simple from one card, so the relax
			// entry follows the second of a card's three segments. The last entry of one group and
			// the first of the next must have different cards.
			Assert.Equal(new[] { "Simple", "Simple", "Relax", "Simple" }, entries.Skip(i).Take(4).Select(e => Mode(e).ToString()));
			Assert.Single(entries.Skip(i).Take(4).Select(e => e.Card).Distinct());
			if (i > 0)
				Assert.NotEqual(entries[i - 1].Card, entries[i].Card);
		}
		List<SegmetWithCard> simple = entries.Where(e => Mode(e) == SegmentInfo.ModeSegmentType.Simple).ToList();
		for (int i = 1; i < simple.Count; i++)
			Assert.NotEqual(simple[i - 1].SegmentData.ID, simple[i].SegmentData.ID);
	}

	#endregion

	#region Roads

	[Theory]
	[InlineData(2, 0, 0.5f)]
	[InlineData(3, 0, 1.5f)]
	[InlineData(4, 0, 1.5f)]
	[InlineData(5, 0, 2.5f)]
	[InlineData(3, 5, 2.5f)]
	[InlineData(5, -5, 0.5f)]
	public void TheHeroStartsOnTheMiddleRoadAndStopsAtTheEdgeRoads(int roads, int moves, float target)
	{
		Game.Boot();
		HeroMover mover = WorldScene.Inputs.GetComponent<HeroMover>();
		// The start target is the middle index plus 0.5, with the index being (roads - 1) / 2 in
		// whole numbers. For 4 roads the index is 1, giving 1.5; for 5 roads it gives 2.5. Moves
		// past an edge stop at 0.5 or at roads - 0.5.
		mover.Setup(roads);

		for (int i = 0; i < System.Math.Abs(moves); i++)
			Messenger.Broadcast("OnHitMove", System.Math.Sign(moves));

		Assert.Equal(target, mover.TargetRoadY);
	}

	[Theory]
	[InlineData(1, 5, 0f)]
	[InlineData(0, 2, 1f)]
	[InlineData(-1, 4, -1f)]
	public void ANewRoadCountIsLaidOutWithItsMiddleRoadUnderTheHero(int move, int roads, float offset)
	{
		Game.Boot();
		HeroMover mover = WorldScene.Inputs.GetComponent<HeroMover>();
		mover.Setup(3);
		Messenger.Broadcast("OnHitMove", move);
		float target = mover.TargetRoadY;

		// Starting from 3 roads at 2.5, 5 new roads have their middle at 2.5, so the offset is 0.
		// Staying at 1.5 with 2 new roads, whose middle is 0.5, gives an offset of 1. The target
		// keeps its value, and the edges become offset + 0.5 and offset + roads - 0.5.
		Assert.Equal(offset, mover.OnChangeCountRoads(roads));

		Assert.Equal(target, mover.TargetRoadY);
		Messenger.Broadcast("OnHitMove", -9);
		Assert.Equal(offset + 0.5f, mover.TargetRoadY);
		Messenger.Broadcast("OnHitMove", 9);
		Assert.Equal(offset + roads - 0.5f, mover.TargetRoadY);
	}

	#endregion

	#region Spiked sides

	[Theory]
	[InlineData("<IsLeft>true</IsLeft>", -1f, 0f, 0f, true)]
	[InlineData("<IsUp>true</IsUp>", -1f, 0f, 0f, false)]
	[InlineData("<IsUp>true</IsUp>", 0f, 1f, 0f, true)]
	[InlineData("<IsUp>true</IsUp>", 0.3f, 0.1f, -1f, true)]
	[InlineData("<IsUp>true</IsUp>", 0.3f, 0.1f, 1f, false)]
	[InlineData("<IsDown>true</IsDown>", 0f, -1f, 0f, true)]
	[InlineData("<IsDown>true</IsDown>", 0.3f, -0.1f, 1f, true)]
	public void OnlyTheSpikedSideTheHeroMeetsKills(string sides, float dx, float dy, float velocityY, bool kills)
	{
		Game.Boot();
		// The cube sits at (10.5, 1.5) with only the named side spiked. Each case places the hero
		// at dx and dy from it with a vertical velocity. The top kills a hero up and to the right
		// that is falling, but not one that is rising; the bottom kills one below that is rising.
		UnitSegmentInfo info = MainSerializator.Deserialize<SegmentData>(RunTests.Segment(RunTests.Unit("Cub", 10.5f, 1.5f, sides))).Units[0];
		Spawner.Instance.MakeSegmentUnit(info);
		Cube3D cube = Spawner.Instance.GetComponentInChildren<Cube3D>();

		Assert.Equal(kills, cube.IsIntersectSpikes(new Vector3(10.5f + dx, 1.5f + dy, 0f), velocityY));
	}

	#endregion

	#region Touch areas

	private static List<string> Record()
	{
		List<string> moves = new List<string>();
		Messenger.AddListener<int>("OnHitMove", direction => moves.Add(direction > 0 ? "up" : "down"));
		Messenger.AddListener("OnHitFire", () => moves.Add("fire"));
		return moves;
	}

	[Theory]
	[InlineData(420f, 359f, "down")]
	[InlineData(100f, 361f, "up")]
	[InlineData(430f, 100f, "fire")]
	[InlineData(1000f, 650f, "")]
	public void ATapInTheLeftColumnMovesByItsHalfAndElsewhereBelowThePauseStripFires(float x, float y, string action)
	{
		// The cases put the left column's edge between x 420 and 430 and its up/down split between
		// y 359 and 361. A tap at (1000, 650) lands in the pause strip and sends nothing.
		RunTests.Play(RunTests.Segment(RunTests.Unit("Coin", 40.5f, 0.5f)), "TapBtn");
		Player.Wait(0.1f);
		List<string> actions = Record();

		Player.Tap(x, y);

		Assert.Equal(action, string.Join(" ", actions));
	}

	[Theory]
	[InlineData(640f, 300f, 640f, 400f, "up")]
	[InlineData(640f, 400f, 640f, 300f, "down")]
	[InlineData(500f, 300f, 700f, 320f, "fire")]
	[InlineData(640f, 300f, 640f, 330f, "fire")]
	[InlineData(640f, 650f, 640f, 500f, "")]
	public void AVerticalSwipeMovesAndASidewaysOrShortOneFiresUnlessItStartsInThePauseStrip(float x1, float y1, float x2, float y2, string action)
	{
		RunTests.Play(RunTests.Segment(RunTests.Unit("Coin", 40.5f, 0.5f)), "SwipeBtn");
		Player.Wait(0.1f);
		List<string> actions = Record();

		// A swipe of 100 up or down moves the hero. One of 200 sideways, or only 30 vertically,
		// fires. One starting at y 650 sends nothing.
		Player.Swipe(x1, y1, x2, y2);

		Assert.Equal(action, string.Join(" ", actions));
	}

	#endregion
}
