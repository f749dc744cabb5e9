/*
 * Gamepad help that appears at full opacity without the base fade-and-close coroutine, with the
 * fire hint either animated or hidden.
 */
using UnityEngine;

public class GamepadHelpGroup : HelpGroup
{
    public AnimationPadFire btn;

    public override void StartView(bool isViewFire)
    {
        gameObject.SetActive(true);
        _canvasGroup.alpha = 1f;
        if (isViewFire)
            btn.StartView();
        else
            btn.gameObject.SetActive(false);
    }
}
