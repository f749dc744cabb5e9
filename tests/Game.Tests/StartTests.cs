using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The World scene boots to the open shop on the current hero.
/// </summary>
public class StartTests
{
	[Fact]
	public void BootOpensTheShopOnTheCurrentHeroWithoutABackButton()
	{
		string folder = Game.Boot();

		Assert.Equal(TextDecorator.Decorate(WorldScene.HeroName(0), false), Game.Text("ShopTitle"));
		Assert.True(Game.HasButton("ShopPlayBtn"));
		Assert.False(Game.HasButton("ShopBackBtn"));
		Assert.True(File.Exists(Path.Combine(folder, "save.dat")));
		Assert.Single(new StatisticDataFile().Data.Sessions);
		Assert.True(WorldScene.Audio.Music.MenuLoop.soundSource.isPlaying);
		Assert.Null(Game.Text("Version"));
	}
}
