/*
 * Owns one run of the player character: Init wires up the sub-components and message listeners,
 * Setup picks the current hero model and prepares body, shield, death particles and projectile
 * style for a level, and StartGame launches it. Collision handlers update run statistics, bullets
 * and shield, and a spike hit without shield leads to Die, which plays death effects, fills in the
 * stats and broadcasts them. Dispose returns the model to its pool and releases the sub-components
 * before the next Setup.
 */
using System.Collections;
using UnityEngine;

public class Hero : MonoBehaviour
{
	public bool IsImmortal;
	public bool IsInfinityBullets;
	private AttemptStatInfo _stat;

	public void ChangeImmortal() => IsImmortal = !IsImmortal;

	public bool IsQuickStart { get; set; }

	public HeroView View => _heroView;

	public AttemptStatInfo Stat => _stat;

	private int CountBullet
	{
		get => _countBullet;
		// Setting clamps the count to the balance maximum, with no lower bound, and broadcasts the
		// stored value on every set.
		set
		{
			_countBullet = value;
			if (_countBullet > _maxBullet)
				_countBullet = _maxBullet;
			Messenger.Broadcast<int>("OnChangeCountBullets", _countBullet);
		}
	}

	public void Init()
	{
		_heroesFractured.Init();
		_heroesCollection.Init();
		_heroMoveBehaviour.Init(this);
		_heroBody.Init(this);
		_heroShield.Init();
		_maxBullet = SimpleSingelton<BalanceData>.Instance.HeroBody.MaxBullets;
		Messenger.AddListener<int>("OnChangeCountRoads", new Callback<int>(OnChangeCountRoads));
		Messenger.AddListener("ShieldFinish", new Callback(onShieldFinish));
		Messenger.AddListener("OnHitFire", new Callback(onHitFire));
		ResetHeroDieMutex();
	}

	public IEnumerator Setup(HeroSetupInfo heroSetupInfo)
	{
		yield return StartCoroutine(_heroesCollection.Setup());
		_heroMoveBehaviour.Setup(heroSetupInfo.CountRoads);
		GameObject heroViewObj = _heroesCollection.GetCurrentHero();
		_heroView = heroViewObj.GetComponent<HeroView>();
		_heroView.Setup();
		_heroBody.Setup(_heroMoveBehaviour.TargetRoadY, heroViewObj.transform);
		heroViewObj.SetActive(true);
		_particlesDie1.startColor = _heroView.ColorDeath1;
		_particlesDie2.startColor = _heroView.ColorDeath2;
		_particlesDie3.startColor = _heroView.ColorDeath3;
		_heroShield.Setup();
		heroFractured = _heroesFractured.Prepare(_heroesCollection.IndexHero);
		_isDead = false;
		_isShield = false;
		CountBullet = 0;
		// Hero indices 20 to 24 get the snow light explosion here and snow projectiles in
		// FireBullet; all others use the general ones.
		if (_heroesCollection.IndexHero >= 20 && _heroesCollection.IndexHero <= 24)
			Spawner.Instance.SetupLightExplosion(LightExplosion.ColorSnow);
		else
			Spawner.Instance.SetupLightExplosion(LightExplosion.ColorGeneral);
		_heroInputDetector.Reset();
		AudioManager.Instance.Sounds.Hero.SwitchToHero(heroViewObj.name);
	}

	public void Dispose()
	{
		_heroesFractured.Dispose();
		if (_heroView)
			_heroView.ReturnToPool();
		_particlesDie1.Clear();
		_particlesDie2.Clear();
		_particlesDie3.Clear();
		_heroBody.Dispose();
		_heroMoveBehaviour.Dispose();
		_heroShield.Dispose();
	}

	public IEnumerator StartGame(bool isQuickStart)
	{
		IsQuickStart = isQuickStart;
		_stat = new AttemptStatInfo();
		_startTime = UnityEngine.Time.time;
		yield return StartCoroutine(_heroMoveBehaviour.StartGame());
		float speed = 1f;
		// A quick start launches faster the farther the saved best distance reached, for example
		// past the 300 threshold the body starts at speed 3, and it always comes with a hyper-jump
		// shield.
		if (isQuickStart)
		{
			int bestDistance = (int)SimpleSingelton<SaveDataFile>.Instance.Data.BestDistance;
			if (bestDistance >= BalanceData.DistanceNecessary300)
				speed = 3f;
			else if (bestDistance >= BalanceData.DistanceNecessary200)
				speed = 2f;
			else if (bestDistance >= BalanceData.DistanceNecessary100)
				speed = 1f;
			BeginShield(BalanceData.DurationShieldHyperJump);
		}

		yield return StartCoroutine(_heroBody.StartGame(isQuickStart, 4.25f, speed));
		Messenger.Broadcast<bool>("SetEnabledInputOfHero", true);
		// Each run starts with one bullet, since Setup reset the count to zero.
		++CountBullet;
		_heroView.OnStartGame();
	}

	private void Die()
	{
		// Runs once per run; _isDead is cleared only by Setup.
		if (_isDead)
			return;
		_isDead = true;
		Messenger.Broadcast<bool>("SetEnabledInputOfHero", false);
		Messenger.Broadcast<float>("ShakeCamera", 0.3f);
		AudioManager.Instance.Sounds.Death.Play(false);
		AudioManager.Instance.Music.PlayDead();
		_heroView.OnEndGame();
		_heroBody.Die();
		_heroMoveBehaviour.Die();
		_particlesDie1.Emit(_heroView.CountDeath1);
		_particlesDie2.Emit(_heroView.CountDeath2);
		_particlesDie3.Emit(_heroView.CountDeath3);
		_heroView.gameObject.SetActive(false);
		_heroesFractured.Explode(_heroesCollection.IndexHero, _heroBody.Position);
		// Distance is the body's x travel from the balance start position, truncated to an int.
		_stat.Distance = (int)(_heroBody.Position.x -
		                       SimpleSingelton<BalanceData>.Instance.HeroBody.StartPositionX);
		_stat.NameHero = _heroesCollection.GetCurrentNameHero();
		_stat.TimePlayed = UnityEngine.Time.time - _startTime;
		Messenger.Broadcast<AttemptStatInfo>("OnHeroDiedStats", _stat);
		// Static flag raised on every death and lowered only by ResetHeroDieMutex, which Init also
		// calls.
		heroDieMutex = true;
		MyAdsManager.Instance.ShowAds(1, null);
	}

	private void OnChangeCountRoads(int countRoads)
	{
		float offsetY = _heroMoveBehaviour.OnChangeCountRoads(countRoads);
		Messenger.Broadcast<int, float>("OnChangeCountRoadsAndOffsetY", countRoads, offsetY);
	}

	private void onShieldFinish() => _isShield = false;

	private void onHitFire()
	{
		// Fire input is ignored during a quick start and after death; with IsInfinityBullets,
		// shots neither use bullets nor count in Fired.
		if (IsQuickStart || _isDead)
			return;
		if (IsInfinityBullets)
		{
			FireBullet();
		}
		else
		{
			if (CountBullet > 0)
			{
				++_stat.Fired;
				--CountBullet;
				FireBullet();
				Messenger.Broadcast<int>("OnChangeCountBullets", CountBullet);
			}
			else
				AudioManager.Instance.Sounds.ShootEmpty.Play(false);
		}
	}

	private void FireBullet()
	{
		if (_heroesCollection.IndexHero >= 20 && _heroesCollection.IndexHero <= 24)
			Spawner.Instance.MakeProjectileSnow(_heroBody.Position);
		else
			Spawner.Instance.MakeProjectile(_heroBody.Position);
		AudioManager.Instance.Sounds.Shoot.Play(false);
	}

	public void OnHeroCollisionCube(Cube3D cube3D)
	{
		if (_isDead)
			return;
		// A spike hit is fatal only without a shield; otherwise the cube is broken and counted,
		// and the collision reaction plays only when unshielded.
		if (!_isShield && cube3D.IsIntersectSpikes(_heroBody.Position, _heroBody.VelocityY))
		{
			Die();
			cube3D.SpikesGlow(true);
			// Uses the distance Die just stored.
			Messenger.Broadcast<int>(GameEvents.OnChangeDistance, (int)_stat.Distance);
		}
		else
		{
			if (!_isShield)
				_heroView.CollisionWithCub();
			cube3D.EnableCollider(false);
			cube3D.BreakTorque();
			++_stat.CubesDestroyed;
		}
	}

	public void OnHeroCollisionCoin()
	{
		++_stat.Coin;
		++SimpleSingelton<SaveDataFile>.Instance.Data.Coins;
		AudioManager.Instance.Sounds.CoinTake.Play(false);
	}

	public void OnHeroCollisionShield(float durationShield)
	{
		// Shield pickups are ignored during a quick start, whose own shield came from StartGame.
		if (IsQuickStart)
			return;
		++_stat.Shield;
		BeginShield(durationShield);
	}

	private void BeginShield(float durationShield)
	{
		_isShield = true;
		_heroShield.Begin(durationShield);
		AudioManager.Instance.Sounds.ShieldTake.Play(false);
	}

	public void OnHeroCollisionBullet()
	{
		++_stat.Bullet;
		++CountBullet;
		AudioManager.Instance.Sounds.ShootTake.Play(false);
	}

	public void OnHeroGotoNewTargetY(float _newTargetY) => _heroBody.TargetRoadY = _newTargetY;

	public void ResetHeroDieMutex() => heroDieMutex = false;

	[SerializeField] private HeroesCollection _heroesCollection;
	[SerializeField] private HeroesCollectionFractured _heroesFractured;
	[SerializeField] private Spawner _spawner;
	[SerializeField] private HeroBody _heroBody;
	[SerializeField] private HeroMover _heroMoveBehaviour;
	[SerializeField] private HeroInputDetector _heroInputDetector;
	[SerializeField] private HeroShield _heroShield;
	[SerializeField] private ParticleSystem _particlesDie1;
	[SerializeField] private ParticleSystem _particlesDie2;
	[SerializeField] private ParticleSystem _particlesDie3;
	private HeroView _heroView;
	private bool _isDead;
	private bool _isShield;
	private float _startTime;
	private int _maxBullet;
	private int _countBullet;
	private HeroFractured heroFractured;
	/// <summary>
	/// Static, so shared across all Hero instances and readable without a reference.
	/// </summary>
	public static bool heroDieMutex;
}
