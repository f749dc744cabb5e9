/*
 * Game HUD screen that starts play either after a start countdown or immediately, and handles
 * pausing. Starting play enables hero input, unmutes music, resumes hero sounds and sets the time
 * scale to one. Losing app focus pauses the game. Regaining focus restarts play at once if the
 * hero has not passed the start position; otherwise it opens the settings screen.
 */
using UnityEngine;

public class HudScreen : GameScreen
{
    /// <summary>
    /// False makes the next show skip the countdown; onStartGame sets it back to true.
    /// </summary>
    public static bool isNeedCounter;

    private StartCounter startCounter;
    private DistanceCounter distance;

    public override void Init()
    {
        base.Init();
        startCounter = GetComponentInChildren<StartCounter>();
        startCounter.OnFinishedAnimation += onStartGame;

        isNeedCounter = true;
        distance = gameObject.GetComponentInChildren<DistanceCounter>();
    }
    private void OnApplicationFocus(bool focusStatus)
    {
        // Focus changes are ignored unless the HUD is the current screen.
        if (GameScreen.currentScreen != this)
            return;
        if (focusStatus)
            OnResumePause();
        else
            OnStartPause();
    }

    public override void WhenShowScreen()
    {
        base.WhenShowScreen();
        if (isNeedCounter)
            startCounter.StartAnimation();
        else
            onStartGame();
    }

    private void onStartGame()
    {
        Messenger.Broadcast<bool>("SetEnabledInputOfHero", true);
        AudioManager.Instance.SetMusicSilences(false);
        AudioManager.Instance.Sounds.Hero.OnPauseGame(false);
        Time.timeScale = 1;
        HudScreen.isNeedCounter = true; 
    }

    public override void WhenCloseScreen()
    {
        base.WhenCloseScreen();
        AudioManager.Instance.SetMusicSilences(true);
    }
    public void OnStartPause()
    {
        Messenger.Broadcast<bool>("SetEnabledInputOfHero", false);
        startCounter.StopAnimation();
        AudioManager.Instance.Sounds.Hero.OnPauseGame(true);
    }

    public void OnResumePause()
    {
        // Example: with StartPositionX at -10, any distance below 10 counts as not yet started, so
        // play resumes without the settings screen.
        if (distance.Distance < -SimpleSingelton<BalanceData>.Instance.HeroBody.StartPositionX)
        {
            onStartGame();
            return;
        }

        Debug.Log("################OnResumePause");
        Close(false);
        Parent.ShowScreen(ScreensUI.SettingsScreen, this);
    }

    public void OnPause()
    {
        Debug.Log("##############OnPause");
        // Freezes game time; onStartGame restores it to 1.
        Time.timeScale = 0;
        OnStartPause();
        Close(true);
        Parent.ShowScreen(ScreensUI.SettingsScreen, this);
    }

    public void OnRecToggle()
    {
		CZReplay.StartReplay( false );
    }
}
