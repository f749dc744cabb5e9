/*
 * Gamepad fire highlight that pulses on PressFire. When StartView is called, it stays visible for
 * two seconds, fades from its current alpha to zero over TimeOutHighlight, then deactivates.
 */
using System.Collections;
using UnityEngine;
using Utils;

public class PressPadFire : PressBtn
{
    private WaitForSeconds wait;

    public override void Init()
    {
        base.Init();
        wait = new WaitForSeconds(2f);
        Messenger.AddListener(GameEvents.PressFire, OnHighlight);
    }

    public void StartView()
    {
        gameObject.SetActive(true);
        if (gameObject.activeInHierarchy)
            StartCoroutine(Desapear());
    }

    private IEnumerator Desapear()
    {
        yield return wait;
        // The fade starts from whatever alpha a pulse left, so the highlight never jumps brighter.
        var beginAlpha = Alpha;
        for (var i = 0f; i <= TimeOutHighlight; i += Time.deltaTime)
        {
            Alpha = beginAlpha - beginAlpha * Easing.EaseOut((i) / TimeOutHighlight, EasingType.Sine);
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
