/*
 * Tap help using the base fade; its fire button shows only when requested.
 */
using UnityEngine;

public class TapHelpGroup : HelpGroup
{
    public GameObject btn;

    public override void StartView(bool isViewFire)
    {
        base.StartView(isViewFire);
        btn.SetActive(isViewFire);
    }
}
