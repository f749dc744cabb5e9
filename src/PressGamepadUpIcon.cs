/*
 * Up icon that keeps PressUp's highlight and, on each show, centres itself horizontally from the
 * down area's X and vertically from the up area's Y.
 */
using UnityEngine;

public class PressGamepadUpIcon : PressUp
{
    public override void WhenShowScreen()
    {
        base.WhenShowScreen();
        var size = _rectTrans.sizeDelta;
        size.x = HeroInputDetector.AreaGamepadDownBtn.width / Screen.width * ScreensUI.ScreenRect.width - 5f;
        // The size is used only to find the centre; the icon keeps its own sizeDelta.
        size.y = HeroInputDetector.AreaGamepadDownBtn.height / Screen.height * ScreensUI.ScreenRect.height;

        var locPos = _rectTrans.localPosition;
        locPos.x = HeroInputDetector.AreaGamepadDownBtn.x / Screen.width * ScreensUI.ScreenRect.width + ScreensUI.ScreenRect.x + 5f + size.x * 0.5f;
        locPos.y = HeroInputDetector.AreaGamepadUpBtn.y / Screen.height * ScreensUI.ScreenRect.height + ScreensUI.ScreenRect.y + size.y * 0.5f;
        _rectTrans.localPosition = locPos;
    }
}
