/*
 * Thin horizontal guide line spanning the move-button strip. It starts at the up/down button
 * anchor and slides to the Y given by each smart up or down press.
 */
using UnityEngine;
using Utils;

public class GuideHor : SmartMoveBtn
{

    public override void Init()
    {
        _startPos = new Vector2(0.165f, HeroInputDetector.UpAndDownButtonsAnchor);
        // base.Init caches _rectTrans, which the size and position code below needs.
        base.Init();

        var sizeDelta = _rectTrans.sizeDelta;
        sizeDelta.x = HeroInputDetector.MoveAndFireButtonsAnchor * ScreensUI.ScreenRect.width;
        // The fixed height of 3 units keeps the guide a thin line.
        sizeDelta.y = 3f;
        _rectTrans.sizeDelta = sizeDelta;

        SetPositionFromAnchor(_startPos);
        Messenger.AddListener<float>(GameEvents.PressSmartUp, OnSmartHor);
        Messenger.AddListener<float>(GameEvents.PressSmartDown, OnSmartHor);
    }

    private void OnSmartHor(float anchor)
    {
        MoveToY(getYFromAnchor(anchor));
    }
}
