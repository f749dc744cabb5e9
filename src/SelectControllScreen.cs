/*
 * Screen for choosing the hero's input method. Each change handler sets the control type on the
 * HeroInputDetector and broadcasts "OnChangeControl". It then re-highlights the matching button.
 * WhenShowScreen shows the back button normally, or the play button when isFirstShow is set. Init
 * resets that flag to false.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectControllScreen : GameScreen {
    public HeroInputDetector inputer;
    public ControlBtn swipeBtn;
    public ControlBtn tapBtn;
    public ControlBtn gamepad;

    private List<ControlBtn> _btns;

    public GameObject backBtn; 
    public GameObject playBtn;

    public static bool isFirstShow;

    public override void Init()
    {
        base.Init();
        isFirstShow = false;
        // Only three controls have buttons. SmartTap and FollowTouch have handlers but no button
        // here.
        _btns = new List<ControlBtn>{swipeBtn, gamepad, tapBtn};
    }

    public override void WhenShowScreen()
    {
        base.WhenShowScreen();
        ViewBtns();

        backBtn.SetActive(!isFirstShow);
        playBtn.SetActive(isFirstShow);
    }

    public void OnChangeControlToSwipe()
    {
        inputer.Control = HeroInputDetector.ControlType.Swipe;
        Messenger.Broadcast("OnChangeControl");
        ViewBtns();
    }

    public void OnChangeControlToTap()
    {
        inputer.Control = HeroInputDetector.ControlType.Tap;
        Messenger.Broadcast("OnChangeControl");
        ViewBtns();
    }

    public void OnChangeControlToSmartTap()
    {
        inputer.Control = HeroInputDetector.ControlType.SmartTap;
        Messenger.Broadcast("OnChangeControl");
        ViewBtns();
    }

    public void OnChangeControlToFollowTouch()
    {
        inputer.Control = HeroInputDetector.ControlType.FollowTouch;
        Messenger.Broadcast("OnChangeControl");
        ViewBtns();
    }

    public void OnChangeControlGamepad()
    {
        inputer.Control = HeroInputDetector.ControlType.Gamepad;
        Messenger.Broadcast("OnChangeControl");
        ViewBtns();
    }

    /// <summary>
    /// Saves the chosen control and closes, returning to the screen that opened this one.
    /// </summary>
    public void OnOk()
    {
        SimpleSingelton<SaveDataFile>.Instance.Save();
        Close(true);
    }

    /// <summary>
    /// Exactly one listed button ends up active: the one passed in. The others are deactivated.
    /// </summary>
    private void Enable(ControlBtn btn)
    {
        for(int i = 0; i<_btns.Count; i++)
        {
            _btns[i].IsActive = btn == _btns[i];
        }
    }

    void ViewBtns()
    {
        // For SmartTap, FollowTouch or any other type, no case matches and the highlights are left
        // as they were.
        switch (inputer.Control)
        {
            case HeroInputDetector.ControlType.Tap:
                Enable(tapBtn);
                break;
            case HeroInputDetector.ControlType.Swipe:
                Enable(swipeBtn);
                break;
            case HeroInputDetector.ControlType.Gamepad:
                Enable(gamepad);
                break;
        }
    }
}
