public class FlurryAnalEvent
{
	#region Events
	/* Finish round
	 *
	 * Hero - name skin;
	 *
	 * BulletFired - the count of fired bullets;
	 * BulletEarned - the count of earned bullets;
	 * ShieldEarned - the count of earned shields;
	 *
	 * CubesDestroyed - the count of targeted cubes;
	 * CoinsEarned - the count of earned coins;
	 *
	 * TimePlayed - time of round in second;
	 * RockCatch - the count cathing rock;
	 * Distance - dinstance which flew.
	 */
	public const string FinishAttempt = "FinishAttempt";

	/* Acquire new skin
	 *
	 * Hero - name of new skin.
	 */
	public const string Hero = "Hero";

	/* Part of FinishAttempt data
	 *
	 * BulletFired - the count of fired bullets.
	 */
	public const string BulletFired = "BulletFired";

	/* Part of FinishAttempt data
	 *
	 * BulletEarned - the count of earned bullets.
	 */
	public const string BulletEarned = "BulletEarned";

	/* Part of FinishAttempt data
	 *
	 * ShieldEarned - the count of earned shields.
	 */
	public const string ShieldEarned = "ShieldEarned";

	/* Part of FinishAttempt data
	 *
	 * CubesDestroyed - the count of targeted cubes.
	 */
	public const string CubesDestroyed = "CubesDestroyed";

	/* Part of FinishAttempt data
	 *
	 * CoinsEarned - the count of earned coins.
	 */
	public const string CoinsEarned = "CoinsEarned";

	/* Part of FinishAttempt data
	 *
	 * TimePlayed - time of round in second.
	 */
	public const string TimePlayed = "TimePlayed";

	/* Part of FinishAttempt data
	 *
	 * Distance - dinstance which flew
	 */
	public const string Distance = "Distance";

	/* Buy new skin
	 *
	 * Hero - name of new skin.
	 */
	public const string HeroBought = "HeroBought";

	/* Get coins in 3x
	 */
	public const string TrippleCoins = "TrippleCoins";

	/* Get new record result 
	 */
	public const string BestScore = "BestScore";

	/* Win hero in lottery (from random or last hero).
	 *
	 * Hero - name of new skin.
	 */
	public const string WinHeroInLottery = "WinHeroInLottery";

	public const string ViewedAdForCoins = "ViewedAdForCoins";
	public const string ViewedAdForHyperJump = "ViewedAdForHyperJump";

	public const string TookGift = "TookGift";
	#endregion
}
