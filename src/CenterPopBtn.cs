/*
 * Picks at most one center popup button (gift, lottery, ad for coins, ad for quick start, rate) on
 * the retry screen and handles its clicks. Init caches the save and stat data and the button list,
 * and must run before any View method. ViewPrize and ViewLottery force one button. ViewNormal runs
 * a chain of Check methods, and the first non-null result is shown by StartView. Several Check
 * methods flip a bool on each call, so the same button is offered only on alternate screen shows.
 * Ad clicks subscribe to ADManager events, and the reward handler unsubscribes before it grants
 * the reward.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class CenterPopBtn : MonoBehaviour, ILifeCycle
{
    /// <summary>
    /// This key is public because GiftTimer reads the same stored next-gift time.
    /// </summary>
    public const string NEXT_FREE_GIFT_DATETIME = "LAST_PICKED_BONUS_DATETIME";
    private const string IS_USER_RATED_GAME = "IS_USER_RATED_GAME";
    [SerializeField] private GameObject adMoneyCenterBtn;
    [SerializeField] private GameObject giftCenterBtn;
    [SerializeField] private GameObject lotteryCenterButton;
    [SerializeField] private GameObject adQuickCenterBtn;
    [SerializeField] private GameObject rateCenterBtn;
    [SerializeField] private HeroesCollection heroesCollection;

    [SerializeField] private PlayBtn playBtn;

    /// <summary>
    /// Holds every center button, so StartView can turn all of them off except the chosen one.
    /// </summary>
    private GameObject[] allBtns;

    private bool isViewLottery = false;
    private bool isViewGift = false;
    private bool isViewAd = false;
    private bool isViewRate = false;

    private SaveData _saveData;
    private StatData _statData;

    private CanvasGroupsInvisibleOnEnable[] allAnimationBtns;

    public void Init()
    {
        _saveData = SimpleSingelton<SaveDataFile>.Instance.Data;
        _statData = SimpleSingelton<StatisticDataFile>.Instance.Data;
        allBtns = new[]
        {
            adMoneyCenterBtn,
            giftCenterBtn,
            lotteryCenterButton,
            adQuickCenterBtn,
            rateCenterBtn,
        };



        ADManager.RequestAdIfNeed(ADManager.ADType.RewardedVideo);

        allAnimationBtns = GetComponentsInChildren<CanvasGroupsInvisibleOnEnable>();
    }

    public void WhenShowScreen()
    {
        foreach (var btn in allAnimationBtns)
        {
            btn.StartInvisible();
        }
    }


    public void ViewPrize()
    {
        StartView(giftCenterBtn);
    }

    public void ViewLottery()
    {
        StartView(lotteryCenterButton);
    }

    /// <summary>
    /// With no connection, only the gift and lottery checks run. The second round of checks is
    /// reached only when CheckVideo returned null. CheckGift and CheckLottery flip their flags on
    /// every call, so that round retries them with the opposite parity. Example: if isViewGift was
    /// true, the first CheckGift makes it false and fails, and the second makes it true and can
    /// succeed.
    /// </summary>
    public void ViewNormal()
    {
        GameObject btnView = null;
        if (CheckInternet.IsConnectedToInternet == false)
        {
            if (btnView == null)
                btnView = CheckGift();
            if (btnView == null)
                btnView = CheckLottery();
            StartView(btnView);
            return;
        }

        if (btnView == null)
           btnView = CheckRate();
        if (btnView == null)
            btnView = CheckGift();
        if (btnView == null)
            btnView = CheckLottery();
        if (btnView == null)
            btnView = CheckVideo();

        if (btnView == null)
            btnView = CheckGift();
        if (btnView == null)
            btnView = CheckLottery();
        if (btnView == null)
            btnView = CheckVideo();

        StartView(btnView);
    }

    /// <summary>
    /// A null argument hides this whole object and every button. Otherwise exactly one button is
    /// active.
    /// </summary>
    private void StartView(GameObject btnView)
    {
        base.gameObject.SetActive(btnView != null);
        foreach (var btn in allBtns)
        {
            btn.SetActive(btn == btnView);
        }
    }
    
    public void WhenCloseScreen()
    {
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// True only when a next-gift time has been stored and the unbiased clock is now past it.
    /// </summary>
    private bool IsBonusGameMinutesPassed
    {
        get
        {
            return ObscuredPrefs.HasKey(NEXT_FREE_GIFT_DATETIME) &&
                   UnbiasedTime.Instance.Now() > DateTime.Parse(ObscuredPrefs.GetString(NEXT_FREE_GIFT_DATETIME));
        }
    }

    private GameObject CheckRate()
    {
        return null;
    }

    public void OnRateClick()
    {
        rateCenterBtn.SetActive(false);
        Prime31.EtceteraAndroid.openReviewPageInPlayStore(false);

        PlayerPrefs.SetInt(IS_USER_RATED_GAME, 1);
        PlayerPrefs.Save();
    }
    private GameObject CheckGift()
    {
        // The toggle means a ready gift is offered on every other check, not on every screen.
        isViewGift = !isViewGift;
        if (isViewGift && IsBonusGameMinutesPassed)
            return giftCenterBtn;
        return null;
    }



    private GameObject CheckLottery()
    {
        // When every hero is already bought, the lottery is never offered and its toggle is left
        // unchanged.
        if (SimpleSingelton<SaveDataFile>.Instance.Data.CountBoughtHeroes >= heroesCollection.getMaxHeroes())
            return null;

        isViewLottery = !isViewLottery;
        if (isViewLottery && SimpleSingelton<SaveDataFile>.Instance.Data.Coins >= BalanceData.CostLottery)
            return lotteryCenterButton;
        return null;
    }

    private GameObject CheckVideo()
    {
        // When RequestAdIfNeed returns true, no ad button is offered for this check.
        if (ADManager.RequestAdIfNeed(ADManager.ADType.RewardedVideo))
            return null;

        // Players with a best distance of at least 250 and no quick starts left alternate between
        // the quick-start ad and the coin ad. Everyone else always gets the coin ad.
        if (SimpleSingelton<SaveDataFile>.Instance.Data.BestDistance >= 250 && _saveData.CountQuickStart < 1)
        {
            isViewAd = !isViewAd;
            return isViewAd ? adQuickCenterBtn : adMoneyCenterBtn;
        }

        return adMoneyCenterBtn;
    }

    public void ShowAdForGold()
    {
        // The popup hides first, so when there is no connection the button disappears and no ad is
        // shown.
        base.gameObject.SetActive(false);
        if (!CheckInternet.IsConnectedToInternet)
        {
            return;
        }
        AddAdEvents();
        ADManager.ShowAD(ADManager.RewardType.Coin);
    }

    public void ShowAdForQuickStart()
    {
        base.gameObject.SetActive(false);
        if (!CheckInternet.IsConnectedToInternet)
        {
            return;
        }
        AddAdEvents();
        ADManager.ShowAD(ADManager.RewardType.Boost);
    }

    private void OnRewardRequested(ADManager.RewardType reward)
    {
        // Unsubscribing first means one AddAdEvents grants at most one reward.
        OnAdDeclined();
        switch (reward)
        {
            case ADManager.RewardType.Coin:
                _saveData.Coins += BalanceData.EarnCoinsAd;
                Messenger.Broadcast("OnIncreaseCountCoins", (int)_saveData.Coins, BalanceData.EarnCoinsAd);
                SimpleSingelton<SaveDataFile>.Instance.Save();
                break;
            case ADManager.RewardType.Boost:
                _saveData.CountQuickStart += BalanceData.EarnHyperJumpAd;
                SimpleSingelton<SaveDataFile>.Instance.Save();
                // The play buttons are only rebuilt while the screen is visible, so the new
                // quick-start count appears right away.
                if(transform.parent.gameObject.activeInHierarchy)
                {
                    playBtn.WhenFinishedClosing();
                    playBtn.StartView();
                }
                break;
        }
    }

    private void AddAdEvents()
    {
        ADManager.RewardRequested += OnRewardRequested;
        ADManager.AdDeclined += OnAdDeclined;
    }

    private void OnAdDeclined()
    {
        ADManager.RewardRequested -= OnRewardRequested;
        ADManager.AdDeclined -= OnAdDeclined;
    }

}
