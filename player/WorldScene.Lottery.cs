// Part of the player: the World scene's hero and gift lottery: its camera, a ring of cubes around the core
// (PokemonOpen's trigger), the winds and the pull that hold the ring, the prize views and the lottery's UI.
using CircularGravityForce;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public static partial class WorldScene
{
	private const int LotteryCubeCount = 6;

	public static void BuildLottery()
	{
		Lottery = Kit.Make<GravityLottery>("GravityLottery");
		Transform root = Lottery.transform;
		Kit.Make("LotteryCamera", root, typeof(Camera)).tag = "MainCamera";

		GameObject core = Kit.Make("LotteryCore", root, typeof(GravityCoreView), typeof(PokemonOpen), typeof(BoxCollider), typeof(DragRigidbody), typeof(CircularGravity));
		core.transform.localPosition = new Vector3(0f, 0f, 10f);
		core.layer = 2;
		core.GetComponent<BoxCollider>().isTrigger = true;
		core.GetComponent<BoxCollider>().size = Vector3.one * 1.5f;
		core.GetComponent<CircularGravity>().ForcePower = 20f;
		core.GetComponent<CircularGravity>().Size = 8f;

		Lottery.samsaraForces = Kit.Make("Samsara", core.transform, typeof(CircularGravity));
		Lottery.samsaraForces.GetComponent<CircularGravity>().ForcePower = -4f;
		Lottery.samsaraForces.GetComponent<CircularGravity>().Size = 8f;
		Lottery.wind1 = MakeWind("Wind1", core.transform);
		Lottery.wind2 = MakeWind("Wind2", core.transform);

		Lottery.matCube = Kit.Material("LotteryCube");
		Lottery.textureSurprise = new Texture2D(4, 4) { name = "Surprise" };
		Lottery.textureGift = new Texture2D(4, 4) { name = "Gift" };
		Lottery.pokemonCubes = Kit.Make<PokemonCubes>("PokemonCubes", root);
		for (int i = 0; i < LotteryCubeCount; i++)
		{
			GameObject cube = Kit.Make("LotteryCube" + (i + 1), Lottery.pokemonCubes.transform, typeof(Rigidbody), typeof(BoxCollider), typeof(MeshRenderer), typeof(PokemonCub));
			float angle = i * 2f * Mathf.PI / LotteryCubeCount;
			cube.transform.localPosition = new Vector3(3f * Mathf.Cos(angle), 3f * Mathf.Sin(angle), 10f);
			cube.layer = 20;
			Rigidbody body = cube.GetComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
			body.drag = 2f;
			cube.GetComponent<MeshRenderer>().sharedMaterial = Lottery.matCube;
		}

		Transform ui = Kit.UI("LotteryUI", root).transform;
		Lottery.backBtn = Kit.Button("LotteryBackBtn", ui, Root.CloseGravityLottery).gameObject;
		Lottery.okBtn = Kit.Button("LotteryOkBtn", ui, Root.CloseGravityLottery).gameObject;
		Lottery.playBtn = Kit.Button("LotteryPlayBtn", ui, () =>
		{
			Lottery.PlayThisHero();
			Root.CloseGravityLotteryAndPlay();
		}).gameObject;
		Lottery.help = Kit.UI("LotteryHelp", ui);
		Lottery.heroName = Kit.Text("LotteryHeroName", ui).gameObject;
		Lottery.coinsName = Kit.Text("LotteryCoins", ui).gameObject;
		Lottery.heroDescTxt = Kit.Text("LotteryHeroDesc", ui);
		Lottery.shop = Shop.ShopModul;
		Lottery.heroesShop = MakeHeroViews("LotteryHeroes", root);

		PokemonOpen open = core.GetComponent<PokemonOpen>();
		Lottery.logicOpen = open;
		open.sunPortal = Kit.Make<Light>("Sun", core.transform);
		open.SunColorFirst = open.SunColorEnter = Color.white;
		open.SunGiftColorFirst = open.SunGiftColorEnter = Color.yellow;
		open.gravityCoreView = core.GetComponent<GravityCoreView>();
		open.samsara = Lottery.samsaraForces;
		open.surpriseHero = MakeSurprise("SurpriseHero", core.transform);
		open.surpriseCoins = MakeSurprise("SurpriseCoins", core.transform);
		open.jointDrag = core.GetComponent<DragRigidbody>();
		open.explosion = core.GetComponent<CircularGravity>();
		open.partsExplosion = MakeParticles("ExplosionParts", core.transform);
		open.help = Lottery.help;
		open.finishPosition = Kit.Make("Finish", core.transform).transform;
		open.finishPosition.localPosition = new Vector3(0f, 0f, 2f);
		open.moveSpeed = 5f;
		open.rotateSpeed = 0.02f;
		Lottery.Hero = Kit.Make("Hero", open.surpriseHero.transform);

		GravityCoreView view = core.GetComponent<GravityCoreView>();
		Lottery.coreView = view;
		view.pokemonCubes = Lottery.pokemonCubes;
		view.Glow = Kit.Make("Glow", core.transform, typeof(MeshRenderer));
		view.Glow.GetComponent<MeshRenderer>().sharedMaterial = Kit.Material("Glow");
		view.Glow1 = Kit.Make("Glow1", core.transform);
		view.Spiral = Kit.Make("Spiral", core.transform);
		view.PartsShell = MakeParticles("PartsShell", core.transform).gameObject;
		view.AmbientParts = MakeParticles("AmbientParts", core.transform).gameObject;
		view.AmbientPartsBurst = MakeParticles("AmbientPartsBurst", core.transform).gameObject;
		view.TimeExplosion = 1f;
		view.TimeHide = 0.5f;
		view.GlowColor = view.GlowColorEnter = view.ExplosionColor = Color.white;
		view.GlowGiftColor = view.GlowGiftColorEnter = Color.yellow;
		view.BackFirstColor = Color.black;
		view.BackAfterColor = Color.white;
		view.BackMaterial = Kit.Material("LotteryBack");
		view.playBtn = Lottery.playBtn;
		view.backBtn = Lottery.backBtn;
		view.okBtn = Lottery.okBtn;
		view.heroName = Lottery.heroName;
		view.heroDesc = Lottery.heroDescTxt.gameObject;
		view.coinsName = Lottery.coinsName;
	}

	/// <summary>
	/// A wind: its blast, a field that pushes the cubes out from the core.
	/// </summary>
	private static WindStart MakeWind(string name, Transform parent)
	{
		WindStart wind = Kit.Make<WindStart>(name, parent);
		wind.TimeBlow = 1f;
		wind.MinForce = 2f;
		wind.MaxForce = 4f;
		Kit.Make<CircularGravity>("Blast", wind.transform).Size = 8f;
		return wind;
	}

	/// <summary>
	/// A prize view, opened and closed by its animator's triggers.
	/// </summary>
	private static GameObject MakeSurprise(string name, Transform parent)
	{
		GameObject surprise = Kit.Make(name, parent, typeof(Animator));
		AnimatorController controller = new AnimatorController();
		controller.AddState("Hidden");
		controller.AddState("Open");
		controller.AddState("Close");
		controller.AddTransition(null, "Open", "Open");
		controller.AddTransition(null, "Close", "Close");
		surprise.GetComponent<Animator>().runtimeAnimatorController = controller;
		return surprise;
	}
}
