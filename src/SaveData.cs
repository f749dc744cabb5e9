/*
 * Persistent player profile holding owned heroes, coins, best distance and settings, stored by
 * DataFile through binary serialization. Enum settings are kept as int fields and cast in the
 * properties, so the stored form stays a plain number. Coins and best distance use ObscuredInt.
 * The constructor and DataFile.ResetSave both go through InitData, which sets every field to its
 * first-launch default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class SaveData : IData
{
    /// <summary>
    /// Stored as its int position in _launchType, so reordering or inserting members changes how
    /// existing saves are read.
    /// </summary>
    public enum TypeLaunch
    {
        ZeroTutorial,
        FirstPrize100,
        SecondLottery,
        ThirdPrize80,
        FourthPrize75,
        FivethPrizeBig,
        Default
    }

    #region Datas

    [SerializeField] private List<int> _heroesIdBought;
    [SerializeField] private ObscuredInt _coins;
    [SerializeField] private ObscuredInt _bestDistance;
    [SerializeField] private float _upDownButtonsAnchore;
    [SerializeField] private int _controlType;
    [SerializeField] private int _currentHero;
    [SerializeField] private int _soundsAndMusic;
    [SerializeField] private int _countQuickStart;
    [SerializeField] private int _launchType;
    [SerializeField] private int _quality;

    #endregion

    #region Methods

    public SaveData()
    {
        InitData();
    }

    #endregion

    #region Propety

    public TypeLaunch LaunchType
    {
        get { return (TypeLaunch)_launchType; }
        set { _launchType = (int)value; }
    }

    public Optimization.QualityGraphicsLevel Quality
    {
        get { return (Optimization.QualityGraphicsLevel)_quality; }
        set { _quality = (int)value; }
    }


    public int CountQuickStart
    {
        get { return _countQuickStart; }
        set { _countQuickStart = value; }
    }

    public int CountBoughtHeroes
    {
        get { return _heroesIdBought.Count; }
    }

    /// <summary>
    /// Linear search of the owned ids; returns true only for ids added by InitData or HeroBuyAt.
    /// </summary>
    public bool isHeroBoughtAt(int index)
    {
        return _heroesIdBought.IndexOf(index) != -1;
    }

    /// <summary>
    /// Duplicates are ignored, so CountBoughtHeroes counts distinct ids; buying id 3 twice leaves
    /// the count unchanged.
    /// </summary>
    public void HeroBuyAt(int index)
    {
        if (_heroesIdBought.Contains(index))
            return;

        _heroesIdBought.Add(index);
    }

    public AudioManager.SoundsStatus SoundsAndMusic
    {
        get { return (AudioManager.SoundsStatus)_soundsAndMusic; }
        set { _soundsAndMusic = (int)value; }
    }

    public int CurrentHero
    {
        get { return _currentHero; }
        set { _currentHero = value; }
    }

    public float UpDownButtonsPosition
    {
        get { return _upDownButtonsAnchore; }
        set { _upDownButtonsAnchore = value; }
    }

    public ObscuredInt Coins
    {
        get { return _coins; }
        // Every assignment broadcasts the new total as an int, including += from callers. InitData
        // and deserialization write _coins directly and send nothing.
        set
        {
            _coins = value;
            Messenger.Broadcast("OnChangeCountCoins", (int)_coins);
        }
    }

    public ObscuredInt BestDistance
    {
        get { return _bestDistance; }
        set { _bestDistance = value; }
    }

    public HeroInputDetector.ControlType ControlType
    {
        get { return (HeroInputDetector.ControlType)_controlType; }
        set
        {
            _controlType = (int)value;
        }
    }

    #endregion

    public void InitData()
    {
        _heroesIdBought = new List<int>(128);
        // Hero 0 is owned from the start, so CountBoughtHeroes is 1 after a reset.
        _heroesIdBought.Add(0);

        _coins = 0;
        _bestDistance = 0;

        _soundsAndMusic = (int)AudioManager.SoundsStatus.SoundsAndMusic;

        _upDownButtonsAnchore = HeroInputDetector.UpAndDownButtonsAnchor;

        _controlType = (int)HeroInputDetector.ControlType.Gamepad;

        _currentHero = 0;
        _countQuickStart = 0;
        _launchType = (int)TypeLaunch.ZeroTutorial;
        // Goes through the property so the enum is stored as its int.
        Quality = Optimization.GetQualityLevel();
    }
}
