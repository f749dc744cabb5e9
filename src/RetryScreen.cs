/*
 * Retry screen shown after a run. WhenShowScreen first promotes the launch type once the tutorial
 * is complete. It then picks the opening animation and either the play buttons, a forced prize or
 * lottery popup, or the normal popup choice. Closing runs ClosingScreen, which waits for a close
 * animation before deactivating the screen. It then opens the shop or lottery, or shows the screen
 * to return to. The static instance lets BeginFadeBack reach the screen, so Init must have run
 * first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class RetryScreen : GameScreen
{
    private const string OpenTriger = "Open";
    private const string CloseTriger = "Close";
    private const string OpenSpecialTriger = "OpenSpecial";
    private const float TimeFadeToBackground = 0.5f;
    private static int CloseStateHash = Animator.StringToHash("RetryScreenClose");

    [SerializeField]
    private CenterPopBtn centerPopBtn;

    [SerializeField]
    private PlayBtn playBtn;

    [SerializeField]
    private BaseDataLevel baseDataLevel;
    
    private SaveData saveData;
    private Animator animator;
    private static RetryScreen instance;
    private static int BtnRetryCloseStateHash = Animator.StringToHash("PlaybtnRetryInit");
    private static int BtnQuickCloseStateHash = Animator.StringToHash("PlaybtnQuickStartInit");
    [SerializeField] private Image backImg;
    Color backColor;
    private float alphaBackColor;

    /// <summary>
    /// Uses the static instance set in Init.
    /// </summary>
    public static void BeginFadeBack()
    {
        instance.StartFadeBack();
    }

    public void StartFadeBack()
    {
        StartCoroutine(FadeBack());
    }

    private IEnumerator FadeBack()
    {
        backColor.a = 0;
        backImg.color = backColor;
        // Alpha rises linearly from 0 to the alpha the image had at Init, over 0.5 seconds. At t =
        // 0.25 it is half of that value. After the loop the exact final alpha is set, because the
        // last frame can stop short of it.
        for (float t = 0; t <= TimeFadeToBackground; t += Time.deltaTime)
        {
            backColor.a = alphaBackColor * Easing.EaseIn(t / TimeFadeToBackground, EasingType.Linear);
            backImg.color = backColor;
            yield return null;
        }
        backColor.a = alphaBackColor;
        backImg.color = backColor;
    }

    public override void Init()
    {
        base.Init();
        animator = GetComponent<Animator>();
        saveData = SimpleSingelton<SaveDataFile>.Instance.Data;
        instance = this;
        backColor = backImg.color;
        alphaBackColor = backImg.color.a;
    }

    public void OnSettings()
    {
        Close(false);
        Hero.heroDieMutex = false;
        Parent.ShowScreen(ScreensUI.SettingsScreen, this);
    }

    public override void WhenShowScreen()
    {
        // Restores normal time, since other screens such as the main menu pause it with a time
        // scale of 0.
        Time.timeScale = 1;
        base.WhenShowScreen();
        // The move from ZeroTutorial to FirstPrize100 happens once and is saved, so the first
        // prize popup appears on this show.
        if (baseDataLevel.isTutorialComplete && saveData.LaunchType == SaveData.TypeLaunch.ZeroTutorial)
        {
            saveData.LaunchType = SaveData.TypeLaunch.FirstPrize100;
            SimpleSingelton<SaveDataFile>.Instance.Save();
        }

        switch (saveData.LaunchType)
        {
            case SaveData.TypeLaunch.ZeroTutorial:
                animator.SetTrigger(OpenTriger);
                playBtn.StartView();
                break;
            case SaveData.TypeLaunch.FirstPrize100:
                animator.SetTrigger(OpenSpecialTriger);
                centerPopBtn.ViewPrize();
                break;
            case SaveData.TypeLaunch.SecondLottery:
                animator.SetTrigger(OpenSpecialTriger);
                centerPopBtn.ViewLottery();
                break;
            default:
                animator.SetTrigger(OpenTriger);
                playBtn.StartView();
                centerPopBtn.ViewNormal();
                break;
        }
    }

    public void onShowLeaderboard()
    {
	    SocialServices.SocialServiceBinder.Instance.ShowDefaultLeaderboard();
    }

	public void onShowAchievments()
    {
		SocialServices.SocialServiceBinder.Instance.ShowDefaultAchievementsUI();
    }

	/// <summary>
	/// All screens are closed and BestResultScreen gets no return screen.
	/// </summary>
	public void onSharePopUp()
    {
        Parent.CloseScreensAll();
        BestResultScreen.isTopScore = true;
        Parent.ShowScreen(ScreensUI.BestResultScreen, null);
    }

    public void OpenHeroesShop()
    {
        WhenCloseScreen();
        animator.SetTrigger(CloseTriger);

        StartCoroutine(ClosingScreen(false, true, false, false));
    }

    public void OpenLottery(bool isHero = true)
    {
        WhenCloseScreen();
        animator.SetTrigger(CloseTriger);

        StartCoroutine(ClosingScreen(false, false, true, isHero));
    }

    public override void Close(bool isReturn)
    {
        // Coroutines cannot start on an inactive object, so an inactive screen is left as it is.
        if (gameObject.activeInHierarchy)
        {
            WhenCloseScreen();
            animator.SetTrigger(CloseTriger);

            StartCoroutine(ClosingScreen(isReturn, false, false, false));
        }
    }

    /// <summary>
    /// Each frame it polls whether the screen animator or either play-button animator has reached
    /// its named state. Any one of the three is enough to stop waiting. After one more frame, the
    /// buttons and the screen are deactivated. Then the shop, the lottery, or the saved return
    /// screen is opened, in that order of priority. Only one of them opens.
    /// </summary>
    IEnumerator ClosingScreen(bool isReturn, bool isOpenShop, bool isOpenLottery, bool isHero)
    {
        while (true)
        {
            var state = animator.GetCurrentAnimatorStateInfo(0);
            if (state.shortNameHash != CloseStateHash)
            {
                var retryState = playBtn.retryBtnAnimator.GetCurrentAnimatorStateInfo(0);
                if (retryState.shortNameHash != BtnRetryCloseStateHash)
                {
                    var quickState = playBtn.quickBtnAnimator.GetCurrentAnimatorStateInfo(0);
                    if (quickState.shortNameHash != BtnQuickCloseStateHash)
                    {
                        yield return new WaitForEndOfFrame();
                        continue;
                    }
                }
            }
            yield return new WaitForEndOfFrame();
            playBtn.WhenFinishedClosing();
            gameObject.SetActive(false);

            if (isOpenShop)
            {
                playBtn.root.OpenShop(true);
            }
            else if (isOpenLottery)
            {
                playBtn.root.OpenGravityLottery(isHero);
            }
            else if (isReturn && _returnScreen != null)
            {
                _returnScreen.Show(null);
                // The return screen is cleared so a later close does not reopen it.
                _returnScreen = null;
            }
            break;
        }

    }
}
