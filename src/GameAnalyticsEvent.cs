/// <summary>
/// Names used as analytics event identifiers and currency labels, grouped for heroes, controls,
/// round and lottery items, ad views, currencies and settings. Most are const. The lottery, ad-view
/// and Share entries are static fields instead, so they can be reassigned at runtime and cannot be
/// used where a constant is required, such as switch labels.
/// </summary>
public class GameAnalyticsEvent
{
    public const string Heroes = "Heroes";
    public const string Control = "Control";

    public const string RoundItem = "RoundItem";

    public const string LotteryItem = "LotteryItem";
    public static string LotteryHero = "LotteryHero";
    public static string LotteryLoss = "Loss";
    public static string LotteryWin = "Win";

    public static string ViewedAdForGold = "ViewedAd:Coins";
    public static string ViewedAdForHyperJump = "ViewedAd:HyperJump";
    public static string ViewedAdForTriple = "ViewedAd:TripleCoins";

    public const string ViewAdItem = "ViewAdItem";
    public const string ViewAdId = "ViewAdId";
    public const string LotteryId = "LotteryId";
    public const string RoundId = "RoundId";

    public const string CoinsCurrencie = "Coin";
    public const string ShieldCurrencie = "Shield";
    public const string FireballCurrencie = "Fireball";
    public const string CubDestroyedCurrencie = "CubDestroyed";

    public const string HyperJump = "HyperJump";

    public const string Device = "Device";
    public const string Sound = "Sound";

    public const string BestScore = "BestScore";

    public static object Share = "Share";
}
