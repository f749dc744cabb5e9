// Part of the player (the stand-in for the Unity player): the World scene, built in code. Each part of
// the scene is made in its own file (WorldScene.*.cs); this one makes the root and joins the parts.
using UnityEngine;

/// <summary>
/// The World scene: what RootLauncher and its parts read, with blank placeholders for art.
/// </summary>
public static partial class WorldScene
{
	public static RootLauncher Root;
	public static CheckInternet CheckInternet;
	public static Optimization Optimization;
	public static World3D World;
	public static HeroesCollection Heroes;
	public static BaseDataLevel Level;
	public static HeroInputDetector Inputs;
	public static Camera MainCamera;
	public static AudioManager Audio;
	public static ShopManager Shop;
	public static GravityLottery Lottery;
	public static ScreensUI Screens;
	public static RecordGameObject Record;

	/// <summary>
	/// The heroes' names, by ID, as the shop's catalog has them.
	/// </summary>
	public static string HeroName(int id) => global::Shop.ItemList.GetInfoForItemWithID(id).Name;

	public const int HeroCount = 11;

	public static void Build()
	{
		Root = Kit.Make<RootLauncher>("RootLauncher");
		CheckInternet = Kit.Make<CheckInternet>("CheckInternet");
		Optimization = Kit.Make<Optimization>("Optimization");
		BuildAudio();
		BuildWorld();
		BuildShop();
		BuildLottery();
		BuildUI();
		Kit.Set(Root, "_checkInternet", CheckInternet);
		Kit.Set(Root, "_optimization", Optimization);
		Kit.Set(Root, "_world3D", World);
		Kit.Set(Root, "_screenUI", Screens);
		Kit.Set(Root, "_shop", Shop);
		Kit.Set(Root, "_gravityLottery", Lottery);
		Kit.Set(Root, "_heroesCollection", Heroes);
		Kit.Set(Root, "_audio", Audio);
		Kit.Set(Root, "_record", Record);
	}
}
