/*
 * Up-button highlight placed at the upper-left anchor and pulsed on each PressUp event.
 */
using UnityEngine;

public class PressUp : PressBtn
{
    public static Vector2 StartPos = new Vector2(0.165f, 0.75f);

    public override void Init()
    {
        base.Init();
        SetPositionFromAnchor(StartPos);
        Messenger.AddListener(GameEvents.PressUp, OnHighlight);
    }
}
