/*
 * Smart down button starting at the down anchor. It highlights on its own press, and on either
 * smart press it moves halfway between the screen bottom and the anchor.
 */
using UnityEngine;

public class PressSmartDown : SmartMoveBtn
{
    public override void Init()
    {
        _startPos = PressDown.StartPos;
        base.Init();
        Messenger.AddListener<float>(GameEvents.PressSmartDown, OnPressSmart);
        Messenger.AddListener<float>(GameEvents.PressSmartUp, OnPressSmartAnother);
    }

    protected override float getYFromAnchor(float anchor)
    {
        // Example: anchor 0.6 on a height of 1000 gives 300 above the rect's bottom.
        return ScreensUI.ScreenRect.height * anchor * 0.5f + ScreensUI.ScreenRect.y;
    }
}
