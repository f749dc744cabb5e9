// Part of the player: the World scene's UI: the ScreensUI canvas with its screens (loading, HUD, control
// choice, settings, retry, best result, triple coins), the shop's life-cycle container and the
// replay recorder's buttons. Every screen is active as saved, so that Init finds its children; RootLauncher
// closes them all at boot.
using UnityEngine;
using UnityEngine.UI;

public static partial class WorldScene
{
	public static void BuildUI()
	{
		Screens = Kit.UI("ScreensUI", null, typeof(Canvas), typeof(ScreensUI)).GetComponent<ScreensUI>();
		((RectTransform)Screens.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
		Transform canvas = Screens.transform;

		T NewScreen<T>(string name) where T : GameScreen => Kit.UI(name, canvas, typeof(T)).GetComponent<T>();

		T Label<T>(string name, Transform parent) where T : Component
		{
			Text text = Kit.Text(name, parent);
			T script = text.gameObject.AddComponent<T>();
			Kit.Set(script, "TextField", text);
			return script;
		}

		Animator Animated(GameObject go, AnimatorController controller)
		{
			Animator animator = go.AddComponent<Animator>();
			animator.runtimeAnimatorController = controller;
			return animator;
		}

		// Loading screen: title picture, spinner, version.
		LoadingScreen loading = NewScreen<LoadingScreen>(ScreensUI.LoadingScreen);
		loading.tittleImg = Kit.Image("TittleImg", loading.transform);
		loading.loading = Kit.UI("Loading", loading.transform, typeof(Image), typeof(LoadingEffect));
		loading.version = Kit.Text("Version", loading.transform);

		// HUD: counters, fireballs (six slots, the balance's MaxBullets), control hints, countdown, touch
		// highlights, pause and record buttons.
		HudScreen hud = NewScreen<HudScreen>(ScreensUI.HudScreen);
		Label<CoinsCounter>("HudCoins", hud.transform);
		Label<DistanceCounter>("Distance", hud.transform);
		Label<BestText>("HudBest", hud.transform);
		BulletFullCounter bullets = Kit.UI("Bullets", hud.transform, typeof(BulletFullCounter)).GetComponent<BulletFullCounter>();
		bullets.HaveBullet = Kit.Sprite("HaveBullet");
		bullets.EmptyBullet = Kit.Sprite("EmptyBullet");
		for (int i = 0; i < 6; i++)
			Kit.UI("Bullet" + (i + 1), bullets.transform, typeof(Image), typeof(BulletIcon)).GetComponent<Image>().sprite = bullets.EmptyBullet;
		FireIcon fire = Kit.UI("FireIcon", hud.transform, typeof(Image), typeof(FireIcon)).GetComponent<FireIcon>();
		fire.Inputor = Inputs;
		fire.StepEasing = 0.05f;
		fire.HelpWaitView = 1f;
		fire.ReminderWaitTime = 1f;

		HelpContainer help = Kit.UI("HelpContainer", hud.transform, typeof(HelpContainer)).GetComponent<HelpContainer>();
		help.baseDataLevel = Level;
		help.Input = Inputs;
		help.Swipe = Kit.UI("SwipeHelp", help.transform, typeof(SwipeHelpGroup)).GetComponent<SwipeHelpGroup>();
		Kit.Image("SwipeHint", help.Swipe.transform);
		TapHelpGroup tapHelp = Kit.UI("TapHelp", help.transform, typeof(TapHelpGroup)).GetComponent<TapHelpGroup>();
		Kit.Image("TapHint", tapHelp.transform);
		tapHelp.btn = Kit.Image("TapFireHint", tapHelp.transform).gameObject;
		help.Tap = tapHelp;
		GamepadHelpGroup padHelp = Kit.UI("GamepadHelp", help.transform, typeof(GamepadHelpGroup)).GetComponent<GamepadHelpGroup>();
		Kit.UI("PadUp", padHelp.transform, typeof(Image), typeof(PressGamepadUp));
		Kit.UI("PadDown", padHelp.transform, typeof(Image), typeof(PressGamepadDown));
		padHelp.btn = Kit.UI("PadFireHint", padHelp.transform, typeof(Image), typeof(AnimationPadFire)).GetComponent<AnimationPadFire>();
		help.Gamepad = padHelp;

		// The countdown after a pause runs on unscaled time (time may be stopped) and ends with OnFinishedStart.
		AnimatorController countdown = new AnimatorController();
		countdown.AddState("StartCounterIdle");
		countdown.AddState("StartCounterShow", 3f, "StartCounterIdle", nameof(StartCounter.OnFinishedStart));
		countdown.AddTransition(null, "StartCounterIdle", "close");
		countdown.AddTransition(null, "StartCounterShow", "show");
		GameObject counter = Kit.UI("StartCounter", hud.transform);
		Animated(counter, countdown).updateMode = AnimatorUpdateMode.UnscaledTime;
		counter.AddComponent<StartCounter>();

		Kit.UI("PressUp", hud.transform, typeof(Image), typeof(PressUp));
		Kit.UI("PressDown", hud.transform, typeof(Image), typeof(PressDown));
		Kit.UI("PressFire", hud.transform, typeof(Image), typeof(PressFire));
		Kit.UI("PressSmartUp", hud.transform, typeof(Image), typeof(PressSmartUp));
		Kit.UI("PressSmartDown", hud.transform, typeof(Image), typeof(PressSmartDown));
		Kit.Button("PauseBtn", hud.transform, hud.OnPause);
		Button hudRec = Kit.Button("HudRecBtn", hud.transform, hud.OnRecToggle);

		// Control choice: the three highlighted schemes, the two others, back (or play on the first run).
		SelectControllScreen controls = NewScreen<SelectControllScreen>(ScreensUI.SelectControlScreen);
		ControlBtn Control(string name, System.Action onClick)
		{
			Button button = Kit.Button(name, controls.transform, onClick);
			Kit.Image("Back", button.transform);
			Kit.Image("Icon", button.transform);
			return button.gameObject.AddComponent<ControlBtn>();
		}
		controls.inputer = Inputs;
		controls.swipeBtn = Control("SwipeBtn", controls.OnChangeControlToSwipe);
		controls.tapBtn = Control("TapBtn", controls.OnChangeControlToTap);
		controls.gamepad = Control("GamepadBtn", controls.OnChangeControlGamepad);
		Kit.Button("SmartTapBtn", controls.transform, controls.OnChangeControlToSmartTap);
		Kit.Button("FollowTouchBtn", controls.transform, controls.OnChangeControlToFollowTouch);
		controls.backBtn = Kit.Button("ControlsBackBtn", controls.transform, controls.OnOk).gameObject;
		controls.playBtn = Kit.Button("ControlsPlayBtn", controls.transform, controls.OnOk).gameObject;

		// Settings (also the pause screen), a MainMenuScreen: the graphics quality screen as a part of it, a
		// toggle per level, applied at once and saved when the settings close; controls; back.
		MainMenuScreen settings = NewScreen<MainMenuScreen>(ScreensUI.SettingsScreen);
		GraphicsQualityScreen quality = Kit.UI(ScreensUI.GraphicsQualityScreen, settings.transform, typeof(GraphicsQualityScreen), typeof(ToggleGroup)).GetComponent<GraphicsQualityScreen>();
		Kit.Set(quality, "optimization", Optimization);
		foreach (Optimization.QualityGraphicsLevel level in System.Enum.GetValues(typeof(Optimization.QualityGraphicsLevel)))
		{
			Button button = Kit.Button(level + "QualityBtn", quality.transform, null);
			Toggle toggle = button.gameObject.AddComponent<Toggle>();
			GraphicsBtn graphics = button.gameObject.AddComponent<GraphicsBtn>();
			Kit.Set(graphics, "option", level);
			Kit.Text("Label", button.transform);
			toggle.group = quality.GetComponent<ToggleGroup>();
			button.onClick.AddListener(() =>
			{
				toggle.isOn = true;
				graphics.OnClick();
			});
		}
		Kit.Button("ControlsBtn", settings.transform, settings.OnControls);
		Kit.Button("SettingsBackBtn", settings.transform, () => settings.Close(true));

		// Retry screen: best, last distance, coins, the play buttons, the centre offer, the gift timer and the
		// other buttons. ClosingScreen waits for RetryScreenClose or a play button back in its Init state.
		RetryScreen retry = NewScreen<RetryScreen>(ScreensUI.RetryScreen);
		AnimatorController retryStates = new AnimatorController();
		retryStates.AddState("RetryScreenInit");
		retryStates.AddState("RetryScreenOpen", 0.5f);
		retryStates.AddState("RetryScreenOpenSpecial", 0.5f);
		retryStates.AddState("RetryScreenClose", 0.3f);
		retryStates.AddTransition(null, "RetryScreenOpen", "Open");
		retryStates.AddTransition(null, "RetryScreenOpenSpecial", "OpenSpecial");
		retryStates.AddTransition(null, "RetryScreenClose", "Close");
		Animated(retry.gameObject, retryStates);
		Kit.Set(retry, "baseDataLevel", Level);
		Kit.Set(retry, "backImg", Kit.Image("RetryBack", retry.transform));
		Label<BestText>("RetryBest", retry.transform);
		Label<RecordText>("LastDistance", retry.transform);
		Label<CoinsCounter>("RetryCoins", retry.transform);

		PlayBtn play = Kit.UI("PlayBtn", retry.transform, typeof(PlayBtn)).GetComponent<PlayBtn>();
		Animator PlayButton(string name, string state, System.Action onClick)
		{
			AnimatorController states = new AnimatorController();
			states.AddState(state + "Init");
			states.AddState(state + "Open", 0.3f);
			states.AddState(state + "Close", 0.3f, state + "Init");
			states.AddTransition(null, state + "Open", "Open");
			states.AddTransition(null, state + "Close", "Close");
			return Animated(Kit.Button(name, play.transform, onClick).gameObject, states);
		}
		play.root = Root;
		play.retryBtnAnimator = PlayButton("RetryBtn", "PlaybtnRetry", play.OnRetry);
		play.retryBtn = play.retryBtnAnimator.gameObject;
		play.quickBtnAnimator = PlayButton("QuickStartBtn", "PlaybtnQuickStart", play.OnQuickStart);
		play.quickBtn = play.quickBtnAnimator.gameObject;
		play.quickTxt = Kit.Text("QuickStartCount", play.quickBtn.transform);
		Kit.Set(retry, "playBtn", play);

		CenterPopBtn center = Kit.UI("CenterPopBtn", retry.transform, typeof(CenterPopBtn)).GetComponent<CenterPopBtn>();
		void Offer(string field, string name, System.Action onClick)
		{
			Button button = Kit.Button(name, center.transform, onClick);
			button.gameObject.AddComponent<CanvasGroup>();
			Kit.Image("Back", button.transform);
			Kit.Text("Label", button.transform);
			button.gameObject.AddComponent<CanvasGroupsInvisibleOnEnable>();
			Kit.Set(center, field, button.gameObject);
		}
		Offer("adMoneyCenterBtn", "AdCoinsBtn", center.ShowAdForGold);
		Offer("giftCenterBtn", "GiftBtn", () => retry.OpenLottery(false));
		Offer("lotteryCenterButton", "LotteryBtn", () => retry.OpenLottery(true));
		Offer("adQuickCenterBtn", "AdQuickStartBtn", center.ShowAdForQuickStart);
		Offer("rateCenterBtn", "RateBtn", center.OnRateClick);
		Kit.Set(center, "heroesCollection", Heroes);
		Kit.Set(center, "playBtn", play);
		Kit.Set(retry, "centerPopBtn", center);

		GiftTimer gift = Kit.UI("GiftTimer", retry.transform, typeof(GiftTimer)).GetComponent<GiftTimer>();
		gift.centerPopBtn = center;
		Kit.Text("GiftTime", gift.transform);

		Kit.Button("LeaderboardBtn", retry.transform, retry.onShowLeaderboard);
		Kit.Button("AchievementsBtn", retry.transform, retry.onShowAchievments);
		Kit.Button("ShopBtn", retry.transform, retry.OpenHeroesShop);
		Kit.Button("SettingsBtn", retry.transform, retry.OnSettings);
		Kit.Button("TopScoreBtn", retry.transform, retry.onSharePopUp);

		// Best result: the best distance over the hero's picture; share or OK go on to the retry screen.
		BestResultScreen best = NewScreen<BestResultScreen>(ScreensUI.BestResultScreen);
		best.heroImage = Kit.Image("HeroImage", best.transform);
		best.scoreBest = Kit.Text("ScoreBest", best.transform);
		best.heroesCollection = Heroes;
		best.shop = Shop.ShopModul;
		best.textNewScore = Kit.Text("NewScoreText", best.transform, "NEW BEST").gameObject;
		best.textTopScore = Kit.Text("TopScoreText", best.transform, "TOP SCORE").gameObject;
		Kit.Set(best, "backImg", Kit.Image("BestBack", best.transform));
		Kit.Button("ShareBtn", best.transform, best.onShare);
		Kit.Button("BestOkBtn", best.transform, best.onOk);
		Kit.Button("RetryShareBtn", retry.transform, best.onShareFromRetry);

		// Triple coins: the run's coins, an ad for three times as many, or on to the retry screen.
		DoubleCoinsScreen coins = NewScreen<DoubleCoinsScreen>(ScreensUI.DoubleCoinsScreen);
		Kit.Set(coins, "textCoins", Kit.Text("TripleCoins", coins.transform));
		Kit.Set(coins, "backImg", Kit.Image("CoinsBack", coins.transform));
		Kit.Button("TripleCoinsBtn", coins.transform, coins.ShowAdForGold);
		Kit.Button("NoThanksBtn", coins.transform, coins.OpenNextScreen);

		Kit.Set(Screens, "Screens", new GameScreen[] { loading, hud, controls, settings, retry, best, coins });

		// Shown with the shop and the lottery: the coins.
		Screens.ShopLifeCycle = Kit.UI("ShopLifeCycle", Shop.ShopModul.transform, typeof(LifeCycleContainer)).GetComponent<LifeCycleContainer>();
		Label<CoinsCounter>("ShopCoins", Screens.ShopLifeCycle.transform);

		// Replay recorder: its record and last-record buttons (hidden at Start, recording being disabled).
		Record = Kit.UI("RecordGameObject", canvas, typeof(Animator), typeof(RecordGameObject)).GetComponent<RecordGameObject>();
		Button recToggle = Kit.Button("RecToggleBtn", Record.transform, Record.OnRecToggle);
		Kit.Set(recToggle.gameObject.AddComponent<RecordButton>(), "_replayKit", Record);
		Kit.Set(Record, "_recButtons", new[] { hudRec, recToggle });
		Kit.Set(Record, "_displayLastRecButtons", new[] { Kit.Button("LastRecBtn", Record.transform, Record.OnDisplayLastRecord) });
		Kit.Set(Record, "_recAnim", Record.GetComponent<Animator>());
		Kit.Set(Record, "_recRec", Kit.Image("RecRec", Record.transform));
		Kit.Set(Record, "_recMic", Kit.Image("RecMic", Record.transform));
		Kit.Set(Record, "_recDot", Kit.Image("RecDot", Record.transform));
	}
}
