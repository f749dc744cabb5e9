/*
 * Down-button highlight placed at the lower-left anchor and pulsed on each PressDown event.
 */
using UnityEngine;
using Utils;

public class PressDown : PressBtn
{
    public static Vector2 StartPos = new Vector2(0.165f, 0.25f);

    public override void Init()
    {
        base.Init();
        SetPositionFromAnchor(StartPos);
        Messenger.AddListener(GameEvents.PressDown, OnHighlight);
    }
}
