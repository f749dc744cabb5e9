/*
 * Plays short runs on segments written inline as XML and checks what the player sees: the control
 * choice and its saving, taps that move and fire, pickups, fireballs breaking cubes, a jump to a
 * new road count, the distance counter, and the end of a run with its saved and reported
 * statistics. Segment and Unit build the XML. Play boots on it and goes through the control screen
 * to the HUD. The small readers query the scene for the body, the cubes, the fireball count and
 * the button images.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A run of a small segment written here, played through the World scene.
/// </summary>
public class RunTests
{
	private static Transform Body => WorldScene.World.GetComponentInChildren<HeroBody>(true).transform;

	private static Hero Hero => WorldScene.World.GetComponentInChildren<Hero>(true);

	/// <summary>
	/// A 3-road segment, 60 long, of the given units.
	/// </summary>
	public static string Segment(params string[] units) =>
		"<SegmentData><Segment><Name>Test</Name><Mode>Simple</Mode><Difficulty>Easy</Difficulty><Length>60</Length><CountRoads>3</CountRoads></Segment>"
		+ string.Concat(units) + "</SegmentData>";

	/// <summary>
	/// Invariant formatting keeps a dot as the decimal separator in the XML whatever the machine's
	/// culture.
	/// </summary>
	public static string Unit(string type, float x, float y, string sides = "") => FormattableString.Invariant(
		$"<UnitSegmentInfo><UnitType>{type}</UnitType><Position><x>{x}</x><y>{y}</y></Position>{sides}</UnitSegmentInfo>");

	/// <summary>
	/// Boots on the segment and starts the first run: the control choice first, then the HUD.
	/// </summary>
	public static void Play(string segment, string controlBtn = null, Action<SaveData> seed = null)
	{
		Game.Boot(segment, seed);
		StartRun(controlBtn);
	}

	/// <summary>
	/// With no control button, the choice shown by default is kept, and ControlsPlayBtn confirms
	/// it.
	/// </summary>
	private static void StartRun(string controlBtn)
	{
		Player.Click("ShopPlayBtn");
		Game.WaitFor(() => Game.Screen == ScreensUI.SelectControlScreen);
		if (controlBtn != null)
			Player.Click(controlBtn);
		Player.Click("ControlsPlayBtn");
	}

	private static bool Highlighted(string controlBtn) => GameObject.Find(controlBtn).transform.Find("Back").GetComponent<Image>().enabled;

	private static float Alpha(string name) => GameObject.Find(name).GetComponent<Image>().color.a;

	private static bool CubeAt(float x) => Spawner.Instance.GetComponentsInChildren<Cube3D>().Any(c => c.Info.Position.x == x);

	private static int Fireballs()
	{
		BulletFullCounter counter = WorldScene.Screens.GetComponentInChildren<BulletFullCounter>(true);
		return counter.GetComponentsInChildren<Image>(true).Count(i => i.sprite == counter.HaveBullet);
	}

	private static void FlyTo(float x) => Game.WaitFor(() => Body.localPosition.x >= x);

	[Theory]
	[InlineData("SwipeBtn", HeroInputDetector.ControlType.Swipe, "SwipeHelp")]
	[InlineData("TapBtn", HeroInputDetector.ControlType.Tap, "TapHelp")]
	public void TheChosenControlsAreHighlightedSavedOnOkAndHintedOnTheHud(string controlBtn, HeroInputDetector.ControlType control, string hints)
	{
		Game.Boot(Segment(Unit("Coin", 40.5f, 1.5f)));
		Player.Click("ShopPlayBtn");
		Game.WaitFor(() => Game.Screen == ScreensUI.SelectControlScreen);
		// Gamepad is highlighted before any choice is made, and the picked control is written to
		// the save only when ControlsPlayBtn is clicked.
		Assert.True(Highlighted("GamepadBtn"));

		Player.Click(controlBtn);

		Assert.True(Highlighted(controlBtn));
		Assert.False(Highlighted("GamepadBtn"));
		Assert.Equal(HeroInputDetector.ControlType.Gamepad, new SaveDataFile().Data.ControlType);
		Player.Click("ControlsPlayBtn");
		Assert.Equal(control, new SaveDataFile().Data.ControlType);
		HelpGroup shown = Assert.Single(WorldScene.Screens.GetComponentsInChildren<HelpGroup>());
		Assert.Equal(hints, shown.name);
	}

	[Fact]
	public void TapsMoveTheHeroARoadUpOrDownUpToTheEdgesOrFireAndFlashTheirButtons()
	{
		Play(Segment(Unit("Coin", 40.5f, 0.5f)), "TapBtn");

		// Taps at (100, 600) move up. From the middle road at 1.5, two of them reach 2.5 because
		// the second stops at the top of three roads. The unpressed button keeps alpha 0.2.
		Player.Tap(100f, 600f);
		Assert.True(Alpha("PressUp") > 0.2f);
		Assert.Equal(0.2f, Alpha("PressDown"), 3);
		Player.Tap(100f, 600f);
		Player.Wait(0.5f);
		Assert.Equal(2.5f, Body.localPosition.y, 1);
		for (int i = 0; i < 3; i++)
			Player.Tap(100f, 100f);
		Assert.True(Alpha("PressDown") > 0.2f);
		Player.Wait(0.5f);
		Assert.Equal(0.5f, Body.localPosition.y, 1);
		Player.Tap(100f, 600f);
		Player.Wait(0.5f);
		Assert.Equal(1.5f, Body.localPosition.y, 1);
		Player.Tap(900f, 300f);
		Assert.True(Alpha("PressFire") > 0.2f);
		Assert.Single(Spawner.Instance.GetComponentsInChildren<Projectile3D>());
	}

	[Fact]
	public void PickupsAddCoinsAndFireballsUpToSixAndAShieldThatBurstsOnTheCubesAhead()
	{
		// Six Bullets pickups lie two apart from x 3.5 to 13.5. With the one fireball held at the
		// start they would make 7, but the count stops at 6.
		string[] fireballs = Enumerable.Range(0, 6).Select(i => Unit("Bullets", 3.5f + 2f * i, 1.5f)).ToArray();
		Play(Segment(fireballs.Concat(new[] { Unit("Coin", 1.5f, 1.5f), Unit("Shield", 20.5f, 1.5f), Unit("Cub", 34.5f, 2.5f, "<IsLeft>true</IsLeft>") }).ToArray()), "TapBtn");
		Assert.Equal(1, Fireballs());

		FlyTo(1.5f);
		Assert.Equal(1, (int)Game.Save.Coins);
		Assert.Equal("1", Game.Text("HudCoins"));
		Assert.Equal(1, (int)Hero.Stat.Coin);
		FlyTo(3.5f);
		Assert.Equal(2, Fireballs());
		FlyTo(14f);
		Assert.Equal(6, Fireballs());
		Player.Tap(900f, 300f);
		Assert.Equal(5, Fireballs());
		// The shield is picked up at 20.5. The cube at 34.5 sits one road above the hero's 1.5 and
		// is spiked on its left, and it must vanish while the body is between 31.5 and 34.5.
		FlyTo(26f);
		Assert.True(CubeAt(34.5f));
		Game.WaitFor(() => !CubeAt(34.5f));
		Assert.InRange(Body.localPosition.x, 31.5f, 34.5f);
	}

	[Fact]
	public void AFireballBreaksTheFirstCubeItMeetsAndWithoutOneNothingIsFired()
	{
		Play(Segment(Unit("Cub", 26.5f, 1.5f, "<IsLeft>true</IsLeft>"), Unit("Cub", 28.5f, 1.5f)), "TapBtn");
		FlyTo(20f);

		// The single starting fireball breaks the spiked cube at 26.5 and is spent, leaving the
		// unspiked cube at 28.5 standing.
		Player.Tap(900f, 300f);
		Game.WaitFor(() => !CubeAt(26.5f));
		Assert.True(CubeAt(28.5f));
		Assert.Empty(Spawner.Instance.GetComponentsInChildren<Projectile3D>());
		Assert.Equal(0, Fireballs());

		Player.Tap(900f, 300f);
		Assert.True(WorldScene.Audio.Sounds.ShootEmpty.soundSource.isPlaying);
		Assert.Empty(Spawner.Instance.GetComponentsInChildren<Projectile3D>());
		FlyTo(27.5f);
		Assert.Equal(ScreensUI.HudScreen, Game.Screen);
	}

	[Fact]
	public void AJumpBetweenRoundsLaysOutTheNewRoadsAroundTheHeroAndTheWorldFollows()
	{
		Game.Boot(seed: data => data.BestDistance = 100);
		// Each piece is 4 long with one coin, at y 0.5 on 3 roads or at y 3.5 on 4 roads, so the
		// coin's later y shows the offset that was applied.
		string Piece(string mode, int roads, float y) => Segment(Unit("Coin", 1.5f, y))
			.Replace("<Mode>Simple", "<Mode>" + mode).Replace("<Length>60", "<Length>4").Replace("<CountRoads>3", "<CountRoads>" + roads);
		WorldScene.Level.bdSegments.SegmentsXML = new[] { Piece("Simple", 3, 0.5f), Piece("Simple", 4, 3.5f), Piece("Relax", 3, 0.5f), Piece("Relax", 4, 3.5f) }
			.Select(xml => new TextAsset("Segment", System.Text.Encoding.UTF8.GetBytes(xml))).ToArray();
		WorldScene.Level.bdSegments.Init();
		UnityEngine.Random.InitState(1);
		StartRun("TapBtn");
		// The hero taps up to 2.5 on three roads. On four roads the middle is 1.5, so the offset
		// is 1. The camera goes from 1.5 (3 / 2) to 3 (1 + 4 / 2), the coin drawn at 3.5 shows at
		// 4.5, and three more ups reach 1 + 4 - 0.5 = 4.5.
		Player.Tap(100f, 600f);
		Color theme = WorldScene.World.GetComponentInChildren<ColorWorld>().cubMaterial.GetColor("_MainColor");
		Assert.Equal(1.5f, WorldScene.MainCamera.transform.localPosition.y, 2);

		Game.WaitFor(() => Math.Abs(WorldScene.MainCamera.transform.localPosition.y - 3f) < 0.01f);

		Assert.Equal(2.5f, Body.localPosition.y, 1);
		Assert.NotEqual(theme, WorldScene.World.GetComponentInChildren<ColorWorld>().cubMaterial.GetColor("_MainColor"));
		Game.WaitFor(() => Spawner.Instance.GetComponentsInChildren<Coin3D>().Any(c => c.transform.localPosition.y == 4.5f));
		for (int i = 0; i < 3; i++)
			Player.Tap(100f, 600f);
		Player.Wait(0.5f);
		Assert.Equal(4.5f, Body.localPosition.y, 1);
	}

	[Fact]
	public void TheHudCountsTheDistanceFlown()
	{
		Play(Segment(Unit("Coin", 40.5f, 0.5f)));

		FlyTo(-10f);
		Player.Wait(0.1f);
		int distance = int.Parse(Game.Text("Distance"));
		// The shown distance is the truncated body x plus 18, or at most one less. One second
		// later it has grown by 3 to 5.
		Assert.InRange(distance, (int)Body.localPosition.x + 18 - 1, (int)Body.localPosition.x + 18);
		Player.Wait(1f);
		Assert.InRange(int.Parse(Game.Text("Distance")), distance + 3, distance + 5);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1000)]
	public void ASpikedSideEndsTheRunAndTheAttemptIsSavedAndReported(int best)
	{
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured so the social log lines can be read. The finally block
		// restores it even if the retry screen never comes.
		Console.SetOut(log);
		try
		{
			// The first cube is spiked only on top and is met from the left, and it counts as the
			// one destroyed cube. The second cube, spiked on its left, ends the run before x 28.5.
			Play(Segment(Unit("Cub", 22.5f, 1.5f, "<IsUp>true</IsUp>"), Unit("Cub", 28.5f, 1.5f, "<IsLeft>true</IsLeft>")),
				seed: data => data.BestDistance = best);
			Game.WaitFor(() => Game.Screen == ScreensUI.RetryScreen);
		}
		finally
		{
			Console.SetOut(console);
		}

		int distance = int.Parse(Game.Text("LastDistance"));
		Assert.InRange(distance, 27 + 18 - 1, 28 + 18);
		StatData stat = new StatisticDataFile().Data;
		AttemptStatInfo attempt = Assert.Single(Assert.Single(stat.Sessions).Attempts);
		Assert.Equal(distance, (int)attempt.Distance);
		Assert.Equal(1, attempt.CubesDestroyed);
		Assert.Equal(distance, (int)stat.TotalAttemtsInfo.Distance);
		// Best distance becomes the larger of the seeded best and this run's distance. In both
		// cases the best result screen stays hidden.
		Assert.Equal(Math.Max(best, distance), (int)new SaveDataFile().Data.BestDistance);
		Assert.Contains($"Social: score {distance} reported to YOUR_LEADERBOARD_ID_DISTANCE", log.ToString());
		Assert.Contains("Social: achievement YOUR_ACHIEVEMENT_ID_DISTANCE_500 progress", log.ToString());
		Assert.False(WorldScene.Screens.GetScreen(ScreensUI.BestResultScreen).gameObject.activeSelf);
	}
}
