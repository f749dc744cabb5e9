/*
 * Turns input into a vertical target for the hero on a set of 2 to 5 horizontal lanes spaced one
 * unit apart. The Messenger event "OnHitMove" steps the current lane index. "OnMoveFollowTouch"
 * maps a screen point either to a clamped free Y or to the nearest lane. Both paths end in the
 * TargetRoadY setter, which notifies Hero. Init must run first to bind the Hero and the listeners;
 * Setup then builds the lane table for a count, and OnChangeCountRoads rebuilds it so the new main
 * lane sits at the current target.
 */
using System.Collections;
using UnityEngine;

public class HeroMover : MonoBehaviour
{
    /// <summary>
    /// Half the lane spacing, so the bands (Y - 0.5, Y + 0.5] of neighbouring lanes meet without
    /// gaps or overlap.
    /// </summary>
    private const float RadiusRoad = 0.5f;
    private const float DistanceBetweenRoads = 1f;

    [SerializeField] private HeroInputDetector _inputDetector;
    [SerializeField] private Camera _cameraMain;

    /// <summary>
    /// When true, touch input follows the finger freely between the outer lane edges instead of
    /// snapping to a lane centre.
    /// </summary>
    public bool IsLinkedTouch = false;

    /// <summary>
    /// One preallocated Y table per lane count; SetupRoadsY points _AllRoadsY at the matching one
    /// and overwrites it in place.
    /// </summary>
    private float[] _2RoadsY = new float[2];
    private float[] _3RoadsY = new float[3];
    private float[] _4RoadsY = new float[4];
    private float[] _5RoadsY = new float[5];

    private Hero _hero;
    private int ScreenHeight;

    private float[] _AllRoadsY;
    private int _currentRoadId;
    private float _targetRoadY;
    private Vector3 _posFollowTouch;

    public float TargetRoadY
    {
        get
        {
            return _targetRoadY;
        }
        set
        {
            // Hero is told before the stored value changes.
            _hero.OnHeroGotoNewTargetY(value);
            _targetRoadY = value;
        }
    }

    public void Init(Hero hero)
    {
        _hero = hero;
        _inputDetector.Init();
        Messenger.AddListener<int>("OnHitMove", OnMove);
        Messenger.AddListener<Vector3>("OnMoveFollowTouch", OnMoveFollowTouch);
        gameObject.SetActive(false);
    }

    public void Setup(int countRoads)
    {
        _currentRoadId = GetMainRoadIdFromCountRoads(countRoads);
        SetupRoadsY(countRoads, 0);
        // Lanes start at offset 0, so three lanes sit at 0.5, 1.5 and 2.5 and the target becomes
        // 1.5. The field is written directly, so Hero gets no OnHeroGotoNewTargetY call here.
        _targetRoadY = _AllRoadsY[_currentRoadId];
        gameObject.SetActive(false);
    }

    public void Dispose()
    {
        gameObject.SetActive(false);
    }

    public IEnumerator StartGame()
    {
        gameObject.SetActive(true);
        // Waits until the object is active in the scene as a whole, which also needs every parent
        // to be active.
        while (!gameObject.activeInHierarchy)
        {
            yield return null;
        }
    }

    public void Die()
    {
        gameObject.SetActive(false);
    }

    private void OnMoveFollowTouch(Vector3 touchPos)
    {
        // Uses minus the camera's z as the depth, so for a camera facing along +z the world point
        // lies on the z = 0 plane.
        touchPos.z = -_cameraMain.transform.position.z;
        _posFollowTouch = _cameraMain.ScreenToWorldPoint(touchPos);

        float roadY;
        float Y_Min;
        float Y_Max;

        // The last road index: 2 for three roads.
        int lastRoadId = _AllRoadsY.Length - 1;
        bool isInRoad = false;
        int i;

        if (IsLinkedTouch)
        {
            // Clamps to the outer lane edges: with lanes 0.5, 1.5 and 2.5 the Y stays within [0,
            // 3].
            Y_Min = _AllRoadsY[0] - RadiusRoad;
            Y_Max = _AllRoadsY[lastRoadId] + RadiusRoad;

            _posFollowTouch.y = Y_Min > _posFollowTouch.y ? Y_Min : _posFollowTouch.y;
            _posFollowTouch.y = Y_Max < _posFollowTouch.y ? Y_Max : _posFollowTouch.y;

            TargetRoadY = _posFollowTouch.y;
        }
        else
        {
            // Picks the first lane whose band holds the Y; lane 0 also takes anything below it and
            // the last lane anything above it. With lanes 0.5, 1.5 and 2.5, Y = 1.9 gives lane 1,
            // Y = -3 gives lane 0 and Y = 10 gives lane 2. isInRoad starts false and the loop
            // stops at the first hit, so the |= only combines the three tests for one lane.
            for (i = 0; i <= lastRoadId; i++)
            {
                roadY = _AllRoadsY[i];
                Y_Min = roadY - RadiusRoad;
                Y_Max = roadY + RadiusRoad;

                isInRoad |= (Y_Min < _posFollowTouch.y) && (_posFollowTouch.y <= Y_Max);
                isInRoad |= (i == 0) && (_posFollowTouch.y <= Y_Max);
                isInRoad |= (i == lastRoadId) && (Y_Min < _posFollowTouch.y);

                if (isInRoad)
                {
                    _currentRoadId = i;
                    break;
                }
            }
            TargetRoadY = _AllRoadsY[_currentRoadId];
        }
    }

    private void OnMove(int directionY)
    {
        // Adds the step and clamps it to the table: at lane 2 of three, +1 gives 3, which becomes
        // 2.
        _currentRoadId += directionY;

        _currentRoadId = 0 > _currentRoadId ? 0 : _currentRoadId;
        _currentRoadId = _AllRoadsY.Length <= _currentRoadId ? (_AllRoadsY.Length - 1) : _currentRoadId;

        TargetRoadY = _AllRoadsY[_currentRoadId];
    }

    /// <summary>
    /// Each lane comes out at i + target - mainId, so the new main lane lands exactly on the
    /// current target Y. For example, a target of 1.5 with five lanes (main 2) gives offset -1 and
    /// lanes -0.5, 0.5, 1.5, 2.5 and 3.5. The target itself is unchanged, so Hero is not notified;
    /// the offset is returned to the caller.
    /// </summary>
    public float OnChangeCountRoads(int countRoads)
    {
        _currentRoadId = GetMainRoadIdFromCountRoads(countRoads);
        float preCurrentRoadY = _targetRoadY - (_currentRoadId * DistanceBetweenRoads);
        float offsetY = preCurrentRoadY - RadiusRoad;
        SetupRoadsY(countRoads, offsetY);
        return offsetY;
    }

    /// <summary>
    /// Lane i sits at i + 0.5 + offsetY. Only counts 2 to 5 select a table.
    /// </summary>
    private void SetupRoadsY(int countRoads, float offsetY)
    {
        switch (countRoads)
        {
            case 2: _AllRoadsY = _2RoadsY; break;
            case 3: _AllRoadsY = _3RoadsY; break;
            case 4: _AllRoadsY = _4RoadsY; break;
            case 5: _AllRoadsY = _5RoadsY; break;
        }
        for (int i = 0; i < countRoads; i++)
        {
            _AllRoadsY[i] = (i * DistanceBetweenRoads) + RadiusRoad + offsetY;
        }
    }

    /// <summary>
    /// Returns the index of the starting lane: the middle one for odd counts, the lower of the two
    /// middle ones for four, and 0 for two or any other count.
    /// </summary>
    private int GetMainRoadIdFromCountRoads(int countRoads)
    {
        int mainRoadId = 0;
        switch (countRoads)
        {
            case 2: mainRoadId = 0; break;
            case 3: mainRoadId = 1; break;
            case 4: mainRoadId = 1; break;
            case 5: mainRoadId = 2; break;
            default: mainRoadId = 0; break;
        }
        return mainRoadId;
    }
}
