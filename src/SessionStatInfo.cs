/*
 * Collects the attempts of one play session, together with the local date in yyyy-MM-dd form and
 * the game version taken from BalanceData, and keeps a running total of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Информация по сессии
/// </summary>
[Serializable]
public class SessionStatInfo
{
    public SessionStatInfo()
    {
        _attempts = new List<AttemptStatInfo>();
        _date = String.Format("{0:yyyy}-{0:MM}-{0:dd}", DateTime.Now);
        _versionOfGame = BalanceData.Version;
    }

    #region Getter
    public List<AttemptStatInfo> Attempts
    {
        get { return _attempts; }
    }

    public string Date
    {
        get { return _date; }
    }

    public string VersionOfGame
    {
        get { return _versionOfGame; }
    }
    #endregion

    /// <summary>
    /// The first attempt becomes the total by reference, so changes to that object show in
    /// TotalAttempts until the second AddInfo. Each later call replaces the total with a new sum
    /// from the + operator. TotalAttempts is null before any attempt is added.
    /// </summary>
    public void AddInfo(AttemptStatInfo info)
    {
        _attempts.Add(info);

        if(_attempts.Count == 1)
            _totalAttempts = info;
        else
            _totalAttempts = _totalAttempts + info;
    }

    public AttemptStatInfo TotalAttempts
    {
        get { return _totalAttempts; }
    }
    
    #region private
    
    /// <summary>
    /// Все полёты
    /// </summary>
    [SerializeField]
    private List<AttemptStatInfo> _attempts;

    /// <summary>
    /// Дата
    /// </summary>
    [SerializeField]
    private string _date;
    
    [SerializeField]
    private string _versionOfGame;
    
    [SerializeField]
    private AttemptStatInfo _totalAttempts;
    #endregion
}
