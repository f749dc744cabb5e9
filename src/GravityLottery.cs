/*
 * Runs the reward lottery screen. Init sets up every sub-part once and hides the screen. Open
 * restores the visuals and starts Begin, which pays out at once: a hero round costs 100 coins and
 * draws a hero, while a gift round adds coins and stores the time of the next gift. Only after
 * that do the cubes and wind start. After the payout, Update and ViewHelp show the help hint when
 * no touch has come in for TimeHelp seconds. Close stops everything.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using Localization;
using Notifications;
using System.Collections.Generic;
using UnityEngine.UI;
using Utils;


public class GravityLottery : MonoBehaviour
{
    private const string ID_HERO_WIN_IN_LOTTERY_LAST = "ID_HERO_WIN_IN_LOTTERY_LAST";

    public GameObject samsaraForces;
    public PokemonCubes pokemonCubes;
    public GravityCoreView coreView;
    public PokemonOpen logicOpen;
    public WindStart wind1, wind2;
    public GameObject Hero;
    public HeroesShop heroesShop;

    public GameObject backBtn, playBtn, okBtn;
    public GameObject help;
    public GameObject heroName, coinsName;
    public float TimeHelp = 6;
    public Shop.Shop shop;

    public Material matCube;
    public Texture textureSurprise;
    public Texture textureGift;

    public Text heroDescTxt;
  

    private bool isBegin;
    private Text heroTxt, coinsTxt;
    private float lastinput;

    /// <summary>
    /// The id of the last hero drawn is kept in PlayerPrefs, and -1 means none yet. Each set saves
    /// at once, so the value is kept even if the app closes during the reveal.
    /// </summary>
    private int idHero
    {
        get
        {
            if (PlayerPrefs.HasKey(ID_HERO_WIN_IN_LOTTERY_LAST))
                return PlayerPrefs.GetInt(ID_HERO_WIN_IN_LOTTERY_LAST);
            return -1;
        }
        set
        {
            PlayerPrefs.SetInt(ID_HERO_WIN_IN_LOTTERY_LAST, value);
            PlayerPrefs.Save();
        }
    }

    private bool _isHeroSurprise;

    public void Init()
    {
        isBegin = false;

        var dateNow = UnbiasedTime.Instance.Now();

        // Written only on first run, so an existing next-gift time is never overwritten here.
        if (!ObscuredPrefs.HasKey("LAST_PICKED_BONUS_DATETIME"))
        {
            ObscuredPrefs.SetString("LAST_PICKED_BONUS_DATETIME", dateNow.ToString());
            ObscuredPrefs.Save();
        }

        NotificationManager.ResetBadge();

        heroesShop.InitHeroForLottery();

        heroTxt = heroName.GetComponent<Text>();
        coinsTxt = coinsName.GetComponent<Text>();


        wind1.Init();
        wind2.Init();
        samsaraForces.SetActive(false);
        logicOpen.Init();
        pokemonCubes.Init();
        coreView.Init();

        // The screen stays hidden until Open is called.
        gameObject.SetActive(false);
    }

    public void Open(bool isHeroSurprise)
    {
        AudioManager.Instance.Sounds.LotteryStart.Play(false);
        _isHeroSurprise = isHeroSurprise;

        gameObject.SetActive(true);
        coreView.Restore(isHeroSurprise);

        samsaraForces.SetActive(false);
        logicOpen.Restore(_isHeroSurprise);
        pokemonCubes.Restore();
        pokemonCubes.gameObject.SetActive(true);

        backBtn.SetActive(false);
        playBtn.SetActive(false);
        okBtn.SetActive(false);
        help.SetActive(false);
        heroName.SetActive(false);
        coinsName.SetActive(false);

        // The cube texture shows which kind of round this is: gift or hero surprise.
        matCube.mainTexture = !isHeroSurprise ? textureGift : textureSurprise;

        isBegin = false;
        StartCoroutine(Begin());
    }

    int GetRandomHero()
    {
        Debug.LogFormat("idHero {0}", idHero);

        var knockDownHeroesCount = heroesShop.Heroes.Length;
        var saveData = SimpleSingelton<SaveDataFile>.Instance.Data;
        int randomIndexHero;
        var stat = SimpleSingelton<StatisticDataFile>.Instance.Data;
        // New heroes are forced during the first two spins (count 0 or 1), or after more than
        // three owned heroes in a row, but not once every hero is owned. For example, spin count 5
        // with bad sequence 4 forces a new hero.
        var isForceNewHero = stat.LotterySpinCount < BalanceData.LotterySpinCountForNewHero;
        isForceNewHero |= stat.LotteryBadTrySequence > BalanceData.LotteryBadTrySequenceForNewHero;
        isForceNewHero &= !(saveData.CountBoughtHeroes == knockDownHeroesCount);

        if(isForceNewHero) // if remain afon 2 times, user will knowk down cool animal for sure
        {
            do
            {
                // The int form of Random.Range leaves out the upper bound, so the index is between
                // 1 and Heroes.Length - 1 and index 0 is never drawn.
                randomIndexHero = UnityEngine.Random.Range(1, knockDownHeroesCount);
            }
            while(saveData.isHeroBoughtAt(randomIndexHero));
        }
        else
        {
            do
            {
                // Without the forcing rule, any hero except the one won last time can be drawn,
                // including heroes already owned.
                randomIndexHero = UnityEngine.Random.Range(1, knockDownHeroesCount);
            }
            while(randomIndexHero == idHero);
        }

        return randomIndexHero;
    }

    IEnumerator Begin()
    {
        lastinput = Time.time;
        yield return new WaitForSeconds(0.1f);

        var statData = SimpleSingelton<StatisticDataFile>.Instance.Data;
        var saveData = SimpleSingelton<SaveDataFile>.Instance.Data;


        if(_isHeroSurprise)
        {
            // The 100-coin charge is taken before the draw. Opening a hero surprise is also what
            // moves the launch sequence past SecondLottery; a gift round at SecondLottery falls to
            // the default case.
            saveData.Coins -= BalanceData.CostLottery;
            if (saveData.LaunchType == SaveData.TypeLaunch.SecondLottery)
                saveData.LaunchType = SaveData.TypeLaunch.ThirdPrize80;

            
            idHero = GetRandomHero();
            // Drawing a hero already owned gives nothing new and lengthens the bad-try streak. A
            // new hero resets the streak and is granted right away.
            if (saveData.isHeroBoughtAt(idHero))
            {
                heroDescTxt.text = string.Empty;
                statData.LotteryBadTrySequence += 1;
            }
            else
            {
                statData.LotteryBadTrySequence = 0;
                heroDescTxt.text = "gravity_hero_new".TranslateAndDecorate();
                saveData.HeroBuyAt(idHero);
            }

            statData.LotterySpinCount += 1;
            SimpleSingelton<StatisticDataFile>.Instance.Save();


            heroTxt.fontSize = 35;
            heroTxt.text = shop.GetItemInfo(idHero).Name.TranslateAndDecorate();
            heroesShop.ViewHeroLotteryAt(idHero, Hero.transform);
        }
        else
        {
            var now = UnbiasedTime.Instance.Now();
            var nextDate = now; 
            var wined = 0;

            switch (saveData.LaunchType)
            {
                // Scripted gift sequence: 100 coins with the next gift in 2 min, then 80 coins (7
                // min), 75 coins (60 min), 120 coins (360 min), then Default. Each case moves
                // LaunchType to the next step.
                case SaveData.TypeLaunch.FirstPrize100:

                    nextDate = now.AddMinutes(2d);
                    wined = 100;
                    saveData.LaunchType = SaveData.TypeLaunch.SecondLottery;
					heroTxt.text = "next_gift_2".TranslateAndDecorate();

                    break;
                case SaveData.TypeLaunch.ThirdPrize80:

                    nextDate = now.AddMinutes(7d);
                    wined = 80;
                    saveData.LaunchType = SaveData.TypeLaunch.FourthPrize75;
					heroTxt.text = "next_gift_3".TranslateAndDecorate();

                    break;
                case SaveData.TypeLaunch.FourthPrize75:

                    nextDate = now.AddMinutes(60d);
                    wined = 75;
                    saveData.LaunchType = SaveData.TypeLaunch.FivethPrizeBig;
					heroTxt.text = "next_gift_4".TranslateAndDecorate();

                    break;
                case SaveData.TypeLaunch.FivethPrizeBig:

                    nextDate = now.AddMinutes(BalanceData.TimeToNextGiftInMin);
                    wined = 120;
                    saveData.LaunchType = SaveData.TypeLaunch.Default;
					heroTxt.text = "next_gift_1".TranslateAndDecorate();

                    break;
                default:
                    
                    nextDate = now.AddMinutes(BalanceData.TimeToNextGiftInMin);
                    wined = UnityEngine.Random.Range(BalanceData.EarnMinCoinsGift, BalanceData.EarnMaxCoinsGift);
                    // The random amount is rounded down to a multiple of 5. Since Range leaves out
                    // 120, a roll of 87 gives 85, and the result is always between 50 and 115.
                    wined -= wined % 5;
					heroTxt.text = "next_gift_1".TranslateAndDecorate();
                    
                    break;
            }

            // The stored value is when the next gift becomes due, not when this one was picked.
            ObscuredPrefs.SetString("LAST_PICKED_BONUS_DATETIME", nextDate.ToString());
            ObscuredPrefs.Save();

            heroTxt.fontSize = 25;
            saveData.Coins += wined;

            coinsTxt.text = TextDecorator.Decorate(wined.ToString());

            var userPrefs = new Hashtable();
            userPrefs["notification_type"] = "next_gift";
        }

        // Save data is written before any animation starts, so the reward counts even if the
        // screen is closed early.
        SimpleSingelton<SaveDataFile>.Instance.Save();

        pokemonCubes.Begin();
        samsaraForces.SetActive(true);
        wind1.Begin();
        wind2.Begin();

        yield return new WaitForSeconds(2);

        // The help hint and the idle check start only 2 s after the cubes are released.
        helpCorotine = StartCoroutine(ViewHelp());
        isBegin = true;
    }

    public void Close()
    {
        isBegin = false;
        // Stopping coroutines here also stops a Begin that has not finished; its reward is only
        // saved if Begin has already gone past the save.
        StopAllCoroutines();

        samsaraForces.SetActive(false);
        pokemonCubes.gameObject.SetActive(false);
        logicOpen.Close(gameObject);
    }
    /// <summary>
    /// Holds the help coroutine started by Begin so that a touch can stop it.
    /// </summary>
    Coroutine helpCorotine;
    public void PlayThisHero()
    {
        // Hero selection is sent only for hero rounds, using the id saved by the last draw.
        if (_isHeroSurprise)
            Messenger.Broadcast<int>("HeroSelect", idHero);
    }

    IEnumerator ViewHelp()
    {
        if (help.activeSelf || logicOpen.isOpen)
            yield break;

        help.SetActive(true);
        yield return new WaitForSeconds(1.9f);
        // The idle timer is reset here, so the hint waits another TimeHelp seconds before it shows
        // again.
        lastinput = Time.time;

        help.SetActive(false);
    }

    private void Update()
    {

        // Any touch hides the hint, stops its coroutine and restarts the idle timer, and the rest
        // of this frame is skipped.
        if (Input.touches.Length > 0)
        {
            if (helpCorotine != null)
                StopCoroutine(helpCorotine);

            if (help.activeSelf)
            {
                help.SetActive(false);
            }

            lastinput = Time.time;
            return;
        }
        if (!isBegin || logicOpen.isOpen)
            return;

        // The hint returns only after the round has begun, while the prize is not open, and when
        // there has been no touch for more than TimeHelp seconds.
        if(Time.time - lastinput > TimeHelp && !help.activeSelf)
        {
            if (helpCorotine != null)
                StopCoroutine(helpCorotine);

            helpCorotine = StartCoroutine(ViewHelp());
        }
    }
}
