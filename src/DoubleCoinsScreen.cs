/*
 * Offers to triple the run's coins in exchange for watching a rewarded ad, then sends the player
 * to the retry screen. The static Coins value is set elsewhere before the screen shows. A granted
 * Coin reward adds three times that amount to the save data, broadcasts the new total and saves.
 * ADManager handlers are attached only while an ad is pending and are removed on every exit
 * through OpenNextScreen.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class DoubleCoinsScreen : GameScreen
{
    private const float TimeFadeToBackground = 0.5f;

    [SerializeField]
    private Text textCoins;

    private SaveData _saveData;

    private static DoubleCoinsScreen instance;

    [SerializeField]
    private Image backImg;

    private Color backColor;
    private float alphaBackColor;

    /// <summary>
    /// Shared across instances; WhenShowScreen displays it unchanged and TripleCoins derives the
    /// reward from it.
    /// </summary>
    public static int _coins;

    public static int Coins
    {
        get { return DoubleCoinsScreen._coins; }
        set { DoubleCoinsScreen._coins = value; }
    }
    private int TripleCoins
    {
        // For example, 40 coins from the run add 120 after a watched ad.
        get { return (DoubleCoinsScreen._coins * 3); }
    }

    public static void BeginFadeBack()
    {
        instance.StartFadeBack();
    }

    public void StartFadeBack()
    {
        StartCoroutine(FadeBack());
    }

    /// <summary>
    /// Alpha goes from 0 to the scene value over TimeFadeToBackground seconds of scaled time, then
    /// is set exactly once the loop ends.
    /// </summary>
    private IEnumerator FadeBack()
    {
        backColor.a = 0;
        backImg.color = backColor;

        for (float timer = 0; timer <= TimeFadeToBackground; timer += Time.deltaTime)
        {
            backColor.a = alphaBackColor * Utils.Easing.EaseIn(timer / TimeFadeToBackground, Utils.EasingType.Linear);
            backImg.color = backColor;

            yield return null;
        }

        backColor.a = alphaBackColor;
        backImg.color = backColor;
    }

    public override void Init()
    {
        base.Init();

        // Cached save data; coin changes are written to it and persisted through
        // SaveDataFile.Save.
        _saveData = SimpleSingelton<SaveDataFile>.Instance.Data;

        instance = this;

        backColor = backImg.color;
        alphaBackColor = backImg.color.a;
    }

    public override void WhenShowScreen()
    {
        base.WhenShowScreen();
        textCoins.text = DoubleCoinsScreen._coins.ToString();
    }

    public override void WhenCloseScreen()
    {
        base.WhenCloseScreen();
    }

    /// <summary>
    /// Hides the screen before the ad. When offline, it goes on to the next screen as a declined ad
    /// does.
    /// </summary>
    public void ShowAdForGold()
    {
        gameObject.SetActive(false);

        if (CheckInternet.IsConnectedToInternet)
        {
            ADManager.RewardRequested += OnRewardRequested;
            ADManager.AdDeclined += OpenNextScreen;

            ADManager.ShowAD(ADManager.RewardType.Coin);
        }
        else
            OpenNextScreen();
    }

    private void DisposeADManagerEvents()
    {
        ADManager.RewardRequested -= OnRewardRequested;
        ADManager.AdDeclined -= OpenNextScreen;
    }

    private void OnRewardRequested(ADManager.RewardType reward)
    {
        // Unsubscribes first so a second reward callback cannot add coins again.
        DisposeADManagerEvents();

        if (reward == ADManager.RewardType.Coin)
        {
            _saveData.Coins += TripleCoins;
            // Listeners receive the new total and the amount just added.
            Messenger.Broadcast<int, int>("OnIncreaseCountCoins", (int)_saveData.Coins, TripleCoins);
            SimpleSingelton<SaveDataFile>.Instance.Save();
        }

        OpenNextScreen();
    }

    public void OpenNextScreen()
    {
        // Removing handlers that were never attached has no effect, so this also runs on the
        // offline path.
        DisposeADManagerEvents();

        Messenger.Broadcast("CloseAllScreen");
        Messenger.Broadcast("ShowScreen", ScreensUI.RetryScreen);
    }
}
