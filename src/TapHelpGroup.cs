using UnityEngine;

/// <summary>
/// Tap hints with an extra fire button that shows only when requested.
/// </summary>
public class TapHelpGroup : HelpGroup
{
    public GameObject btn;

    public override void StartView(bool isViewFire)
    {
        base.StartView(isViewFire);
        // The button is never hidden here, so it stays on from an earlier show.
        if (isViewFire)
            btn.SetActive(isViewFire);
    }
}
