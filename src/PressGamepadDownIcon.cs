/*
 * Down icon that keeps PressDown's highlight and, on each show, centres itself on the gamepad down
 * input area, converted from pixels to UI units.
 */
using UnityEngine;

public class PressGamepadDownIcon : PressDown
{
    public override void WhenShowScreen()
    {
        base.WhenShowScreen();
        var size = _rectTrans.sizeDelta;
        size.x = HeroInputDetector.AreaGamepadDownBtn.width / Screen.width * ScreensUI.ScreenRect.width - 5f;
        size.y = HeroInputDetector.AreaGamepadDownBtn.height / Screen.height * ScreensUI.ScreenRect.height - 5f;

        var locPos = _rectTrans.localPosition;
        locPos.x = HeroInputDetector.AreaGamepadDownBtn.x / Screen.width * ScreensUI.ScreenRect.width + ScreensUI.ScreenRect.x + 5f + size.x * 0.5f;
        locPos.y = HeroInputDetector.AreaGamepadDownBtn.y / Screen.height * ScreensUI.ScreenRect.height + ScreensUI.ScreenRect.y + 5f + size.y * 0.5f;
        _rectTrans.localPosition = locPos;
    }
}
