/*
 * Smart up button starting at the up anchor. It highlights on its own press, and on either smart
 * press it moves halfway between the anchor and the top.
 */
using UnityEngine;

public class PressSmartUp : SmartMoveBtn
{
    public override void Init()
    {
        _startPos = PressUp.StartPos;
        base.Init();
        Messenger.AddListener<float>(GameEvents.PressSmartUp, OnPressSmart);
        Messenger.AddListener<float>(GameEvents.PressSmartDown, OnPressSmartAnother);
    }

    protected override float getYFromAnchor(float anchor)
    {
        // Example: anchor 0.4 gives (0.6 × 0.5 + 0.4) = 0.7 of the height.
        float value = 1f - anchor;
        value *= 0.5f;
        value += anchor;
        value *= ScreensUI.ScreenRect.height;
        return value + ScreensUI.ScreenRect.y;
    }
}
