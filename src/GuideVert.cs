/*
 * Thin vertical guide line of full screen height, placed at the move/fire boundary anchor and
 * centred vertically.
 */
using UnityEngine;

public class GuideVert : SmartMoveBtn
{
 
    public override void Init()
    {
        _startPos = new Vector2(HeroInputDetector.MoveAndFireButtonsAnchor, 0.5f);
        base.Init();
        SetPositionFromAnchor(_startPos);

        var sizeDelta = _rectTrans.sizeDelta;
        sizeDelta.x = 3;
        sizeDelta.y = ScreensUI.ScreenRect.height;
        _rectTrans.sizeDelta = sizeDelta;
    }
}
