/*
 * Play buttons on the retry screen. StartView shows the quick-start button with its remaining
 * count when any quick starts are left, and the retry button otherwise. WhenCloseScreen triggers
 * the close animations. WhenFinishedClosing deactivates both buttons after RetryScreen sees a
 * close state.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class PlayBtn : MonoBehaviour, ILifeCycle
{
    private const string OpenTriger = "Open";
    private const string CloseTriger = "Close";
    public RootLauncher root;

    public GameObject retryBtn;
    public GameObject quickBtn;
    public Text quickTxt;

    public Animator quickBtnAnimator;
    public Animator retryBtnAnimator;

    private SaveData _saveData;

    public void Init()
    {
        _saveData = SimpleSingelton<SaveDataFile>.Instance.Data; 
    }

    public void WhenShowScreen()
    {
        
    }

    public void StartView()
    {
        var isQuickStart = _saveData.CountQuickStart > 0;
        if (isQuickStart)
        {
            quickTxt.text = _saveData.CountQuickStart.ToString();
        }

        if (isQuickStart)
        {
            quickBtn.SetActive(true);
            quickBtnAnimator.SetTrigger(OpenTriger);
        }
        else
        {
            retryBtn.SetActive(true);
            retryBtnAnimator.SetTrigger(OpenTriger);
        }
    }

    public void WhenCloseScreen()
    {
        quickBtnAnimator.SetTrigger(CloseTriger);
        retryBtnAnimator.SetTrigger(CloseTriger);
    }

    public void WhenFinishedClosing()
    {
        quickBtn.SetActive(false);
        retryBtn.SetActive(false);
    }

    public void OnRetry()
    {
        root.RestartGame(false);
    }

    /// <summary>
    /// One quick start is spent and saved before the restart, so the count is already reduced if
    /// the game restarts.
    /// </summary>
    public void OnQuickStart()
    {
        _saveData.CountQuickStart -= 1;
        SimpleSingelton<SaveDataFile>.Instance.Save();
        root.RestartGame(true);
    }
}
