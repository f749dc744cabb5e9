// Part of the player: the World scene's world (level data, pools, spawner, hero, camera, colours).
using System.IO;
using System.Linq;
using UnityEngine;

public static partial class WorldScene
{
	/// <summary>
	/// World3D and its parts. Everything sits at the origin, so the hero body's, the spawner's and the
	/// camera's local positions share one frame, as the code compares them.
	/// </summary>
	public static void BuildWorld()
	{
		World = Kit.Make<World3D>("World3D");
		Transform root = World.transform;

		ColorWorld color = BuildColors(root);

		GameObject data = Kit.Make("BaseDataLevel", root, typeof(BaseDataSegments), typeof(BaseDataCards), typeof(BaseDataLevel));
		Level = data.GetComponent<BaseDataLevel>();
		Level.bdSegments = data.GetComponent<BaseDataSegments>();
		Level.bdSegments.SegmentsXML = Directory.GetFiles(Path.Combine(Resources.Root, "Segments")).OrderBy(path => path)
			.Select(path => new TextAsset(Path.GetFileNameWithoutExtension(path), File.ReadAllBytes(path))).ToArray();
		Level.bdCards = data.GetComponent<BaseDataCards>();
		Level.bdCards.AllCards = BuildCards(data.transform);

		// Outside World3D: a unit enters its pool a frame or two after Pools.Init (BasePoolUnit3D.SaveInPool),
		// and hiding World3D when the shop opens must not stop that.
		Pools pools = Kit.Make<Pools>("Pools");
		Spawner spawner = BuildSpawner(root, pools.transform, color);

		// Part of World3D, so it is hidden with it while the shop or the lottery (which has its own) shows;
		// placed as FollowerCamera keeps it, 2 ahead of the hero's start (x -18) and 3 back, over 3 roads.
		FollowerCamera follower = Kit.Make<FollowerCamera>("Main Camera", root);
		follower.tag = "MainCamera";
		follower.transform.localPosition = new Vector3(-16f, 1.5f, -3f);
		MainCamera = follower.gameObject.AddComponent<Camera>();
		follower.gameObject.AddComponent<Colorful.GaussianBlurHorizontal>();

		Hero hero = BuildHero(root, spawner, out HeroBody body);
		Kit.Set(follower, "_heroBodyTransform", body.transform);
		color.heroes = Heroes;

		GameObject maker = Kit.Make("SegmentMaker", root, typeof(LevelGenerator), typeof(SegmentMaker));
		Kit.Set(maker.GetComponent<LevelGenerator>(), "_baseDataLevel", Level);
		SegmentMaker segmentMaker = maker.GetComponent<SegmentMaker>();
		Kit.Set(segmentMaker, "_levelGenerator", maker.GetComponent<LevelGenerator>());
		Kit.Set(segmentMaker, "_heroBodyTransform", body.transform);
		Kit.Set(segmentMaker, "_heroBody", body);
		Kit.Set(segmentMaker, "_spawner", spawner);

		Kit.Set(World, "_baseDataLevel", Level);
		Kit.Set(World, "_pools", pools);
		Kit.Set(World, "_spawner", spawner);
		Kit.Set(World, "_segmentMaker", segmentMaker);
		Kit.Set(World, "_hero", hero);
		Kit.Set(World, "_followerCamera", follower);
		Kit.Set(World, "_color", color);
	}

	/// <summary>
	/// The world's materials and three colour themes (a road change moves to the next one).
	/// </summary>
	private static ColorWorld BuildColors(Transform root)
	{
		ColorWorld color = Kit.Make<ColorWorld>("ColorWorld", root);
		color.cubMaterial = Kit.Material("Cub");
		color.spikeMaterialNormal = Kit.Material("Spike");
		color.spikeMaterialGlow = Kit.Material("SpikeGlow");
		color.backgroundMaterial = Kit.Material("Background");
		color.particlesBackMaterial = Kit.Material("ParticlesBack");
		color.TransitionCountTicks = 30;
		color.ColorsScheme = new[]
		{
			new ColorWorldInfo { IgnoreHeroesID = new int[0], Cub = Color.white, Spike = Color.red, BlinkSpike = Color.yellow, Background = new Color(0.1f, 0.2f, 0.5f), ParticlesBack = new Color(0.3f, 0.5f, 1f) },
			new ColorWorldInfo { IgnoreHeroesID = new int[0], Cub = Color.yellow, Spike = Color.black, BlinkSpike = Color.red, Background = new Color(0.4f, 0.1f, 0.4f), ParticlesBack = new Color(1f, 0.6f, 1f) },
			new ColorWorldInfo { IgnoreHeroesID = new int[0], Cub = new Color(0.6f, 1f, 0.6f), Spike = Color.green, BlinkSpike = Color.white, Background = Color.black, ParticlesBack = new Color(0.5f, 0.5f, 0.5f) }
		};
		return color;
	}

	/// <summary>
	/// AllCards: the rounds of the starting difficulty (Midcore) and one card per round stage.
	/// FlagCountRoads has a bit per road count (1: 2 roads, 2: 3, 4: 4, 8: 5). Round 0 keeps the
	/// tutorial's 3 roads, since no jump follows the tutorial; round 1 then jumps to 4 roads, and
	/// back to 3 each time it repeats.
	/// </summary>
	private static GameObject BuildCards(Transform parent)
	{
		RoundSetup rounds = Kit.Make<RoundSetup>("AllCards", parent);
		rounds.CasualRound = new StageElementOfRoundInfo[0];
		rounds.HardcoreRound = new StageElementOfRoundInfo[0];
		rounds.MidcoreRound = new[]
		{
			new StageElementOfRoundInfo { FlagCountRoads = 2, CountCards = 2, Velocity = 5f },
			new StageElementOfRoundInfo { FlagCountRoads = 2 | 4, CountCards = 2, Velocity = 6f }
		};
		MakeCard("Card0", rounds.transform, 0, 0.5f, 1f, 0.8f, 0.5f, 2f, 8f);
		MakeCard("Card1", rounds.transform, 1, 0.3f, 0.8f, 0.6f, 0.5f, 3f, 10f);
		return rounds.gameObject;
	}

	private static void MakeCard(string name, Transform parent, int element, float relax, float coins, float fireball, float shield, float fireballWait, float shieldWait)
	{
		CardElement card = Kit.Make<CardElement>(name, parent);
		card.Difficulty = CardInfo.DifficultyCardType.Midcore;
		card.Element = element;
		card.Relax = relax;
		card.Coins = coins;
		card.Fireball = fireball;
		card.Shield = shield;
		card.FireballWait = fireballWait;
		card.ShieldWait = shieldWait;
		card.Segments = new[] { SegmentInfo.DifficultySegmentType.Easy, SegmentInfo.DifficultySegmentType.Easy };
	}

	/// <summary>
	/// The spawner with its pools (under Pools, which initialises them) and the light flash.
	/// </summary>
	private static Spawner BuildSpawner(Transform root, Transform pools, ColorWorld color)
	{
		Spawner spawner = Kit.Make<Spawner>("Spawner", root);
		Kit.Set(spawner, "_cubPool", MakePool("CubPool", pools, MakeCube(color), 30));
		Kit.Set(spawner, "_coinsPool", MakePool("CoinsPool", pools, MakeBonus<Coin3D>(TagsAndLayers.Coin3DTag), 30));
		Kit.Set(spawner, "_bulletsPool", MakePool("BulletsPool", pools, MakeBonus<Bullet3D>(TagsAndLayers.Bullet3DTag), 5));
		Kit.Set(spawner, "_shieldsPool", MakePool("ShieldsPool", pools, MakeBonus<Shield3D>(TagsAndLayers.Shield3DTag), 5));
		Kit.Set(spawner, "_projectilesPool", MakePool("ProjectilesPool", pools, MakeProjectile(), 6));
		Kit.Set(spawner, "_disapearCoin3DPool", MakePool("DisapearCoinPool", pools, MakeParticles("DisapearCoin"), 10));
		Kit.Set(spawner, "_disapearShield3DPool", MakePool("DisapearShieldPool", pools, MakeParticles("DisapearShield"), 3));
		Kit.Set(spawner, "_disapearBullet3DPool", MakePool("DisapearBulletPool", pools, MakeParticles("DisapearBullet"), 3));
		Kit.Set(spawner, "_fireBallExplosionPool", MakePool("FireBallExplosionPool", pools, MakeParticles("FireBallExplosion"), 6));
		Kit.Set(spawner, "_miniShieldCubesPool", MakePool("MiniShieldCubesPool", pools, MakeDebris("DestroyedShieldCubes3D", color.cubMaterial), 6));
		MultyPool miniCubes = Kit.Make<MultyPool>("MiniCubesPool", pools);
		Kit.Set(miniCubes, "_prefabs", new[] { MakeDebris("DestroyedCubes3D", color.cubMaterial) });
		Kit.Set(miniCubes, "_size", 6);
		Kit.Set(spawner, "_miniCubesPool", miniCubes);
		Kit.Set(spawner, "_miniSpikesPool", MakePool("MiniSpikesPool", pools, MakeDebris("DestroyedMiniSpikes3D", color.spikeMaterialNormal), 6));
		Kit.Set(spawner, "_spikes3D", MakePool("Spikes3DPool", pools, MakeSpikes(color.spikeMaterialNormal), 6));

		LightExplosion light = Kit.Make<LightExplosion>("LightExplosion", root);
		light.gameObject.AddComponent<Light>();
		light.MaxIntensity = 4f;
		light.TimeOut = 0.3f;
		Kit.Set(spawner, "_lightExplosion", light);
		return spawner;
	}

	private static Pool MakePool(string name, Transform pools, GameObject prefab, int size)
	{
		Pool pool = Kit.Make<Pool>(name, pools);
		Kit.Set(pool, "_prefab", prefab);
		Kit.Set(pool, "_size", size);
		return pool;
	}

	/// <summary>
	/// A look on a child of the unit; with ReturnToPool, the unit goes back to its pool once the look
	/// leaves the camera's view.
	/// </summary>
	private static GameObject MakeView(Transform unit, Material material, bool isReturnToPool = true)
	{
		GameObject view = Kit.Make("View", unit, typeof(MeshRenderer));
		view.GetComponent<MeshRenderer>().sharedMaterial = material;
		if (isReturnToPool)
			view.AddComponent<ReturnToPool>();
		return view;
	}

	/// <summary>
	/// The cube: a trigger box only the hero and projectiles meet, and a spike side on each face.
	/// </summary>
	private static GameObject MakeCube(ColorWorld color)
	{
		GameObject prefab = Kit.Prefab("Cube3D", typeof(BoxCollider), typeof(Cube3D));
		prefab.tag = TagsAndLayers.Cube3DTag;
		prefab.layer = ProjectSettings.Cube3DLayer;
		prefab.GetComponent<BoxCollider>().isTrigger = true;
		MakeView(prefab.transform, color.cubMaterial);
		Cube3D cube = prefab.GetComponent<Cube3D>();
		cube.SpikesUp = MakeSpikesSide("SpikesUp", prefab.transform, new Vector3(0f, 0.55f, 0f), color.spikeMaterialNormal);
		cube.SpikesDown = MakeSpikesSide("SpikesDown", prefab.transform, new Vector3(0f, -0.55f, 0f), color.spikeMaterialNormal);
		cube.SpikesLeft = MakeSpikesSide("SpikesLeft", prefab.transform, new Vector3(-0.55f, 0f, 0f), color.spikeMaterialNormal);
		cube.SpikesRight = MakeSpikesSide("SpikesRight", prefab.transform, new Vector3(0.55f, 0f, 0f), color.spikeMaterialNormal);
		return prefab;
	}

	private static GameObject MakeSpikesSide(string name, Transform cube, Vector3 position, Material material)
	{
		GameObject side = Kit.Make(name, cube, typeof(MeshRenderer));
		side.transform.localPosition = position;
		side.transform.localScale = new Vector3(0.9f, 0.9f, 0.1f);
		side.GetComponent<MeshRenderer>().sharedMaterial = material;
		return side;
	}

	/// <summary>
	/// A pickup (coin, fireball, shield): a tagged trigger sphere the hero meets.
	/// </summary>
	private static GameObject MakeBonus<T>(string tag) where T : Bonus3D
	{
		GameObject prefab = Kit.Prefab(tag, typeof(SphereCollider), typeof(T));
		prefab.tag = tag;
		prefab.GetComponent<SphereCollider>().isTrigger = true;
		prefab.GetComponent<SphereCollider>().radius = 0.3f;
		MakeView(prefab.transform, Kit.Material(tag)).transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
		return prefab;
	}

	/// <summary>
	/// The fireball shot: a kinematic trigger that meets cubes only (BreakBall layer) and goes back to
	/// its pool when it leaves the view.
	/// </summary>
	private static GameObject MakeProjectile()
	{
		GameObject prefab = Kit.Prefab("Projectile3D", typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer), typeof(Projectile3D));
		prefab.layer = ProjectSettings.BreakBallLayer;
		prefab.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		prefab.GetComponent<Rigidbody>().isKinematic = true;
		prefab.GetComponent<Rigidbody>().useGravity = false;
		prefab.GetComponent<SphereCollider>().isTrigger = true;
		prefab.GetComponent<MeshRenderer>().sharedMaterial = Kit.Material("Fireball");
		Projectile3D projectile = prefab.GetComponent<Projectile3D>();
		projectile.Velocity = new Vector3(10f, 0f, 0f);
		projectile.Acceleration = 1.01f;
		projectile.OffsetPosition = new Vector3(0.5f, 0f, 0f);
		return prefab;
	}

	private static GameObject MakeParticles(string name)
	{
		GameObject prefab = Kit.Prefab(name, typeof(ParticleSystem), typeof(ParticleLife));
		prefab.GetComponent<ParticleSystem>().duration = 0.5f;
		return prefab;
	}

	/// <summary>
	/// Debris of a broken cube (or of its spikes): four pieces that fly off and report when out of view.
	/// </summary>
	private static GameObject MakeDebris(string name, Material material)
	{
		GameObject prefab = Kit.Prefab(name, typeof(DestroyedCubes3D));
		for (int i = 0; i < 4; i++)
		{
			GameObject piece = Kit.Make("Piece" + i, prefab.transform, typeof(Rigidbody), typeof(BoxCollider), typeof(MeshRenderer), typeof(LittleCube3D));
			piece.tag = TagsAndLayers.MiniCubes3DTag;
			piece.layer = ProjectSettings.MiniCubes3DLayer;
			piece.transform.localPosition = new Vector3(i % 2 - 0.5f, i / 2 - 0.5f, 0f) * 0.5f;
			piece.transform.localScale = new Vector3(0.45f, 0.45f, 0.45f);
			piece.GetComponent<MeshRenderer>().sharedMaterial = material;
		}
		return prefab;
	}

	/// <summary>
	/// The spikes of a cube broken off: one group of pieces per side.
	/// </summary>
	private static GameObject MakeSpikes(Material material)
	{
		GameObject prefab = Kit.Prefab("Spikes3D", typeof(Spikes3D));
		Spikes3D spikes = prefab.GetComponent<Spikes3D>();
		spikes.SpikesUp = MakeSpikesDebris("SpikesUp", prefab.transform, new Vector3(0f, 0.55f, 0f), material);
		spikes.SpikesDown = MakeSpikesDebris("SpikesDown", prefab.transform, new Vector3(0f, -0.55f, 0f), material);
		spikes.SpikesLeft = MakeSpikesDebris("SpikesLeft", prefab.transform, new Vector3(-0.55f, 0f, 0f), material);
		spikes.SpikesRight = MakeSpikesDebris("SpikesRight", prefab.transform, new Vector3(0.55f, 0f, 0f), material);
		return prefab;
	}

	private static DestroyedSpikes3D MakeSpikesDebris(string name, Transform parent, Vector3 position, Material material)
	{
		DestroyedSpikes3D side = Kit.Make<DestroyedSpikes3D>(name, parent);
		side.transform.localPosition = position;
		for (int i = 0; i < 2; i++)
		{
			GameObject piece = Kit.Make("Spike" + i, side.transform, typeof(Rigidbody), typeof(MeshRenderer), typeof(LittleSpikes3D));
			piece.transform.localPosition = new Vector3(i - 0.5f, i - 0.5f, 0f) * 0.4f;
			piece.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
			piece.GetComponent<MeshRenderer>().sharedMaterial = material;
		}
		return side;
	}

	/// <summary>
	/// The hero: its body (kinematic trigger sphere on the Hero3D layer), mover and input, shield, death
	/// particles, the heroes' views and their fractured models.
	/// </summary>
	private static Hero BuildHero(Transform root, Spawner spawner, out HeroBody body)
	{
		Hero hero = Kit.Make<Hero>("Hero", root);
		int heroLayer = ProjectSettings.Hero3DLayer;

		GameObject bodyObject = Kit.Make("HeroBody", hero.transform, typeof(Rigidbody), typeof(SphereCollider), typeof(HeroBody));
		bodyObject.tag = TagsAndLayers.Hero3DTag;
		bodyObject.layer = heroLayer;
		bodyObject.GetComponent<Rigidbody>().isKinematic = true;
		bodyObject.GetComponent<Rigidbody>().useGravity = false;
		bodyObject.GetComponent<SphereCollider>().isTrigger = true;
		bodyObject.GetComponent<SphereCollider>().radius = 0.3f;
		body = bodyObject.GetComponent<HeroBody>();
		Kit.Set(body, "_checkInternet", CheckInternet);
		body.optimization = Optimization;
		body.cameraHero = Kit.Hidden("CameraHero", body.transform);
		body.trail = Kit.Hidden("Trail", body.transform, typeof(TrailRenderer));
		body.wind = Kit.Make<ParticleSystem>("Wind", body.transform);
		body.wind.loop = true;

		GameObject moverObject = Kit.Make("HeroMover", hero.transform, typeof(HeroMover), typeof(HeroInputDetector));
		HeroMover mover = moverObject.GetComponent<HeroMover>();
		Inputs = moverObject.GetComponent<HeroInputDetector>();
		Kit.Set(mover, "_inputDetector", Inputs);
		Kit.Set(mover, "_cameraMain", MainCamera);

		GameObject shieldObject = Kit.Make("HeroShield", hero.transform, typeof(Rigidbody), typeof(SphereCollider), typeof(Animator), typeof(HeroShield));
		shieldObject.layer = heroLayer;
		shieldObject.GetComponent<Rigidbody>().isKinematic = true;
		shieldObject.GetComponent<Rigidbody>().useGravity = false;
		shieldObject.GetComponent<SphereCollider>().isTrigger = true;
		shieldObject.GetComponent<SphereCollider>().radius = 2.5f;
		HeroShield shield = shieldObject.GetComponent<HeroShield>();
		shield.ColliderShield = shieldObject.GetComponent<SphereCollider>();
		shield.ShieldView = MakeView(body.transform, Kit.Material("Shield"), false);
		shield.ShieldView.name = "ShieldView";
		shield.ShieldExplosioneView = Kit.Make<ParticleSystem>("ShieldExplosion", shieldObject.transform).gameObject;

		Heroes = Kit.Make<HeroesCollection>("HeroesCollection", hero.transform);
		HeroesCollectionFractured fractured = Kit.Make<HeroesCollectionFractured>("HeroesCollectionFractured", hero.transform);
		AnimatorController animations = MakeHeroAnimations();
		GameObject[] prefabs = new GameObject[HeroCount];
		HeroFractured[] pieces = new HeroFractured[HeroCount];
		for (int i = 0; i < HeroCount; i++)
		{
			prefabs[i] = MakeHeroPrefab(HeroName(i), animations);
			pieces[i] = Kit.Make<HeroFractured>(HeroName(i), fractured.transform);
			for (int j = 0; j < 3; j++)
				Kit.Make("Piece" + j, pieces[i].transform, typeof(Rigidbody)).transform.localPosition = new Vector3(0f, 0.2f * (j - 1), 0f);
		}
		Kit.Set(Heroes, "PrefabHeroes", prefabs);
		Kit.Set(fractured, "HeroesFractured", pieces);

		Kit.Set(hero, "_heroesCollection", Heroes);
		Kit.Set(hero, "_heroesFractured", fractured);
		Kit.Set(hero, "_spawner", spawner);
		Kit.Set(hero, "_heroBody", body);
		Kit.Set(hero, "_heroMoveBehaviour", mover);
		Kit.Set(hero, "_heroInputDetector", Inputs);
		Kit.Set(hero, "_heroShield", shield);
		for (int i = 1; i <= 3; i++)
			Kit.Set(hero, "_particlesDie" + i, Kit.Make<ParticleSystem>("ParticlesDie" + i, body.transform));
		return hero;
	}

	/// <summary>
	/// A hero's view: its model (material, animator) and its particles.
	/// </summary>
	private static GameObject MakeHeroPrefab(string name, AnimatorController animations)
	{
		GameObject prefab = Kit.Prefab(name, typeof(HeroView));
		GameObject model = Kit.Make("Model", prefab.transform, typeof(SkinnedMeshRenderer), typeof(Animator));
		model.GetComponent<SkinnedMeshRenderer>().sharedMaterial = Kit.Material(name);
		model.GetComponent<Animator>().runtimeAnimatorController = animations;
		Kit.Make("Particles", prefab.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>().loop = true;
		return prefab;
	}

	/// <summary>
	/// The states HeroView triggers and its behaviours listen to: idle, the idle variation and the hit.
	/// </summary>
	private static AnimatorController MakeHeroAnimations()
	{
		AnimatorController controller = new AnimatorController();
		controller.AddState("idle", 2f, loop: true).behaviours.Add(ScriptableObject.CreateInstance<HeroAnimStates>());
		controller.AddState("idleVar", 1f, "idle").behaviours.Add(ScriptableObject.CreateInstance<HeroAnimStates>());
		controller.AddState("hit", 0.5f, "idle").behaviours.Add(ScriptableObject.CreateInstance<HeroStateMachine>());
		controller.AddTransition(null, "hit", "hit");
		controller.AddTransition(null, "idleVar", "idleVar");
		return controller;
	}
}
