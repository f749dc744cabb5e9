/*
 * Inspector-assigned references to the game's sounds (hero, pickups, shooting, death, shop and
 * lottery), grouped in one LifeCycleContainer so other code reaches them through a single object.
 */
using UnityEngine;


public class SoundsController : LifeCycleContainer
{
	public HeroSound Hero;

	public Sound CoinTake;
	public Sound CubCrash;

	public Sound ShieldTake;
	public Sound ShieldEnd;

	public Sound Shoot;
	public Sound ShootCub;
	public Sound ShootSnow;
	public Sound ShootEmpty;
	public Sound ShootTake;

	public Sound Turning;
	public Sound Death;

	public Sound ShopBuy;

	public Sound LotteryCubesCollided;
	public Sound LotteryFinishCoins;
	public Sound LotteryFinishHero;
	public Sound LotteryStart;
}
