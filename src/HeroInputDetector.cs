/*
 * Turns touches into hero commands and UI feedback events. Init builds hit areas in screen pixels
 * (origin bottom left) from the screen size and balance radii, and subscribes to
 * SetEnabledInputOfHero. Reset picks one handler per mode from the saved ControlType, and Update
 * calls it each frame unless input is disabled. Handlers end in Move, which plays a sound and
 * broadcasts OnHitMove with +1 or -1, or in Fire, which broadcasts OnHitFire; tap, smart-tap and
 * gamepad modes also broadcast press events. Reset, directly or through the Control setter, has to
 * run before input is enabled, because Update calls the delegate it assigns.
 */
using System;
using System.Collections;
using UnityEngine;

public class HeroInputDetector : MonoBehaviour
{
    #region constants

    public enum ControlType
    {
        Swipe,
        Tap,
        SmartTap,
        FollowTouch,
        Gamepad,
        Auto
    }

    /// <summary>
    /// Written with 2f so the division is floating point; 1 / 2 would be the integer 0.
    /// </summary>
    public const float UpAndDownButtonsAnchor = 1 / 2f;
    public const float MoveAndFireButtonsAnchor = 0.33f;
    public const float PauseButtonAnchor = 0.15625f; //10f/64f;

    private const int UpDirection = 1;
    private const int DownDirection = -1;

    #endregion

    /// <summary>
    /// Swipe tracking: finger id and start point of the current gesture; an id of -1 means no
    /// gesture is tracked.
    /// </summary>
    private Vector2 _startFingerPosition, _finishFingerPosition;
    private int _startFingerId;
    /// <summary>
    /// Pixel radii from balance fractions of the screen height.
    /// </summary>
    private float _swipeMinRadius, _tapSmartMinRadius, _screenHeight;

    private Rect _areaUpBtn, _areaDownBtn, _areaFireBtn, _areaPauseBtn;
    private Rect _areaSmartMove, _areaSmartDown, _areaSmartUp;
    private Rect _areaFollowTouchMove, _areaFollowTouchFire;
    public static Rect AreaGamepadDownBtn, AreaGamepadUpBtn, AreaGamepadFireBtn;

    [HideInInspector]
    public Rect AreaGamepadDownBtnReal, AreaGamepadUpBtnReal, AreaGamepadFireBtnReal;

    /// <summary>
    /// The smart-tap fields remember the last direction and tap point; input starts disabled until
    /// SetEnabledInputOfHero(true).
    /// </summary>
    private bool _isFirstSmartTap, _lastSmartBtnIsDown, _isDisabled = true;
    private Vector2 _lastSmartPos;
    /// <summary>
    /// Screen-height fractions sent with smart press events from the edge strips.
    /// </summary>
    private float _anchorSmartDown, _anchorSmartUp;

    private Vector3 _touchPos;
    
    /// <summary>
    /// Stored in save data; the setter calls Reset so the active handler switches at once.
    /// </summary>
    public ControlType Control
    {
        get { return SimpleSingelton<SaveDataFile>.Instance.Data.ControlType; }
        set
        {
            SimpleSingelton<SaveDataFile>.Instance.Data.ControlType = value;
            Reset();
        }
    }

    public void Init()
    {
        _touchPos = Vector3.zero;
        _screenHeight = Screen.height;
        _isDisabled = true;
        Input.multiTouchEnabled = true;
        _swipeMinRadius = _screenHeight * SimpleSingelton<BalanceData>.Instance.InputDetector.SwipeMinRadius;
        _tapSmartMinRadius = _screenHeight * SimpleSingelton<BalanceData>.Instance.InputDetector.TapMinRadius;

        // On a 1920x1080 screen the pause strip is the top 168.75 px, and the down button is the
        // bottom half of the left 633.6 px, with up as the top half. Fire is the rest of the width
        // up to the pause strip, 911.25 px high.
        _areaPauseBtn = new Rect(0, _screenHeight - _screenHeight * PauseButtonAnchor, Screen.width, _screenHeight * PauseButtonAnchor);

        _areaDownBtn = new Rect(0, 0, Screen.width * MoveAndFireButtonsAnchor, _screenHeight * UpAndDownButtonsAnchor);
        _areaUpBtn = new Rect(0, _screenHeight * UpAndDownButtonsAnchor, _areaDownBtn.width, _areaDownBtn.height);
        _areaFireBtn = new Rect(_areaDownBtn.width, 0, Screen.width - _areaDownBtn.width, _screenHeight - _areaPauseBtn.height);

        _areaSmartMove = new Rect(0, 0, _areaDownBtn.width, _screenHeight);
        // Smart strips are 2 * _tapSmartMinRadius high, at the bottom and top of the left column.
        _areaSmartDown = new Rect(0, 0, _areaDownBtn.width, _tapSmartMinRadius * 2);
        _areaSmartUp = new Rect(0, _screenHeight - _areaSmartDown.height, _areaDownBtn.width, _areaSmartDown.height);

        // With a 108 px strip on 1080 px: down anchor 270 / 1080 = 0.25, up anchor (1080 - 216) /
        // 1080 = 0.8.
        _anchorSmartDown = (_areaSmartDown.height * 2.5f) / _screenHeight;
        _anchorSmartUp = (-_areaSmartUp.height * 2 + _screenHeight) / _screenHeight;

        // Follow-touch splits the screen into halves; Screen.width / 2 is integer division.
        _areaFollowTouchMove = new Rect(0, 0, Screen.width / 2, _screenHeight);
        _areaFollowTouchFire = new Rect(Screen.width / 2, 0, Screen.width / 2, _areaFireBtn.height);

        // Gamepad buttons are squares of 5 * _tapSmartMinRadius; UpdateGamepad hit-tests against
        // the larger *Real rects.
        float w = _tapSmartMinRadius * 5f;
        float h = _tapSmartMinRadius * 5f;

        AreaGamepadDownBtn = new Rect(0, 0, w, h);
        AreaGamepadUpBtn = new Rect(0, h + _tapSmartMinRadius * .5f, AreaGamepadDownBtn.width, AreaGamepadDownBtn.height);
        AreaGamepadFireBtn = new Rect(AreaGamepadDownBtn.width + _tapSmartMinRadius * .5f, 0, Screen.width - AreaGamepadDownBtn.width, _screenHeight - _areaPauseBtn.height);

        AreaGamepadDownBtnReal = new Rect(0, 0, w * 2 + _tapSmartMinRadius * .25f, h);
        AreaGamepadUpBtnReal = new Rect(0, h, AreaGamepadDownBtnReal.width, h * 2);
        AreaGamepadFireBtnReal = new Rect(AreaGamepadDownBtnReal.width + _tapSmartMinRadius * .5f, 0, Screen.width - AreaGamepadDownBtnReal.width, _screenHeight - _areaPauseBtn.height);

        Messenger.AddListener<bool>(GameEvents.SetEnabledInputOfHero, SetActiveControlHero);
    }

    /// <summary>
    /// Also restarts the smart-tap memory; Auto, or any value without a case, leaves UpdateControl
    /// as it was.
    /// </summary>
    public void Reset()
    {
        _isFirstSmartTap = true;
        switch (Control)
        {
            case ControlType.Swipe: UpdateControl = UpdateSwipe; break;
            case ControlType.Tap: UpdateControl = UpdateTap; break;
            case ControlType.SmartTap: UpdateControl = UpdateSmartTap; break;
            case ControlType.FollowTouch: UpdateControl = UpdateFollowTouch; break;
            case ControlType.Gamepad: UpdateControl = UpdateGamepad; break;
        }
    }

    /// <summary>
    /// Clearing _startFingerId drops any swipe in progress. Enabling waits one frame through
    /// EnableControl when the object is active, since a coroutine cannot start on an inactive one.
    /// Disabling stops that coroutine, so a pending enable does not override it.
    /// </summary>
    private void SetActiveControlHero(bool isEnabled)
    {
        _startFingerId = -1;

        if (isEnabled)
        {
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(EnableControl());
            }
            else
            {
                _isDisabled = false;
            }
        }
        else
        {
            StopAllCoroutines();
            _isDisabled = true;
        }
    }

    private IEnumerator EnableControl()
    {
        yield return null;

        _isDisabled = false;
    }

    /// <summary>
    /// Per-mode handler chosen by Reset; null until Reset runs.
    /// </summary>
    private Action UpdateControl;

    private void Update()
    {
        if (_isDisabled)
        {
            return;
        }

        UpdateControl();
    }

    private Touch _touch;

    /// <summary>
    /// Only new touches count. In the left column the top and bottom strips force up or down and
    /// set the reference point. Elsewhere in the column CheckSmartBtn decides whether to repeat or
    /// flip the last direction, and touches in the fire area fire.
    /// </summary>
    private void UpdateSmartTap()
    {
        int touchCount = Input.touchCount;
        for (int i = 0; i < touchCount; i++)
        {
            _touch = Input.GetTouch(i);
            if (_touch.phase == TouchPhase.Began)
            {
                if (_areaSmartMove.Contains(_touch.position))
                {
                    if (_areaSmartUp.Contains(_touch.position))
                    {
                        _lastSmartBtnIsDown = false;
                        Move(UpDirection);
                        _lastSmartPos = _touch.position;
                        _isFirstSmartTap = false;

                        Messenger.Broadcast(GameEvents.PressSmartUp, _anchorSmartUp);
                    }
                    else if (_areaSmartDown.Contains(_touch.position))
                    {
                        _lastSmartBtnIsDown = true;
                        Move(DownDirection);
                        _lastSmartPos = _touch.position;
                        _isFirstSmartTap = false;

                        Messenger.Broadcast(GameEvents.PressSmartDown, _anchorSmartDown);
                    }
                    else
                    {
                        CheckSmartBtn(_touch.position);

                        if (_lastSmartBtnIsDown)
                        {
                            Move(DownDirection);
                            // The reported anchor sits one tap radius beyond the touch, as a
                            // fraction of screen height; a touch at y 400 with radius 54 on 1080
                            // px gives 454 / 1080 ≈ 0.42.
                            Messenger.Broadcast(GameEvents.PressSmartDown, (_touch.position.y + _tapSmartMinRadius) / _screenHeight);
                        }
                        else
                        {
                            Move(UpDirection);
                            Messenger.Broadcast(GameEvents.PressSmartUp, (_touch.position.y - _tapSmartMinRadius) / _screenHeight);
                        }
                    }
                }
                else if (_areaFireBtn.Contains(_touch.position))
                {
                    Fire();
                    Messenger.Broadcast(GameEvents.PressFire);
                }
            }
        }
    }

    /// <summary>
    /// Same as tap mode but against the gamepad rects; the first matching rect wins.
    /// </summary>
    private void UpdateGamepad()
    {
        int touchCount = Input.touchCount;
        for (int i = 0; i < touchCount; i++)
        {
            _touch = Input.GetTouch(i);
            if (_touch.phase == TouchPhase.Began)
            {
                if (AreaGamepadDownBtnReal.Contains(_touch.position))
                {
                    Move(DownDirection);
                    Messenger.Broadcast(GameEvents.PressDown);
                }
                else if (AreaGamepadUpBtnReal.Contains(_touch.position))
                {
                    Move(UpDirection);
                    Messenger.Broadcast(GameEvents.PressUp);
                }
                else if (AreaGamepadFireBtnReal.Contains(_touch.position))
                {
                    Fire();
                    Messenger.Broadcast(GameEvents.PressFire);
                }
            }
        }
    }

    /// <summary>
    /// Reacts only on TouchPhase.Began, so holding a finger down issues one command.
    /// </summary>
    private void UpdateTap()
    {
        int touchCount = Input.touchCount;
        for (int i = 0; i < touchCount; i++)
        {
            _touch = Input.GetTouch(i);
            if (_touch.phase == TouchPhase.Began)
            {
                if (_areaDownBtn.Contains(_touch.position))
                {
                    Move(DownDirection);
                    Messenger.Broadcast(GameEvents.PressDown);
                }
                else if (_areaUpBtn.Contains(_touch.position))
                {
                    Move(UpDirection);
                    Messenger.Broadcast(GameEvents.PressUp);
                }
                else if (_areaFireBtn.Contains(_touch.position))
                {
                    Fire();
                    Messenger.Broadcast(GameEvents.PressFire);
                }
            }
        }
    }

    /// <summary>
    /// Any touch in the left half, in any phase, broadcasts its position every frame it exists.
    /// Only new touches in the right-hand fire area fire, and no PressFire is sent here.
    /// </summary>
    private void UpdateFollowTouch()
    {
        for (int i = 0; i < Input.touches.Length; i++)
        {
            _touch = Input.touches[i];
            if (_areaFollowTouchMove.Contains(_touch.position))
            {
                _touchPos.x = _touch.position.x;
                _touchPos.y = _touch.position.y;
                Messenger.Broadcast(GameEvents.OnMoveFollowTouch, _touchPos);
            }
            else if (_touch.phase == TouchPhase.Began)
            {
                if (_areaFollowTouchFire.Contains(_touch.position))
                {
                    Fire();
                }
            }
        }
    }

    /// <summary>
    /// A gesture belongs to the last finger that began, and touches starting in the pause strip are
    /// not tracked. Moved and Ended touches of that finger are checked, so a swipe can trigger
    /// before the finger lifts.
    /// </summary>
    private void UpdateSwipe()
    {
        int touchCount = Input.touchCount;
        for (int i = 0; i < touchCount; i++)
        {
            _touch = Input.GetTouch(i);
            if (_touch.phase == TouchPhase.Began)
            {
                _startFingerId = _touch.fingerId;
                _startFingerPosition = _touch.position;
                if (_areaPauseBtn.Contains(_touch.position))
                {
                    _startFingerId = -1;
                }
            }
            else if (_touch.phase == TouchPhase.Moved)
            {
                if (_startFingerId == _touch.fingerId)
                {
                    _finishFingerPosition = _touch.position;
                    CheckSwipe(false);
                }
            }
            else if (_touch.phase == TouchPhase.Ended)
            {
                if (_startFingerId == _touch.fingerId)
                {
                    _finishFingerPosition = _touch.position;
                    CheckSwipe(true);
                }
            }
        }
    }

    /// <summary>
    /// Fires when the finger lifts having moved less than _swipeMinRadius vertically, or when
    /// horizontal movement dominates and exceeds the radius; a dominant vertical movement beyond
    /// the radius moves by its sign instead. With radius 50, start (100,100) to (110,180) gives dy
    /// 80 and dx 10, so Move(+1), while lifting at (105,120) gives dy 20, so Fire. Either result
    /// clears _startFingerId, so one gesture yields one command.
    /// </summary>
    private void CheckSwipe(bool isFinishedSwipe)
    {
        float deltaHeight = _finishFingerPosition.y - _startFingerPosition.y;
        float deltaHeightAbs = Math.Abs(deltaHeight);
        float deltaWidthAbs = Math.Abs(_finishFingerPosition.x - _startFingerPosition.x);

        bool isFire = isFinishedSwipe && _swipeMinRadius > deltaHeightAbs;
        isFire |= deltaWidthAbs > deltaHeightAbs && deltaWidthAbs > _swipeMinRadius;

        if (isFire)
        {
            Fire();
            _startFingerId = -1;
        }
        else if (deltaHeightAbs > _swipeMinRadius && deltaHeightAbs > deltaWidthAbs)
        {
            float direction = deltaHeight / deltaHeightAbs;
            _startFingerId = -1;
            Move((int)direction);
        }
    }

    /// <summary>
    /// The first tap picks down if it lies in _areaDownBtn (lower half of the left column), else
    /// up. Later taps flip the direction only when they move more than _swipeMinRadius vertically
    /// from the previous tap, in the opposite sense. After a down tap at y 300 with radius 50, a
    /// tap at y 500 switches to up and one at y 320 repeats down.
    /// </summary>
    private void CheckSmartBtn(Vector2 touchPos)
    {
        if (_isFirstSmartTap)
        {
            _lastSmartBtnIsDown = _areaDownBtn.Contains(touchPos);
        }
        else
        {
            float deltaHeight = touchPos.y - _lastSmartPos.y;
            float deltaHeightAbs = Math.Abs(deltaHeight);

            if (deltaHeightAbs > _swipeMinRadius)
            {
                bool isChange = false;

                isChange |= _lastSmartBtnIsDown && deltaHeight > 0;
                isChange |= !_lastSmartBtnIsDown && deltaHeight < 0;

                if (isChange)
                {
                    _lastSmartBtnIsDown = !_lastSmartBtnIsDown;
                }
            }
        }

        _isFirstSmartTap = false;
        _lastSmartPos = touchPos;
    }

    private void Fire()
    {
        Messenger.Broadcast(GameEvents.OnHitFire);
    }

    /// <summary>
    /// Plays the turning sound before broadcasting, for every move command in every mode.
    /// </summary>
    private void Move(int directionY)
    {
        AudioManager.Instance.Sounds.Turning.Play(false);
        Messenger.Broadcast(GameEvents.OnHitMove, directionY);
    }
}
