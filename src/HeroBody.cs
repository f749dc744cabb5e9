/*
 * Drives the hero's rigidbody on each physics step and feeds game events from it. Init caches
 * balance values, subscribes to hero speed changes and hides the object. Setup parents the hero
 * view and places the body on its start road. The StartGame coroutine picks normal or quick-start
 * mode, activates the object and only then clears _notInit, which FixedUpdate checks before doing
 * anything. While alive, FixedUpdate sets the x speed (eased through the quick-start phases) and
 * steers y toward the road given through TargetRoadY. After Die it plays a roll forward and back,
 * picks the end screen and deactivates, while trigger contacts with cubes and pickups are handed
 * to the Hero.
 */
using UnityEngine;
using System;
using System.Collections;

public class HeroBody : MonoBehaviour
{
    [SerializeField] private CheckInternet _checkInternet;

    public Optimization optimization;
    public GameObject cameraHero;
    public GameObject trail;
    public ParticleSystem wind;

    private Hero _hero;
    private Rigidbody _body;
    private Transform _trans;
    /// <summary>
    /// Road height the body steers toward in FixedUpdate; written from outside through TargetRoadY.
    /// </summary>
    private float _targetRoadY;
    /// <summary>
    /// _currentSpeed is the normal speed from balance data, whose x follows OnChangeSpeedHero;
    /// _speed is what FixedUpdate actually applies and differs from it during quick start.
    /// </summary>
    private Vector2 _currentSpeed, _speed;

    /// <summary>
    /// Vertical steering tuning from balance data: within _deflectionFromTargetRoad of the road the
    /// y velocity is zero, and within _distanceWhenDrag it is scaled down linearly.
    /// </summary>
    private float _distanceWhenDrag, _deflectionFromTargetRoad;
    private bool _isQuickStart;
    private bool _isDead;

    /// <summary>
    /// Velocity for the death roll; after Init zeroes it only x is ever written, so the roll moves
    /// along x alone.
    /// </summary>
    private Vector3 _speedDead;
    /// <summary>
    /// Set in Awake, Init and Setup, cleared at the end of StartGame and set again when the death
    /// sequence ends; FixedUpdate returns at once while it is true.
    /// </summary>
    private bool _notInit;

    private Vector3 _newVelocity;
    
    /// <summary>
    /// Timer state of the current death roll phase, reset on each phase change.
    /// </summary>
    private float durationRoll, timeRoll;
    private float maxSpeedRoll;

    private QuickStartState _stateQuickStart;
    private DeadState _stateDead;

    /// <summary>
    /// Counts down the current quick-start phase; each transition adds the next phase length to it,
    /// so any overshoot past zero carries over.
    /// </summary>
    private float _timeQuickStart;
    private float _quickSpeedX;

    /// <summary>
    /// _distance is whole units travelled along x since the start position; _route and
    /// _distanceRemain are the signed and absolute y gap to the target road.
    /// </summary>
    private int _distance;
    private float _route, _distanceRemain;

    public bool IsQuickStart
    {
        get { return _isQuickStart; }
    }

    public float TargetRoadY
    {
        set { _targetRoadY = value; }
    }

    public Vector3 Position
    {
        get { return transform.localPosition; }
    }

    public float VelocityY
    {
        get { return _newVelocity.y; }
    }

    public int rewardTimes;

    private void Awake()
    {
        _notInit = true;

        _body = gameObject.GetComponent<Rigidbody>();
        _trans = gameObject.GetComponent<Transform>();
    }

    /// <summary>
    /// Must run before Setup and StartGame: it subscribes OnChangeSpeedHero, loads speeds and
    /// steering tuning from BalanceData, and leaves the object inactive until StartGame turns it
    /// on.
    /// </summary>
    public void Init(Hero hero)
    {
        Messenger.AddListener<float>(GameEvents.OnChangeSpeedHero, OnChangeSpeedHero);

        _isQuickStart = false;

        _currentSpeed = SimpleSingelton<BalanceData>.Instance.HeroBody.Speed;

        // Unscaled quick-start x speed, used as the upper blend value of the Finish phase.
        _quickSpeedX = SimpleSingelton<BalanceData>.Instance.HeroBody.QuickSpeed.x;

        _speed = _currentSpeed;
        _newVelocity = Vector3.zero;

        _notInit = true;
        rewardTimes = 0;

        Debug.Log("#########################1");

        _speedDead = Vector3.zero;

        _hero = hero;
        _distanceWhenDrag = SimpleSingelton<BalanceData>.Instance.HeroBody.DistanceWhenDrag;
        _deflectionFromTargetRoad = SimpleSingelton<BalanceData>.Instance.HeroBody.DeflectionFromTargetRoad;

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Reparents the visible hero under this body at its origin and puts the body at the balance
    /// start x on the given road, with that road as the steering target; _notInit stays true, so
    /// nothing moves yet.
    /// </summary>
    public void Setup(float startRoadY, Transform heroViewTransform)
    {
        _notInit = true;

        heroViewTransform.SetParent(transform);
        heroViewTransform.transform.localPosition = Vector3.zero;

        _targetRoadY = startRoadY;
        transform.localPosition =
            new Vector3(SimpleSingelton<BalanceData>.Instance.HeroBody.StartPositionX, startRoadY, 0);
    }

    public void Dispose()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Quick-start mode runs faster with the hero camera and trail on and collisions off, while
    /// normal mode uses the current speed with collisions on. The quick-start Enter phase lasts
    /// timeQuickStart minus BalanceData.TimeShieldWait.
    /// </summary>
    public IEnumerator StartGame(bool isQuickStart, float timeQuickStart, float speed)
    {
        _timeQuickStart = timeQuickStart - BalanceData.TimeShieldWait;
        _isQuickStart = isQuickStart;

        if (isQuickStart)
        {
            _stateQuickStart = QuickStartState.Enter;
            _speed = SimpleSingelton<BalanceData>.Instance.HeroBody.QuickSpeed;

            // Only x is scaled by the caller's speed factor; y keeps the balance quick-start
            // value.
            _speed.x *= speed;
            cameraHero.SetActive(true);

            trail.SetActive(true);

            wind.emissionRate = 40;
            _hero.View.ParticlesEnable = false;
            _body.detectCollisions = false;
        }
        else
        {
            trail.SetActive(false);
            cameraHero.SetActive(false);

            wind.emissionRate = 5;
            _hero.View.ParticlesEnable = true;

            _speed = _currentSpeed;
            _body.detectCollisions = true;
        }

        gameObject.SetActive(true);

        // Keeps FixedUpdate idle until the object is active in the hierarchy, then enables
        // movement and clears the dead flag.
        while (!gameObject.activeInHierarchy)
        {
            yield return null;
        }

        _notInit = false;
        _isDead = false;
    }

    /// <summary>
    /// Prepares the death sequence, which starts on the next physics step: collisions go off so no
    /// further triggers arrive, and the roll starts from the current x speed.
    /// </summary>
    public void Die()
    {
        _body.detectCollisions = false;
        _isDead = true;
        _speedDead.x = _speed.x;
        _stateDead = DeadState.Enter;
    }

    /// <summary>
    /// Only the normal-mode speed changes; during quick start the new value is first picked up by
    /// the Exit blend.
    /// </summary>
    private void OnChangeSpeedHero(float speedHeroX)
    {
        _currentSpeed.x = speedHeroX;
    }

    private void FixedUpdate()
    {
        if (_notInit)
        {
            return;
        }

        if (!_isDead)
        {
            if (_isQuickStart)
            {
                // Phase timeline: Enter holds the quick speed until its timer ends, Finish blends
                // x speed toward BalanceData.FinishSpeedQuickStart over
                // BalanceData.TimeFinishQuickStart, and Exit blends it toward the normal speed
                // over BalanceData.TimeExitQuickStart.
                _timeQuickStart -= Time.fixedDeltaTime;
                switch (_stateQuickStart)
                {
                    case QuickStartState.Enter:
                        if (_timeQuickStart <= 0)
                        {
                            _stateQuickStart = QuickStartState.Finish;
                            // Adding rather than assigning keeps the overshoot: a timer at -0.02
                            // with a 1 s phase becomes 0.98.
                            _timeQuickStart += BalanceData.TimeFinishQuickStart;
                            wind.emissionRate = 5;
                            cameraHero.SetActive(false);
                            _hero.View.ParticlesEnable = true;
                            _body.detectCollisions = true;
                        }

                        break;
                    case QuickStartState.Finish:
                        if (_timeQuickStart <= 0)
                        {
                            _stateQuickStart = QuickStartState.Exit;
                            _speed.x = BalanceData.FinishSpeedQuickStart;
                            _timeQuickStart += BalanceData.TimeExitQuickStart;
                            // The Hero is told quick start is over here, while this body keeps its
                            // own flag until the Exit blend ends.
                            _hero.IsQuickStart = false;
                            trail.SetActive(false);
                        }
                        else
                        {
                            // Finish speed plus the gap to _quickSpeedX scaled by a Quintic EaseIn
                            // of the remaining fraction; with 0.5 s left of a 1 s phase the gap is
                            // scaled by EaseIn(0.5).
                            _speed.x = BalanceData.FinishSpeedQuickStart + (_quickSpeedX - BalanceData.FinishSpeedQuickStart) * Utils.Easing.EaseIn(_timeQuickStart / BalanceData.TimeFinishQuickStart, Utils.EasingType.Quintic);
                        }

                        break;
                    case QuickStartState.Exit:
                        if (_timeQuickStart <= 0)
                        {
                            _speed.x = _currentSpeed.x;
                            // Clearing the flag hands control to the plain branch below from the
                            // next step on.
                            _isQuickStart = false;
                        }
                        else
                        {
                            // Uses the elapsed fraction (1 minus remaining), eased out, to blend
                            // from the finish speed toward the current normal speed.
                            _speed.x = BalanceData.FinishSpeedQuickStart + (_currentSpeed.x - BalanceData.FinishSpeedQuickStart) * Utils.Easing.EaseOut(1f - _timeQuickStart / BalanceData.TimeExitQuickStart, Utils.EasingType.Quintic);
                        }

                        break;
                }
            }
            else
            {
                _speed.x = _currentSpeed.x;
            }

            _newVelocity.x = _speed.x;
            // Vertical steering: full _speed.y toward the road when far, linearly scaled inside
            // _distanceWhenDrag, zero inside the dead zone. With _speed.y 10 and _distanceWhenDrag
            // 2, a gap of -0.5 gives 10 * 0.5 / 2 * -1 = -2.5.
            _route = _targetRoadY - _trans.localPosition.y;
            _distanceRemain = Math.Abs(_route);
            if (_distanceRemain > _deflectionFromTargetRoad)
            {
                float direction = _route / _distanceRemain;

                if (_distanceRemain >= _distanceWhenDrag)
                {
                    _newVelocity.y = _speed.y * direction;
                }
                else
                {
                    _newVelocity.y = _speed.y * _distanceRemain / _distanceWhenDrag * direction;
                }
            }
            else
            {
                _newVelocity.y = 0;
            }

            // MovePosition takes a world position, so the step is added to transform.position.
            _body.MovePosition(transform.position + _newVelocity * Time.fixedDeltaTime);

            // The cast truncates: a body 12.7 units past the start reports 12.
            _distance = (int)(Position.x - SimpleSingelton<BalanceData>.Instance.HeroBody.StartPositionX);
            // Throttled by rendered frame count: fixed steps that share a qualifying frame each
            // broadcast, and qualifying frames without a fixed step send nothing.
            if (Time.frameCount % 5 == 0)
            {
                Messenger.Broadcast<int>(GameEvents.OnChangeDistance, _distance);
            }
        }
        else
        {
            switch (_stateDead)
            {
                // Runs once at death: calls _checkInternet.Check(), then sets up a 0.5 s forward
                // roll starting at the death x speed.
                case DeadState.Enter:
                    _checkInternet.Check();
                    
                    _stateDead = DeadState.RollForward;
                    maxSpeedRoll = _speedDead.x;
                    durationRoll = .5f;
                    timeRoll = 0;
                    _body.MovePosition(transform.position + _speedDead * Time.fixedDeltaTime);

                    break;
                case DeadState.RollForward:
                    timeRoll += Time.fixedDeltaTime;
                    if (timeRoll >= durationRoll)
                    {
                        _stateDead = DeadState.RollBack;
                        // Roll back lasts 2 s at x speed -3, held constant for the first second
                        // and eased afterwards.
                        maxSpeedRoll = -3;
                        _speedDead.x = maxSpeedRoll;
                        durationRoll = 2;
                        timeRoll = 0;
                    }
                    else
                    {
                        // maxSpeedRoll scaled by one minus a Quadratic EaseOut of the elapsed
                        // fraction.
                        _speedDead.x = maxSpeedRoll - maxSpeedRoll * Utils.Easing.EaseOut(timeRoll / durationRoll, Utils.EasingType.Quadratic);
                        _body.MovePosition(transform.position + _speedDead * Time.fixedDeltaTime);
                    }

                    break;
                case DeadState.RollBack:
                    timeRoll += Time.fixedDeltaTime;
                    if (timeRoll >= durationRoll)
                    {
                        // End of the death sequence: stop recording, freeze FixedUpdate through
                        // _notInit and close screens. Then show one result screen in priority
                        // order: best result, double coins, retry.
                        Messenger.Broadcast(GameEvents.OnReplayKitRecordStop);

                        _notInit = true;
                        
                        Messenger.Broadcast(GameEvents.CloseAllScreen);
                        
                        // The best result screen appears only for a new top score whose best
                        // distance exceeds BalanceData.SharePopupDistance.
                        if (SimpleSingelton<SaveDataFile>.Instance.IsNewTop && (int)SimpleSingelton<SaveDataFile>.Instance.Data.BestDistance > BalanceData.SharePopupDistance)
                        {
                            BestResultScreen.isTopScore = false;
                            Messenger.Broadcast(GameEvents.ShowScreen, ScreensUI.BestResultScreen);
                            BestResultScreen.BeginFadeBack();
                        }
                        else if ((int)_hero.Stat.Coin >= BalanceData.DoubleCoinsNeed && CheckInternet.IsConnectedToInternet && ADManager.IsAdAvailable(ADManager.ADType.RewardedVideo))
                        {
							Debug.Log("#########################2");
                            // Reached only when coins reach BalanceData.DoubleCoinsNeed, the
                            // device is online and a rewarded video is available; the coin count
                            // is handed to the screen before it is shown.
                            DoubleCoinsScreen.Coins = (int)_hero.Stat.Coin;

                            Messenger.Broadcast(GameEvents.ShowScreen, ScreensUI.DoubleCoinsScreen);
                            DoubleCoinsScreen.BeginFadeBack();
                        }
                        else
                        {
                            Messenger.Broadcast(GameEvents.ShowScreen, ScreensUI.RetryScreen);
                            RetryScreen.BeginFadeBack();
                        }

                        Dispose();
                    }
                    else if (timeRoll < durationRoll / 2)
                    {
                        _speedDead.x = maxSpeedRoll;
                        _body.MovePosition(transform.position + _speedDead * Time.fixedDeltaTime);
                    }
                    else
                    {
                        // Second half of the roll back: -3 scaled by one minus a Cubic EaseInOut
                        // of the whole-phase fraction, which starts at 0.5 here.
                        _speedDead.x =  maxSpeedRoll - maxSpeedRoll * Utils.Easing.EaseInOut(timeRoll / durationRoll, Utils.EasingType.Cubic);
                        _body.MovePosition(transform.position + _speedDead * Time.fixedDeltaTime);
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// Dispatches trigger contacts by tag. Mini cubes are ignored, and a cube counts only if
    /// Cube3D.IsCollide accepts the body's local position. Bonus colliders are disabled before
    /// Disapear, so the same pickup does not trigger again.
    /// </summary>
    private void OnTriggerEnter(Collider otherCollider)
    {
        if (otherCollider.CompareTag("MiniCubes3D"))
        {
            return;
        }

        if (otherCollider.CompareTag("Cube3D"))
        {
            Cube3D cube = otherCollider.gameObject.GetComponent<Cube3D>();
            if (cube.IsCollide(transform.localPosition))
            {
                _hero.OnHeroCollisionCube(cube);
            }
        }
        else if (otherCollider.CompareTag("Coin3D"))
        {
            otherCollider.enabled = false;
            otherCollider.gameObject.GetComponent<Bonus3D>().Disapear();
            _hero.OnHeroCollisionCoin();
        }
        else if (otherCollider.CompareTag("Bullet3D"))
        {
            otherCollider.enabled = false;
            otherCollider.gameObject.GetComponent<Bonus3D>().Disapear();
            _hero.OnHeroCollisionBullet();
        }
        else if (otherCollider.CompareTag("Shield3D"))
        {
            otherCollider.enabled = false;
            otherCollider.gameObject.GetComponent<Bonus3D>().Disapear();
            _hero.OnHeroCollisionShield(BalanceData.DurationShield);
        }
    }

    private enum DeadState
    {
        Enter, RollForward, RollBack
    }

    private enum QuickStartState
    {
        Enter, Finish, Exit
    }
}
