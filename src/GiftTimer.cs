/*
 * Counts down to the next free gift and then asks CenterPopBtn to show the gift button.
 * WhenShowScreen reads the stored next-gift time and starts CountingTimer only when that time is
 * still in the future. The label shows hours and minutes, updated once a minute, until ten minutes
 * remain. After that it shows seconds, updated every second. When the time passes, the children
 * are hidden and the prize is shown.
 */
using System;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class GiftTimer : MonoBehaviour, ILifeCycle
{
    public CenterPopBtn centerPopBtn;
    private Text label;
    private DateTime nextTime;

    private bool isInit = false;

    private WaitForSeconds wait60sec;
    private WaitForSeconds wait1sec;

    public void Init()
    {
        label = GetComponentInChildren<Text>();
        wait60sec = new WaitForSeconds(60);
        wait1sec = new WaitForSeconds(1);
        isInit = true;
    }

    /// <summary>
    /// On resume the minute label is refreshed at once, so it does not stay stale for up to the
    /// 60-second wait. This only happens while more than ten minutes remain.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!isInit)
            return;
        if(!pause)
        {
            if(nextTime > UnbiasedTime.Instance.Now().AddMinutes(10))
                ViewTimer();
        }
    }

    public void WhenShowScreen()
    {
        // No timer is shown during the zero-tutorial launch or when no gift time was ever stored.
        if (ObscuredPrefs.HasKey(CenterPopBtn.NEXT_FREE_GIFT_DATETIME) && SimpleSingelton<SaveDataFile>.Instance.Data.LaunchType != SaveData.TypeLaunch.ZeroTutorial)
        {
            nextTime =
                DateTime.Parse(
                    ObscuredPrefs.GetString(CenterPopBtn.NEXT_FREE_GIFT_DATETIME));
            if (nextTime > UnbiasedTime.Instance.Now())
            {
                SetActiveChildren(true);

                // Unity cannot start a coroutine on an inactive GameObject, so the timer is
                // skipped with a warning instead.
                if (gameObject.activeInHierarchy)
                    StartCoroutine(CountingTimer());
                else
                    Debug.LogWarning("Can`t strat coroutine Counting Gift Timer because gameobject dont active");
            }
            else
                SetActiveChildren(false);
        }
        else
            SetActiveChildren(false);
    }


    public void WhenCloseScreen()
    {
        StopAllCoroutines();
    }

    private void SetActiveChildren(bool value)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(value);
        }
    }

    private IEnumerator CountingTimer()
    {
        // Example: with 25 minutes left, the label shows "00:25" and updates each minute until at
        // most 10 remain, then switches to "00:09:59" style every second.
        while (nextTime > UnbiasedTime.Instance.Now().AddMinutes(10))
        {
            ViewTimer();
            yield return wait60sec;
        }
        while (nextTime > UnbiasedTime.Instance.Now())
        {
            ViewTimerSec();
            yield return wait1sec;
        }
        ViewGiftReady();
    }

    private void ViewTimer()
    {
        TimeSpan span = nextTime.Subtract(UnbiasedTime.Instance.Now());
        // TimeSpan.Hours excludes whole days, so only the hours within the current day are shown.
        label.text = string.Format("{0:00}:{1:00}", span.Hours, span.Minutes);
    }

    private void ViewTimerSec()
    {
        TimeSpan span = nextTime.Subtract(UnbiasedTime.Instance.Now());
        label.text = string.Format("{0:00}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds);
    }

    private void ViewGiftReady()
    {
        SetActiveChildren(false);
        centerPopBtn.ViewPrize();
    }
}
