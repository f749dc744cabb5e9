/*
 * Writes progress through one pair of save and statistics files in a fresh folder, then checks
 * that a second pair reads it back. Also checks that a save.dat holding unreadable text is
 * replaced by defaults with one logged error.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Coins, best distance, owned heroes and sessions survive a restart; an unreadable save is reset.
/// </summary>
public class SavedProgressTests
{
	[Fact]
	public void ProgressIsReadBackByAFreshInstance()
	{
		string folder = Fresh.Start();
		SaveDataFile save = new SaveDataFile();
		StatisticDataFile stat = new StatisticDataFile();
		stat.Data.CreateSession();
		stat.Save();
		save.Data.Coins += 250;
		save.Data.HeroBuyAt(5);
		AttemptStatInfo attempt = new AttemptStatInfo();
		attempt.Distance = 420;
		// The died-stats message records the attempt and raises the best distance to 420; both are
		// read back below.
		Messenger.Broadcast("OnHeroDiedStats", attempt);

		Assert.True(File.Exists(Path.Combine(folder, "save.dat")));
		Messenger.Cleanup();
		SaveDataFile reread = new SaveDataFile();
		StatisticDataFile rereadStat = new StatisticDataFile();
		Assert.Equal(250, (int)reread.Data.Coins);
		Assert.Equal(420, (int)reread.Data.BestDistance);
		Assert.True(reread.Data.isHeroBoughtAt(5));
		Assert.Single(rereadStat.Data.Sessions);
		Assert.Equal(1, rereadStat.Data.CountTotalAttempts);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void AnUnreadableFileIsResetToDefaultsAndWrittenAgain()
	{
		string folder = Fresh.Start();
		Directory.CreateDirectory(folder);
		File.WriteAllText(Path.Combine(folder, "save.dat"), "not a save file");

		SaveDataFile save = new SaveDataFile();

		Assert.Single(Debug.Errors);
		Assert.Equal((int)new SaveData().Coins, (int)save.Data.Coins);
		Assert.Equal(0, (int)save.Data.BestDistance);
		// A second read logs no error, so the defaults were written back over the bad file.
		Debug.Errors.Clear();
		Assert.Equal((int)save.Data.Coins, (int)new SaveDataFile().Data.Coins);
		Assert.Empty(Debug.Errors);
	}
}
