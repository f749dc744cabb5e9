/*
 * Highlight for the gamepad down area, pulsed on PressDown with a fainter alpha range of 0.15 to
 * 0.3, and resized on each show to match that input area.
 */
using UnityEngine;

public class PressGamepadDown : PressGamepad
{
    public override void Init()
    {
        base.Init();
        Messenger.AddListener(GameEvents.PressDown, OnHighlight);
        MaxAlphaHighlight = 0.3f;
        MinAlphaHighlight = 0.15f;
    }

    public override void WhenShowScreen()
    {
        base.WhenShowScreen();
        var size = _rectTrans.sizeDelta;
        // Converts the area from screen pixels to UI units, minus a 5-unit inset, then places the
        // box at the UI rect's bottom-left corner with a 5-unit margin.
        size.x = HeroInputDetector.AreaGamepadDownBtn.width / Screen.width * ScreensUI.ScreenRect.width - 5f;
        size.y = HeroInputDetector.AreaGamepadDownBtn.height / Screen.height * ScreensUI.ScreenRect.height - 5f;
        _rectTrans.sizeDelta = size;

        var locPos = _rectTrans.localPosition;
        locPos.x = ScreensUI.ScreenRect.x + 5f + size.x * 0.5f;
        locPos.y = ScreensUI.ScreenRect.y + 5f + size.y * 0.5f;
        _rectTrans.localPosition = locPos;
    }
}
