/// <summary>
/// A shared data file at persistentDataPath/stat.dat; each attempt from OnHeroDiedStats that is not
/// flagged as cheating is added to the current session and saved at once.
/// </summary>
public class StatisticDataFile : DataFile<StatData, StatisticDataFile>
{
	private AttemptStatInfo _globalData;

	public StatisticDataFile ()
	{
		Init (string.Format ("{0}/stat.dat", UnityEngine.Application.persistentDataPath));

		Messenger.AddListener<AttemptStatInfo> ("OnHeroDiedStats", AddResult);
	}

	private void AddResult (AttemptStatInfo stat)
	{
		if (RootLauncher.isCheating) {
			return;
		}

		Data.AddInfoToCurrentSession (stat);
		Save ();	
	}	

	public int TotalGamesCount {
		get {
			return Data.CountTotalAttempts;
		}
	}
}
