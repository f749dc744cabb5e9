// Part of the player: the World scene's hero shop: ShopManager with the shop screen (scroll grid, cell
// prefab, title, counter, play and back buttons) and its hero views, one per hero of the shop's catalog.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class WorldScene
{
	public static void BuildShop()
	{
		Shop = Kit.Make<ShopManager>("ShopManager");
		global::Shop.Shop shop = Kit.UI("Shop", Shop.transform, typeof(global::Shop.Shop), typeof(GraphicRaycaster)).GetComponent<global::Shop.Shop>();

		global::Shop.ScrollGrid grid = Kit.UI("ShopGrid", shop.transform, typeof(ScrollRect), typeof(global::Shop.ScrollGrid)).GetComponent<global::Shop.ScrollGrid>();
		((RectTransform)grid.transform).sizeDelta = new Vector2(0f, 720f);
		Kit.Set(grid, "CameraMain", MainCamera);
		Kit.Set(grid, "_elementsOnScreen", 3);
		Kit.Set(grid, "_contentElementTransform", (RectTransform)MakeShopCell().transform);

		Button play = Kit.Button("ShopPlayBtn", shop.transform, shop.PlayButtonPressed);
		List<global::Shop.Shop.ItemInfo> items = new List<global::Shop.Shop.ItemInfo>();
		for (int i = 0; i < HeroCount; i++)
			items.Add(new global::Shop.Shop.ItemInfo(i, HeroName(i), HeroName(i).Replace(" ", "").ToLower() + "_madaces"));
		Kit.Set(shop, "_scrollGrid", grid);
		Kit.Set(shop, "_title", Kit.Text("ShopTitle", shop.transform));
		Kit.Set(shop, "_counter", Kit.Text("ShopCounter", shop.transform));
		Kit.Set(shop, "_iapButton", play);
		Kit.Set(shop, "_iapButtonText", Kit.Text("ShopPlayText", play.transform));
		Kit.Set(shop, "_iapButtonLoading", Kit.Hidden("ShopPlayLoading", play.transform));
		Kit.Set(shop, "_iapButtonErrorConnection", Kit.Image("ShopPlayError", play.transform));
		Kit.Set(shop, "_backButton", Kit.Button("ShopBackBtn", shop.transform, Root.CloseShop));
		Kit.Set(shop, "_raycaster", shop.GetComponent<GraphicRaycaster>());
		Kit.Set(shop, "_particles", MakeParticles("ShopParticles", shop.transform));
		Kit.Set(shop, "_itemsInfo", items);
		Shop.ShopModul = shop;
		Shop.ShopHeroes = MakeHeroViews("ShopHeroes", Shop.transform);
	}

	/// <summary>
	/// The grid's cell prefab: a hero container and the highlight animator.
	/// </summary>
	private static GameObject MakeShopCell()
	{
		GameObject cell = Kit.UI("ShopCell", null, typeof(global::Shop.ScrollGridCell), typeof(Animator));
		AnimatorController controller = new AnimatorController();
		controller.AddState("Idle");
		controller.AddState("HighlightingHero");
		controller.AddTransition(null, "HighlightingHero", boolName: "highlighted", boolValue: true);
		controller.AddTransition(null, "Idle", boolName: "highlighted", boolValue: false);
		cell.GetComponent<Animator>().runtimeAnimatorController = controller;
		global::Shop.ScrollGridCell script = cell.GetComponent<global::Shop.ScrollGridCell>();
		Kit.Set(script, "_heroContainer", Kit.Make("HeroContainer", cell.transform));
		Kit.Set(script, "_heroContainerNormalScale", Vector3.one);
		Kit.Set(script, "_highlightAnimationController", cell.GetComponent<Animator>());
		return Host.MakePrefab(cell);
	}

	/// <summary>
	/// A HeroesShop with one hero view per hero: HeroViewShop over a body with its own material and animator.
	/// </summary>
	private static HeroesShop MakeHeroViews(string name, Transform parent)
	{
		HeroesShop heroes = Kit.Make<HeroesShop>(name, parent);
		heroes.Heroes = new GameObject[HeroCount];
		for (int i = 0; i < HeroCount; i++)
		{
			heroes.Heroes[i] = Kit.Make(HeroName(i), heroes.transform, typeof(HeroViewShop));
			GameObject body = Kit.Make("Body", heroes.Heroes[i].transform, typeof(SkinnedMeshRenderer), typeof(Animator));
			body.GetComponent<SkinnedMeshRenderer>().sharedMaterial = Kit.Material(HeroName(i));
		}
		return heroes;
	}

	private static ParticleSystem MakeParticles(string name, Transform parent)
	{
		ParticleSystem particles = Kit.Make<ParticleSystem>(name, parent);
		particles.playOnAwake = false;
		return particles;
	}
}
