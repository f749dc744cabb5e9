/*
 * Concrete save-file singleton that loads save.dat from the persistent data path on construction.
 * It listens for the hero-death stats message, updates the best distance, and saves after each
 * attempt.
 */
using UnityEngine;

public class SaveDataFile : DataFile<SaveData, SaveDataFile>
{
    #region Methods

    private bool isNewTop;

    public SaveDataFile()
    {
        isNewTop = false;
        Init(string.Format("{0}/save.dat", Application.persistentDataPath));
        Messenger.AddListener<AttemptStatInfo>("OnHeroDiedStats", SaveResult);
    }

    #endregion

    #region Propeties

    /// <summary>
    /// Read-once flag: the getter clears it, so only the first read after a record returns true.
    /// </summary>
    public bool IsNewTop
    {
        get
        {
            var temp = isNewTop;
            isNewTop = false;
            return temp;
        }
    }

    #endregion

    private void SaveResult(AttemptStatInfo stat)
    {
        if(RootLauncher.isCheating)
            return;

        // For example, a best of 300 and a run of 320 sets the flag and stores 320; an equal run
        // does not.
        if ((int)stat.Distance > (int)Data.BestDistance)
        {
            isNewTop = true;
            Data.BestDistance = stat.Distance;
        }


        Save();
    }
}
