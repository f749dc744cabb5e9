/*
 * Control highlight that slides vertically. Each smart press event supplies an anchor,
 * getYFromAnchor turns it into a local Y, and Moving eases the button there over a quarter second.
 * Subclasses set _startPos before base Init, and the button returns to that position on each
 * screen show.
 */
using UnityEngine;
using System.Collections;
using Utils;

public class SmartMoveBtn : PressBtn
{
    private const float TimeMove = 0.25f;

    protected Vector2 _startPos;
    /// <summary>
    /// Kept so a new move cancels only the running move, not a highlight pulse.
    /// </summary>
    private IEnumerator _corotineMoving;

    public override void WhenShowScreen()
    {
        base.WhenShowScreen();
        SetPositionFromAnchor(_startPos);
    }

    protected void OnPressSmart(float anchor)
    {
        MoveToY(getYFromAnchor(anchor));
        OnHighlight();
    }

    protected void OnPressSmartAnother(float anchor)
    {
        MoveToY(getYFromAnchor(anchor));
    }

    protected void MoveToY(float y)
    {
        if (!gameObject.activeInHierarchy)
            return;
        if (_corotineMoving != null)
            StopCoroutine(_corotineMoving);
        _corotineMoving = Moving(y);
        StartCoroutine(_corotineMoving);
    }

    private IEnumerator Moving(float finishY)
    {
        // The move starts from the current Y, so an interrupted move continues from where it
        // stopped.
        var locPos = _rectTrans.localPosition;
        float startPosY = locPos.y;
        float deltaPosY = finishY - startPosY;

        for (var i = 0f; i <= TimeMove; i += Time.deltaTime)
        {
            locPos.y = startPosY + deltaPosY * Easing.EaseInOut(i / TimeMove, EasingType.Sine);
            _rectTrans.localPosition = locPos;
            yield return null;
        }

        // The exact target is set afterwards, because frame steps can end short of it.
        locPos.y = finishY;
        _rectTrans.localPosition = locPos;
    }

    protected virtual float getYFromAnchor(float anchor)
    {
        // By default, anchor 0 maps to the rect's bottom and anchor 1 to its top.
        return anchor * ScreensUI.ScreenRect.height + ScreensUI.ScreenRect.y;
    }
}
