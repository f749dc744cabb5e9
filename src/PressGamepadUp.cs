/*
 * Highlight for the gamepad up area, pulsed on PressUp with an alpha range of 0.15 to 0.3, and
 * resized and placed on each show.
 */
using UnityEngine;
using Utils;

public class PressGamepadUp : PressGamepad
{
    public override void Init()
    {
        base.Init();
        Messenger.AddListener(GameEvents.PressUp, OnHighlight);
        MaxAlphaHighlight = 0.3f;
        MinAlphaHighlight = 0.15f;
    }

    public override void WhenShowScreen()
    {
        base.WhenShowScreen();
        var size = _rectTrans.sizeDelta;
        size.x = HeroInputDetector.AreaGamepadDownBtn.width / Screen.width * ScreensUI.ScreenRect.width - 5f;
        // Width and height come from the down area, and only the width is inset; adding half the
        // height to the up area's Y puts the box's bottom edge on that Y.
        size.y = HeroInputDetector.AreaGamepadDownBtn.height / Screen.height * ScreensUI.ScreenRect.height;
        _rectTrans.sizeDelta = size;

        var locPos = _rectTrans.localPosition;
        locPos.x = ScreensUI.ScreenRect.x + 5f + size.x * 0.5f;
        locPos.y = HeroInputDetector.AreaGamepadUpBtn.y / Screen.height * ScreensUI.ScreenRect.height + ScreensUI.ScreenRect.y + size.y * 0.5f;
        _rectTrans.localPosition = locPos;
    }
}
