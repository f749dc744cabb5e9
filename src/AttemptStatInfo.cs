/*
 * Per-attempt statistics record. Gameplay code fills the counters through the properties, and the
 * + operator sums two records field by field so a session can keep a running total. The class and
 * its private fields are marked serializable so Unity and .NET serializers can store them. Coin
 * and Distance use ObscuredInt from the anti-cheat library, while the other counters are plain
 * values.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Информация по неудачной попытки 
/// </summary>
[Serializable]
public class AttemptStatInfo
{
    /// <summary>
    /// Every counter starts at zero and the hero name at an empty string, so a fresh record adds
    /// nothing to a counter sum.
    /// </summary>
    public AttemptStatInfo()
    {
        NameHero = String.Empty;
        _cubesDestroyed = 0;
        _coin = 0;
        _shield = 0;
        _bullet = 0;
        _distance = 0;
        _fired = 0;
        _timePlayed = 0f;
    }

    #region Properties fields

    public float TimePlayed
    {
        get { return _timePlayed; }
        set { _timePlayed = value; }
    }

    public int Fired
    {
        get { return _fired; }
        set { _fired = value; }
    }

    public int Bullet
    {
        get { return _bullet; }
        set { _bullet = value; }
    }

    public int Shield
    {
        get { return _shield; }
        set { _shield = value; }
    }

    public int CubesDestroyed
    {
        get { return _cubesDestroyed; }
        set { _cubesDestroyed = value; }
    }

    /// <summary>
    /// Reads and writes the _idHero field; there is no field named after this property.
    /// </summary>
    public string NameHero
    {
        get { return _idHero; }
        set { _idHero = value; }
    }

    public ObscuredInt Coin
    {
        get { return _coin; }
        set { _coin = value; }
    }

    /// <summary>
    /// дистанция пройденная героем в текушем полёте
    /// </summary>
    /// <value>The distance.</value>
    public ObscuredInt Distance
    {
        get { return _distance; }
        set { _distance = value; }
    }
    #endregion


    public override string ToString()
    {
        return string.Format("[RoundStatInfo: CubesDestroyed={0}, Coin={1}, Shield={2}, Bullet={3}, Fired={4}, TimePlayed={5}, Distance={6}, IdHero={7}]",
                             _cubesDestroyed, _coin, _shield, _bullet, _fired, _timePlayed, _distance, _idHero);
    }

    #region
    /// <summary>
    /// Builds a new record and leaves both operands unchanged. For example, 3 cubes and 5 coins
    /// plus 2 cubes and 1 coin gives 5 cubes and 6 coins. Both operands must be non-null because
    /// their fields are read directly.
    /// </summary>
    public static AttemptStatInfo operator +(AttemptStatInfo first, AttemptStatInfo second)
    {
        var newStat = new AttemptStatInfo();
        
        newStat._cubesDestroyed = first._cubesDestroyed + second._cubesDestroyed;
        newStat._coin = first._coin + second._coin;
        newStat._shield = first._shield + second._shield;
        newStat._bullet = first._bullet + second._bullet;
        newStat._distance = first._distance + second._distance;
        newStat._fired = first._fired + second._fired;
        newStat._timePlayed = first._timePlayed + second._timePlayed;

        return newStat;
    }
    #endregion

    #region Fields

    /// <summary>
    /// Кол-во уничтоженных кубов
    /// </summary>
    [SerializeField] private int _cubesDestroyed;

    /// <summary>
    /// Кол-во получено щитов
    /// </summary>
    [SerializeField]
    private int _shield;

    /// <summary>
    /// Кол-во получено огненных шаров
    /// </summary>
    [SerializeField] private int _bullet;

    /// <summary>
    /// Кол-во выстрелено огненных шаров
    /// </summary>
    [SerializeField] private int _fired;

    /// <summary>
    /// Время проведенное в полёте в секундах
    /// </summary>
    [SerializeField] private float _timePlayed;

    /// <summary>
    /// Имя героя в полёте
    /// </summary>
    [SerializeField] private string _idHero;

    /// <summary>
    /// Serialized with SerializeField like the plain counters; ObscuredInt converts implicitly to
    /// and from int, which the properties and the + operator use.
    /// </summary>
    [SerializeField] private ObscuredInt _coin;

    [SerializeField] private ObscuredInt _distance;

    #endregion
}
