/*
 * Gamepad highlight base; both overrides only call through to PressBtn.
 */
using UnityEngine;

public class PressGamepad : PressBtn
{
    public override void Init()
    {
        base.Init();
    }

    protected override void OnHighlight()
    {
        base.OnHighlight();
    }
}
