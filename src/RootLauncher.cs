/*
 * Boots the game and switches between menu, shop, lottery and play. Start runs Init: data
 * singletons, audio and screens first, then, when there is a recorded session and internet, a wait
 * for an interstitial ad to load, then the 3D world and the shop, after which the shop opens
 * without a back button. RestartGame rebuilds and starts the world, OpenShop/CloseShop and the
 * lottery pair hide and restore the world and current screen, and focus changes pause or resume
 * time and music.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

public class RootLauncher : MonoBehaviour
{
	public static bool isCheating { get; private set; }

	private void Start()
	{
		if (!isInit)
			StartCoroutine(Init());
	}

	private void Update()
	{
		// Escape pauses the game while the HUD is active and quits the application from any other
		// screen.
		if (!Input.GetKeyDown(KeyCode.Escape))
			return;
		HudScreen screen = _screenUI.GetScreen(ScreensUI.HudScreen) as HudScreen;
		if (screen.gameObject.activeSelf)
			screen.OnPause();
		else
			Application.Quit();
	}

	private void OnApplicationFocus(bool focusStatus)
	{
		if (!isInit)
			return;
		HudScreen screen = _screenUI.GetScreen(ScreensUI.HudScreen) as HudScreen;
		// On regaining focus the game resumes only outside the HUD and the settings and control
		// screens; the HUD is left paused, and those screens keep time frozen but bring music back.
		if (focusStatus)
		{
			_checkInternet.Check();
			if (GameScreen.currentScreen == screen)
				return;
			if (GameScreen.currentScreen == _screenUI.GetScreen(ScreensUI.SettingsScreen)
				|| GameScreen.currentScreen == _screenUI.GetScreen(ScreensUI.SelectControlScreen))
			{
				Time.timeScale = 0f;
				AudioManager.Instance.SetMusicSilences(false, 1f);
			}
			else
			{
				AudioManager.Instance.SetMusicSilences(false, 1f);
				Time.timeScale = 1f;
			}
		}
		else
		{
			// Losing focus mutes music at once and freezes time.
			AudioManager.Instance.SetMusicSilences(true, 0.0f);
			Time.timeScale = 0.0f;
		}
	}

	private IEnumerator Init()
	{
		isRestart = false;
		_checkInternet.Init();
		SimpleSingelton<BalanceData>.Instance.Init();
		SimpleSingelton<SaveDataFile>.Instance.Init();
		SimpleSingelton<StatisticDataFile>.Instance.Init();
		SimpleSingelton<StatisticDataFile>.Instance.Data.CreateSession();
		SimpleSingelton<StatisticDataFile>.Instance.Save();
		_audio.Init();
		_optimization.Init();
		_screenUI.Init();
		_screenUI.CloseScreensAll();
		_screenUI.ShowScreen(ScreensUI.LoadingScreen, null);
		// Frame yields between stages spread the start-up work so the loading screen is drawn
		// before the heavier steps.
		yield return null;
		StartAntiCheat();
		Messenger.AddListener<int>("ItemPicked", new Callback<int>(OnItemPickedAndPlay));
		yield return null;
		_gravityLottery.Init();
		SocialServices.SocialServiceBinder.InitInstance();
		_audio.Music.PlayMenuLoop();
		_audio.SetMusicSilences(false, 0f);
		yield return null;
		// The shop is held back until an interstitial ad is available or the request gives up;
		// without a session record or connection it is released at once.
		if (SimpleSingelton<StatisticDataFile>.Instance.Data.Sessions.Count > 0 && CheckInternet.IsConnectedToInternet)
		{
			ADManager.AdRecieveRequestCompleted += AdRecieveRequestCompleted;
			if (ADManager.IsAdAvailable(ADManager.ADType.Interstitial))
				AdRecieveRequestCompleted(ADManager.ADType.Interstitial, true);
			else
				ADManager.RequestAD( ADManager.ADType.Interstitial);
		}
		else
			_canShowShop = true;
		yield return StartCoroutine(_world3D.Init());
		// _canShowShop may already be true, set by the ad callback while the world was loading.
		while (!_canShowShop)
			yield return null;
		// isInit becomes true before the internet check and shop finish, so focus handling starts
		// from here.
		isInit = true;
		while (CheckInternet.IsChecking)
			yield return null;
		_shop.Init();
		while (!_shop.ShopModul.IsInited)
			yield return null;
		OpenShop(false);
		_screenUI.CloseScreensAll();
		Messenger.Broadcast("RemoveTittleScreen");
	}

	private void AdRecieveRequestCompleted(ADManager.ADType type, bool success)
	{
		// A failed load is retried while under 10 seconds since the scene loaded; after that, or
		// on success, the handler unsubscribes and frees the shop.
		if (success)
		{
			ADManager.AdRecieveRequestCompleted -= AdRecieveRequestCompleted;
			_canShowShop = true;
		}
		else if (Time.timeSinceLevelLoad < 10.0f)
			ADManager.RequestAD( ADManager.ADType.Interstitial);
		else
		{
			ADManager.AdRecieveRequestCompleted -= AdRecieveRequestCompleted;
			_canShowShop = true;
		}
	}

	private void StartAntiCheat() =>
		CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.StartDetection(OnCheatingDetected);

	public void OnCheatingDetected() => isCheating = true;

	public void RestartGame(bool isQuickStart)
	{
		// Ignores calls while a restart is in progress; StartGame clears the flag at its end.
		if (isRestart)
			return;
		isRestart = true;
		_screenUI.CloseScreensAll();
		_screenUI.ShowScreen(ScreensUI.LoadingScreen, null);
		StartCoroutine(StartGame(isQuickStart));
	}

	private IEnumerator StartGame(bool isQuickStart)
	{
		_world3D.Dispose();
		yield return null;
		yield return StartCoroutine(_world3D.Setup());
		yield return null;
		// Collects garbage after the old world is disposed and the new one is set up, before play
		// begins.
		GC.Collect();
		yield return null;
		yield return StartCoroutine(_world3D.StartGame(isQuickStart));
		_screenUI.CloseScreensAll();
		HelpContainer.isViewHelp = !isQuickStart;
		HudScreen.isNeedCounter = false;
		// The first attempt of the very first session opens the first-time screen instead of the
		// HUD.
		if (SimpleSingelton<StatisticDataFile>.Instance.Data.Sessions.Count == 1 &&
		    SimpleSingelton<StatisticDataFile>.Instance.Data.CountAttemptsInCurrentSession == 0)
			_screenUI.ShowFirstScreen();
		else
			_screenUI.ShowScreen(ScreensUI.HudScreen, null);
		if (AudioManager.Instance.Sounds.Hero.IsHeroWithoutMusic)
			AudioManager.Instance.Music.Stop();
		else
			_audio.Music.PlayMainLoop();
		_record.LvlStarted();
		isRestart = false;
	}

	/// <summary>
	/// Multi-touch is disabled while the shop is open and re-enabled by CloseShop, which reverses
	/// these steps.
	/// </summary>
	public void OpenShop(bool isEnableBack = true)
	{
		Input.multiTouchEnabled = false;
		_screenUI.CurrentWhenClose();
		_world3D.gameObject.SetActive(false);
		_screenUI.ShopLifeCycle.WhenShowScreen();
		_shop.ShopModul.Open();
		_shop.ShopHeroes.EnableAnimators(false, _heroesCollection.IndexHero);
		_shop.ShopModul.OpenAndSelectElement(_heroesCollection.IndexHero, isEnableBack);
	}

	public void CloseShop()
	{
		Input.multiTouchEnabled = true;
		_screenUI.ShopLifeCycle.WhenCloseScreen();
		_shop.ShopHeroes.EnableAnimators(true, -1);
		_shop.ShopModul.Close();
		GameScreen.currentScreen.gameObject.SetActive(true);
		_screenUI.CurrentWhenOpen();
		_world3D.gameObject.SetActive(true);
	}

	/// <summary>
	/// Like OpenShop but also hides the screen UI root, which CloseGravityLottery restores.
	/// </summary>
	public void OpenGravityLottery(bool isHero = true)
	{
		Input.multiTouchEnabled = false;
		_screenUI.CurrentWhenClose();
		_screenUI.gameObject.SetActive(false);
		_world3D.gameObject.SetActive(false);
		_screenUI.ShopLifeCycle.WhenShowScreen();
		_gravityLottery.Open(isHero);
	}

	public void CloseGravityLottery()
	{
		Input.multiTouchEnabled = true;
		_gravityLottery.Close();
		_screenUI.gameObject.SetActive(true);
		GameScreen.currentScreen.gameObject.SetActive(true);
		_screenUI.CurrentWhenOpen();
		_world3D.gameObject.SetActive(true);
	}

	public void CloseGravityLotteryAndPlay()
	{
		CloseGravityLottery();
		RestartGame(false);
	}

	/// <summary>
	/// Picking an item in the shop closes it and starts a normal run.
	/// </summary>
	private void OnItemPickedAndPlay(int indexHero)
	{
		CloseShop();
		RestartGame(false);
	}

	private void onFinishAttempt(AttemptStatInfo stat)
	{
	}

	[SerializeField] private CheckInternet _checkInternet;
	[SerializeField] private Optimization _optimization;
	[SerializeField] private World3D _world3D;
	[SerializeField] private ScreensUI _screenUI;
	[SerializeField] private ShopManager _shop;
	[SerializeField] private GravityLottery _gravityLottery;
	[SerializeField] private HeroesCollection _heroesCollection;
	[SerializeField] private AudioManager _audio;
	[SerializeField] private RecordGameObject _record;
	private bool isInit;
	private string idSession;
	private string idAttempt;
	private bool isRestart;
	private bool _canShowShop;
	private System.Collections.Generic.Dictionary<string, string> dictFinishAttempt;
}
