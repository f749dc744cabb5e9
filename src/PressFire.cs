/*
 * Fire highlight pulsed on each PressFire event, centred both vertically and within the area to
 * the right of the left third of the screen.
 */
using UnityEngine;

public class PressFire : PressBtn
{
    public override void Init()
    {
        base.Init();
        Messenger.AddListener(GameEvents.PressFire, OnHighlight);
        var pos = _rectTrans.localPosition;
        // Example: width 900 and x -450 give 297 + 301.5 - 450 = 148.5.
        pos.x = 0.33f * ScreensUI.ScreenRect.width + (ScreensUI.ScreenRect.width - 0.33f * ScreensUI.ScreenRect.width) * 0.5f
            + ScreensUI.ScreenRect.x;
        pos.y = ScreensUI.ScreenRect.height * 0.5f + ScreensUI.ScreenRect.y;
        _rectTrans.localPosition = pos;
    }
}
