/*
 * Chooses which control help group to show each time the screen opens, based on the current
 * control type. A static flag asks for full help. A control change in the menu asks for help with
 * the fire hint on the next show. Otherwise gamepad users get their group without the fire hint.
 * Enable activates the chosen group, closes every other child group, then starts the chosen view.
 */
using UnityEngine;

public class HelpContainer : LifeCycleContainer
{
    /// <summary>
    /// Read and cleared on the next screen show; nothing in this class sets it to true.
    /// </summary>
    public static bool isViewHelp;

    public BaseDataLevel baseDataLevel;
    public HeroInputDetector Input;
    public HelpGroup Swipe;
    public HelpGroup Tap;
    public HelpGroup Gamepad;

    private bool isChangeControl;
    
    public override void Init()
    {
        base.Init();
        isChangeControl = false;
        Messenger.AddListener(GameEvents.OnChangeControlInMenu, OnChangeControl);
    }

    public override void WhenShowScreen()
    {
        base.WhenShowScreen();
        if (isViewHelp)
        {
            ShowHelp();
            // Full help also covers a pending control change, so both flags are cleared.
            isChangeControl = false;
            isViewHelp = false;
        }
        else if (isChangeControl)
        {
            ViewControl(true);
            isChangeControl = false;
        } else if (Input.Control == HeroInputDetector.ControlType.Gamepad)
            ViewControl(false);
    }
 
    private void ShowHelp()
    {
        // The fire hint shows when there are fewer than two sessions, fewer than three attempts
        // this session, or an unfinished tutorial; a player with three sessions, four attempts and
        // the tutorial done gets it only through the gamepad branch, without fire.
        if (SimpleSingelton<StatisticDataFile>.Instance.Data.Sessions.Count < 2 || SimpleSingelton<StatisticDataFile>.Instance.Data.CountAttemptsInCurrentSession < 3 || !baseDataLevel.isTutorialComplete)
        {
            ViewControl(true);
        }
        else if (Input.Control == HeroInputDetector.ControlType.Gamepad)
            ViewControl(false);
    }
  
    private void ViewControl(bool isViewFire)
    {
        switch (Input.Control)
        {
            case HeroInputDetector.ControlType.Tap:
                Enable(Tap, isViewFire);
                break;
            case HeroInputDetector.ControlType.Swipe:
                Enable(Swipe, isViewFire);
                break;
            case HeroInputDetector.ControlType.Gamepad:
                Enable(Gamepad, isViewFire);
                break;
        }
    }

    private void Enable(HelpGroup enableGroup, bool isViewFire)
    {
        HelpGroup helpGroup;
        for (var i = 0; i < _lifeElements.Count; i++)
        {
            // The chosen group is activated before StartView, because StartView returns early on
            // an inactive object.
            helpGroup = _lifeElements[i] as HelpGroup;
            if (helpGroup == enableGroup)
                helpGroup.gameObject.SetActive(true);
            else
            {
                helpGroup.WhenCloseScreen();
                helpGroup.gameObject.SetActive(false);
            }
        }
        enableGroup.StartView(isViewFire);
    }

    private void OnChangeControl()
    {
        isChangeControl = true;
    }
}
