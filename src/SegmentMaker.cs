/*
 * Spawns the units of the level's segments just ahead of the hero as it runs. A make line sits 9
 * units ahead of the hero's x. While building, each frame spawns units whose x plus the lengths of
 * earlier segments lies at or before the line: one per frame, or up to five in quick start.
 * Building stops once no unit is due, and on the next frame Update moves the line to the hero's
 * current x plus 9 and starts again. Setup must run before Update does anything, and jump segments
 * trigger the speed and lane-count messages.
 */
using System.Collections;
using UnityEngine;

public class SegmentMaker : MonoBehaviour
{
    public const float DistanceFromHeroWhenToMakeUnit = 9f;
    [SerializeField] private LevelGenerator _levelGenerator;
    [SerializeField] private Transform _heroBodyTransform;
    [SerializeField] private HeroBody _heroBody;
    [SerializeField] private Spawner _spawner;

    private float _currentMakePositionX;
    private int _indexUnit;
    private float _offsetSegmentX;
    private SegmetWithCard _currentSegmentWithCard;
    private bool _isBuildingLevel;
    private bool _isDisable;
    private bool _isJump;
    private float _lastTimeMakeFireball;
    private float _lastTimeMakeShield;
    private bool _isNeedNextUnit;

    private void Start()
    {
        // Keeps Update idle until Setup runs.
        _isDisable = true;
    }

    public int CreateLevel()
    {
        return _levelGenerator.CreateLevel();
    }

    public IEnumerator Setup()
    {
        // Both timestamps start now, so a fireball or shield needs its card's wait to pass before
        // the first one can spawn.
        _lastTimeMakeFireball = _lastTimeMakeShield = Time.time;
        _indexUnit = 0;
        _offsetSegmentX = 0;
        _currentSegmentWithCard = _levelGenerator.GetNextSegment();
        _currentMakePositionX = SimpleSingelton<BalanceData>.Instance.HeroBody.StartPositionX + DistanceFromHeroWhenToMakeUnit;
        _isBuildingLevel = false;
        _isDisable = false;
        _isJump = false;
        if (_currentSegmentWithCard != null)
        {
            StartBuildLevel();
            Messenger.Broadcast<float>("OnChangeSpeedHero", _currentSegmentWithCard.SpeedHeroX);
        }
        else
        {
            // Without a first segment the maker stays off.
            _isDisable = true;
        }
        yield return null;
    }

    public void Dispose()
    {
        _isDisable = true;
    }

    private void Update()
    {
        if (_isDisable)
        {
            return;
        }

        if (_isBuildingLevel)
        {
            BuildingLevel();
            return;
        }
        // Building finished last frame, so the line moves up with the hero.
        _currentMakePositionX = _heroBodyTransform.localPosition.x + DistanceFromHeroWhenToMakeUnit;
        StartBuildLevel();
    }

    private void StartBuildLevel()
    {
        _isBuildingLevel = true;
        _isNeedNextUnit = true;
    }

    private void BuildingLevel()
    {
        bool isMakeUnit = true;

        while (_isNeedNextUnit)
        {
            // A while rather than an if, so segments with no units are skipped in turn; each
            // finished segment's length is added to the offset.
            while (_indexUnit >= _currentSegmentWithCard.SegmentData.Units.Count)
            {
                _indexUnit = 0;
                _offsetSegmentX += _currentSegmentWithCard.SegmentData.Segment.Length;

                _currentSegmentWithCard = _levelGenerator.GetNextSegment();
                // A jump segment places none of its units: its length is added, the following
                // segment is taken, and this frame ends.
                if (_currentSegmentWithCard.SegmentData.Segment.Mode == SegmentInfo.ModeSegmentType.Jump)
                {
                    _isJump = true;
                    _offsetSegmentX += _currentSegmentWithCard.SegmentData.Segment.Length;
                    _currentSegmentWithCard = _levelGenerator.GetNextSegment();
                    return;
                }
            }

            UnitSegmentInfo unitInfo = _currentSegmentWithCard.SegmentData.Units[_indexUnit];
            _isNeedNextUnit = (unitInfo.Position.x + _offsetSegmentX) <= _currentMakePositionX;
            if (_isNeedNextUnit)
            {
                // The first due unit after a jump only sends the new speed and lane count; it
                // stays at the same index and spawns on a later frame.
                if (_isJump)
                {
                    Messenger.Broadcast<float>("OnChangeSpeedHero", _currentSegmentWithCard.SpeedHeroX);
                    Messenger.Broadcast<int>("OnChangeCountRoads", _currentSegmentWithCard.SegmentData.Segment.CountRoads);
                    _isJump = false;
                    return;
                }
                unitInfo.Position.x += _offsetSegmentX;
                // Outside relax segments, coins, fireballs and shields spawn by chance: a card
                // value of 0.7 passes about seven times in ten against Random.value.
                if (_currentSegmentWithCard.SegmentData.Segment.Mode != SegmentInfo.ModeSegmentType.Relax)
                {
                    switch (unitInfo.UnitType)
                    {
                        case UnitSegmentInfo.UnitSegmentType.Coin:
                            isMakeUnit = _currentSegmentWithCard.Card.Coins >= UnityEngine.Random.value;
                            break;

                        case UnitSegmentInfo.UnitSegmentType.Bullets:
                            isMakeUnit = _currentSegmentWithCard.Card.Fireball >= UnityEngine.Random.value;
                            // A fireball also needs more than FireballWait seconds since the last
                            // one spawned; the time is updated only on a spawn.
                            isMakeUnit &= _lastTimeMakeFireball + _currentSegmentWithCard.Card.FireballWait < Time.time;
                            if (isMakeUnit)
                            {
                                _lastTimeMakeFireball = Time.time;
                            }
                            break;

                        case UnitSegmentInfo.UnitSegmentType.Shield:
                            isMakeUnit = _currentSegmentWithCard.Card.Shield >= UnityEngine.Random.value;
                            // Same rule as for fireballs, with ShieldWait.
                            isMakeUnit &= _lastTimeMakeShield + _currentSegmentWithCard.Card.ShieldWait < Time.time;
                            if (isMakeUnit)
                            {
                                _lastTimeMakeShield = Time.time;
                            }
                            break;

                        default:
                            isMakeUnit = true;
                            break;
                    }
                }
                else
                {
                    isMakeUnit = true;
                }
                if (isMakeUnit)
                {
                    _spawner.MakeSegmentUnit(unitInfo);
                }
                // The index moves on whether or not the unit was spawned.
                _indexUnit++;
                if (_heroBody.IsQuickStart)
                {
                    // Quick start keeps going until the index reaches a multiple of 5: from index
                    // 0 it spawns units 0 to 4 this frame, and from index 3 only units 3 and 4.
                    if ((_indexUnit % 5) == 0)
                    {
                        return;
                    }
                }
                else
                {
                    // Otherwise only one unit is spawned per frame.
                    return;
                }
            }
        }
        // Reached only when the next unit lies past the line.
        _isBuildingLevel = false;
    }
}
