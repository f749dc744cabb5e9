/// <summary>
/// Names the string keys used for messenger events, so that senders and listeners share one
/// spelling. Listeners match keys by exact value, as `ColorWorld` does when it subscribes to
/// `OnChangeCountRoads` with an int argument. Most keys are `const` and fixed at compile time.
/// `ViewTittleScreen` and `OnChangeDistance` are static fields and can be reassigned at runtime.
/// Some values differ from their field names, such as `RestartCurrentLevel` with
/// "OnRestartCurrentLevel" and `onPlayGameBtn` with "onPlayBtn", so search by value when tracing an
/// event.
/// </summary>
public class GameEvents
{
	public const string RemoveTittleScreen = "RemoveTittleScreen";
	public static string ViewTittleScreen = "ViewTittleScreen";

	public const string RestartCurrentLevel = "OnRestartCurrentLevel";

	public const string RoundStart = "RoundStart";
	public const string RoundFinish = "RoundFinish";

	public static string OnChangeDistance = "OnChangeDistance";

	public const string SetEnabledInputOfHero = "SetEnabledInputOfHero";
	public const string OnChangeSpeedHero = "OnChangeSpeedHero";

	public const string OnHeroDiedPosition = "OnHeroDiedPosition";
	public const string OnHeroDiedStats = "OnHeroDiedStats";

	public const string OnReplayKitRecordStop = "OnReplayKitRecordStop";

	public const string OnChangeCountRoadsAndOffsetY = "OnChangeCountRoadsAndOffsetY";
	public const string OnChangeCountRoads = "OnChangeCountRoads";

	public const string OnChangeCountCoins = "OnChangeCountCoins";
	public const string OnIncreaseCountCoins = "OnIncreaseCountCoins";

	public const string OnChangeCountBullets = "OnChangeCountBullets";

	public const string OnShieldFinish = "ShieldFinish";

	public const string ShakeCamera = "ShakeCamera";

	public const string OnHitFire = "OnHitFire";

	public const string OnHitMove = "OnHitMove";

	public const string PressUp = "PressUp";
	public const string PressDown = "PressDown";
	public const string PressFire = "PressFire";
	public const string PressSmartDown = "PressSmartDown";
	public const string PressSmartUp = "PressSmartUp";

	public const string OnMoveFollowTouch = "OnMoveFollowTouch";

	public const string onPlayGameBtn = "onPlayBtn";
	public const string OnChangeControlInMenu = "OnChangeControl";

	public const string ShowScreen = "ShowScreen";
	public const string CloseAllScreen = "CloseAllScreen";

	public const string HeroSelect = "HeroSelect";

	public const string ShowRate = "ShowRate";
}
