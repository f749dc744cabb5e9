/*
 * Central place for game-balance tuning. It holds compile-time constants for the economy, popups,
 * power-ups and hero speed, plus readonly tuning structs built in the constructor. The constructor
 * reads Camera.main, so the singleton must be created once a main camera exists. Camera offsets
 * are chosen once from the screen aspect and are not updated later.
 */
using UnityEngine;

/// <remarks>
/// Класс с настройками баланса игры (видимость и физика игрока, сложность и пр.) 
/// </remarks>
public class BalanceData: SimpleSingelton<BalanceData>
{	
	public const string Version = "1.3.1";

	public const string IdItunesApp = "YOUR_ITUNES_APP_ID";
	public const string UrlShareResult = "https://play.google.com/store/apps/details?id=com.example.game";

	public const string FlurryAnalyticsKey = "YOUR_FLURRY_API_KEY";

	public const string HeyzapAdsId = "YOUR_HEYZAP_PUBLISHER_ID";
    
	public const string keyAndroidApp = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

	public const int CostLottery = 100;
	public const int EarnCoinsAd = 20;
	public const int EarnHyperJumpAd = 5;

	public const int EarnMinCoinsGift = 50;
	public const int EarnMaxCoinsGift = 120;

	/// <summary>
	/// Six hours expressed in minutes: 60 * 6 = 360.
	/// </summary>
	public const int TimeToNextGiftInMin = 60 * 6;

	public const int SharePopupDistance = 150;

	public const int RatePopupCountHero = 4;
	public const int RatePopupDistance = 300;
	public const int RateCountTotalAttempts = 20;

	public const int LotterySpinCountForNewHero = 2;
	public const int LotteryBadTrySequenceForNewHero = 3;

	// Shield
	public const float DurationShield = 3f;

	//HyperJump
	public const float DurationShieldHyperJump = 4.25f;
	public const float DistanceNecessary100 = 250f;
	public const float DistanceNecessary200 = 500f;
	public const float DistanceNecessary300 = 800f;

	public const float TimeFinishQuickStart = 1f;
	public const float TimeExitQuickStart = 1f;
	public const float FinishSpeedQuickStart = 2f;
	public const float TimeShieldWait = 0.2f;

	// Hero
	public const float MinSpeedHeroX = 4f;
	// Multiplier
	public const int DoubleCoinsNeed = 10;

	public readonly InputDetectorInfo InputDetector;

	public readonly HeroBodyInfo HeroBody;
	public readonly CameraFollowerInfo CameraFollower;	
	
	public BalanceData()
	{
		InputDetector = new InputDetectorInfo(0.06f, 0.06f);
		// Arguments in order are drag distance 0.7, road deflection 0.01, speed (4, 10), quick
		// speed (25, 10), start X -18, at most 6 bullets, and drag when dead 0.9.
		HeroBody = new HeroBodyInfo(0.7f, 0.01f, new Vector2(4f, 10f), new Vector2(25f, 10f), -18f, 6, 0.9f);

		// Narrower screens, such as 4:3 with an aspect of about 1.33, take the first set with
		// camera Z from -3.1 to -5.1. A 16:9 screen at about 1.78 takes the second set, from -2.5
		// to -4.5, with a larger shake amount. Each set has four entries, as many as
		// StageElementOfRoundInfo.ArrayValueRoads.
		if (Camera.main.aspect < 1.4f)
		{
			CameraFollower = new CameraFollowerInfo(0.03f, 1.5f, 0.5f, new[]
				                                                          {
					new Vector3(2, 0, -3.1f),
					new Vector3(2, 0, -3.6f),
					new Vector3(2, 0, -4.6f),
					new Vector3(2, 0, -5.1f)
				});
		}
		else
		{
		    CameraFollower = new CameraFollowerInfo(0.05f, 1.5f, 0.5f, new[]
		        {
		            new Vector3(2, 0, -2.5f),
		            new Vector3(2, 0, -3f),
		            new Vector3(2, 0, -4.0f),
		            new Vector3(2, 0, -4.5f)
		        });
		}
	}

	public void Init()
	{

	}

}
