/*
 * Tests of pause, settings, the segment editor and sound, each booting the World scene on a small
 * segment and driving it through Player clicks, keys, focus changes and taps. Results are read
 * from the active screen's name, the HeroBody position, the saved file, the units in the scene and
 * which Sound sources are playing. Play and the two segment strings are internal because
 * MessengerTests and RetryRulesTests reuse them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Pause, settings, the level editor and sound, each through the World scene as the player drives it.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// A 4-long segment with one coin, laid off the grid so that the editor aligns it to (2.5, 1.5), the
	/// middle road, where the hero flies: the hero picks a coin every 4 units and never dies.
	/// </summary>
	internal const string Coins = "<SegmentData><Segment><Mode>Relax</Mode><Difficulty>Easy</Difficulty><Length>4</Length><CountRoads>3</CountRoads></Segment>"
		+ "<UnitSegmentInfo><UnitType>Coin</UnitType><Position><x>2.8</x><y>1.3</y></Position></UnitSegmentInfo></SegmentData>";

	/// <summary>
	/// A coin, then a cube with spikes facing the hero, in the middle road: one pickup, then death.
	/// </summary>
	internal const string CoinThenCube = "<SegmentData><Segment><Mode>Relax</Mode><Difficulty>Easy</Difficulty><Length>8</Length><CountRoads>3</CountRoads></Segment>"
		+ "<UnitSegmentInfo><UnitType>Coin</UnitType><Position><x>2.5</x><y>1.5</y></Position></UnitSegmentInfo>"
		+ "<UnitSegmentInfo><UnitType>Cub</UnitType><Position><x>6.5</x><y>1.5</y></Position><IsLeft>true</IsLeft></UnitSegmentInfo></SegmentData>";

	/// <summary>
	/// Plays the current hero from the shop, through the first run's control choice, to the HUD.
	/// </summary>
	internal static void Play()
	{
		// On a first run the shop does not go straight to the HUD but to the control choice, so
		// the test waits for ControlsPlayBtn to exist before clicking it.
		Player.Click("ShopPlayBtn");
		Game.WaitFor(() => Game.HasButton("ControlsPlayBtn"));
		Player.Click("ControlsPlayBtn");
		Game.WaitFor(() => Game.Screen == ScreensUI.HudScreen);
	}

	/// <summary>
	/// The world x of HeroBody; if a reading before a wait equals one after it, the run was frozen
	/// for that time.
	/// </summary>
	private static float HeroX => GameObject.Find("HeroBody").transform.position.x;

	/// <summary>
	/// The world y of HeroBody; an unchanged y after a tap shows the tap was not applied to the
	/// run.
	/// </summary>
	private static float HeroY => GameObject.Find("HeroBody").transform.position.y;

	[Fact]
	public void EscapeAndFocusLossPauseTheRunIntoSettingsAndEscapeThereQuits()
	{
		// Losing and regaining focus on the control choice screen must leave that screen open and
		// the hero still; after the click, the first coin at x 2.5 shows the run has started.
		Game.Boot(Coins, save => save.ControlType = HeroInputDetector.ControlType.Tap);
		Player.Click("ShopPlayBtn");
		Game.WaitFor(() => Game.HasButton("ControlsPlayBtn"));
		float x = HeroX;
		Player.Focus(false);
		Player.Focus(true);
		Player.Wait(1f);
		Assert.Equal(ScreensUI.SelectControlScreen, Game.Screen);
		Assert.Equal(x, HeroX);
		Player.Click("ControlsPlayBtn");
		Game.WaitFor(() => Game.Text("HudCoins") == "1");

		// Escape opens settings, and the tap made there must not reach the run: after resuming, x
		// grows but y is unchanged.
		Player.Key(KeyCode.Escape);
		x = HeroX;
		float y = HeroY;
		Player.Tap(200f, 500f);
		Player.Wait(1f);
		Assert.Equal(ScreensUI.SettingsScreen, Game.Screen);
		Assert.Equal(x, HeroX);
		// Closing settings shows the HUD at once, but the hero is still unmoved after 2 s and
		// moves only within the next 1.5 s.
		Player.Click("SettingsBackBtn");
		Player.Wait(2f);
		Assert.Equal(ScreensUI.HudScreen, Game.Screen);
		Assert.Equal(x, HeroX);
		Player.Wait(1.5f);
		Assert.True(HeroX > x);
		Assert.Equal(y, HeroY);

		// Focus loss during the run freezes the hero and silences the music, and regaining focus
		// opens settings rather than resuming.
		Player.Focus(false);
		x = HeroX;
		Player.Wait(1f);
		Assert.Equal(x, HeroX);
		Assert.Equal(0f, WorldScene.Audio.Music.Volume);
		Player.Focus(true);
		Player.Wait(1f);
		Assert.Equal(ScreensUI.SettingsScreen, Game.Screen);
		Assert.Equal(x, HeroX);
		// A trip through the controls screen and back must not change this: focus cycling still
		// leaves settings open, and nothing has asked to quit yet.
		Player.Click("ControlsBtn");
		Player.Click("ControlsBackBtn");
		Player.Focus(false);
		Player.Focus(true);
		Player.Wait(1f);
		Assert.Equal(ScreensUI.SettingsScreen, Game.Screen);
		Assert.Equal(x, HeroX);
		Assert.False(Host.QuitRequested);

		// Escape on the settings screen requests quitting the app instead of closing settings.
		Player.Key(KeyCode.Escape);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void QualityAppliesAtOnceAndIsSavedWhenTheSettingsCloseAsAreTheControls()
	{
		// Medium is seeded so the saved value differs from both clicked levels: Low gives quality
		// level 0 and no spike sheets, Ultra gives 3 with them, applied at once.
		Game.Boot(Coins, save => save.Quality = Optimization.QualityGraphicsLevel.Medium);
		Play();
		Player.Key(KeyCode.Escape);

		Player.Click("LowQualityBtn");
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.False(Optimization.isSpikesSheets);
		Player.Click("UltraQualityBtn");
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.True(Optimization.isSpikesSheets);

		Player.Click("ControlsBtn");
		// Opened from settings, the controls screen offers Back, not Play.
		Assert.True(Game.HasButton("ControlsBackBtn"));
		Assert.False(Game.HasButton("ControlsPlayBtn"));
		Player.Click("TapBtn");
		Player.Click("ControlsBackBtn");
		// A new SaveDataFile reads the file, unlike Game.Save, so it sees only what was written:
		// the control type once the controls close, the quality only once settings close.
		SaveData saved = new SaveDataFile().Data;
		Assert.Equal(HeroInputDetector.ControlType.Tap, saved.ControlType);
		Assert.Equal(Optimization.QualityGraphicsLevel.Medium, saved.Quality);

		Player.Click("SettingsBackBtn");
		Assert.Equal(Optimization.QualityGraphicsLevel.Ultra, new SaveDataFile().Data.Quality);
	}

	[Fact]
	public void TheSegmentEditorPlaysItsAlignedSegmentOverAndOver()
	{
		// Three coins mean the 4-long segment has repeated; each spawned unit must be a coin at x
		// 2.5 within its repeat (for example 6.5 % 4 = 2.5) and y 1.5.
		Game.Boot(Coins);
		Play();
		Game.WaitFor(() => Game.Text("HudCoins") == "3");

		SegmentedUnit3D[] units = Object.FindObjectsOfType<SegmentedUnit3D>();
		Assert.NotEmpty(units);
		Assert.All(units, unit =>
		{
			Assert.IsType<Coin3D>(unit);
			Assert.Equal(2.5f, unit.transform.localPosition.x % 4f);
			Assert.Equal(1.5f, unit.transform.localPosition.y);
		});
	}

	/// <summary>
	/// Names of the Sound objects under the part whose source is playing.
	/// </summary>
	private static string[] Playing(Component part) =>
		part.GetComponentsInChildren<Sound>().Where(s => s.soundSource.isPlaying).Select(s => s.name).ToArray();

	/// <summary>
	/// Event sounds: those under Audio.Sounds minus the hero's own.
	/// </summary>
	private static string[] Events => Playing(WorldScene.Audio.Sounds).Except(Playing(WorldScene.Audio.Sounds.Hero)).ToArray();

	/// <summary>
	/// Hero 0 runs to MainLoop; the hero with its own music leaves the music controller silent
	/// during the run.
	/// </summary>
	[Theory]
	[InlineData(0, new[] { "MainLoop" })]
	[InlineData(WorldScene.HeroWithOwnMusic, new string[0])]
	public void MusicAndSoundsFollowTheGame(int hero, string[] runMusic)
	{
		Game.Boot(CoinThenCube, save =>
		{
			// The hero must be owned as well as current for the run to use it.
			save.HeroBuyAt(hero);
			save.CurrentHero = hero;
		});
		MusicController music = WorldScene.Audio.Music;
		Assert.Equal(new[] { "MenuLoop" }, Playing(music));
		Assert.Equal(1f, music.Volume);

		Play();
		Assert.Equal(runMusic, Playing(music));
		Assert.Contains(WorldScene.HeroName(hero) + " Idle", Playing(WorldScene.Audio.Sounds.Hero));
		// The coin at 2.5 comes before the cube at 6.5, so the first event sound must be CoinTake
		// alone, with the music at full volume.
		Game.WaitFor(() => Events.Length > 0);
		Assert.Equal(new[] { "CoinTake" }, Events);
		Assert.Equal(1f, music.Volume);

		// Death replaces the run music with Dead and stops every hero sound; the music fades to 0
		// by the time the retry screen shows.
		Game.WaitFor(() => Events.Contains("Death"));
		Assert.Equal(new[] { "Death" }, Events);
		Assert.Equal(new[] { "Dead" }, Playing(music));
		Assert.Empty(Playing(WorldScene.Audio.Sounds.Hero));
		Game.WaitFor(() => Game.Screen == ScreensUI.RetryScreen && music.Volume == 0f);
	}
}
