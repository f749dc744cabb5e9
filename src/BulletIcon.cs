/*
 * Animates one bullet icon. A pulse grows it by up to 35 percent and then shrinks it back. Blink
 * repeats that pulse, with short pauses, for as long as the blink flag stays set. The flag
 * survives deactivation, so OnEnable restarts blinking when the icon is shown again. Init must run
 * before any animation because it caches the RectTransform, the scale delta and the wait.
 */
using System;
using System.Collections;
using UnityEngine;
using Utils;
using Random = UnityEngine.Random;

public class BulletIcon : MonoBehaviour, ILifeCycle
{
    private const float TimeGrow = 0.15f;
    private const float TimeShrink = 0.25f;
    private const float TimeWaitBlink = 0.2f;
    /// <summary>
    /// Extra scale added at the peak of a pulse, so the icon reaches 1.35 times its size.
    /// </summary>
    private const float delta = 0.35f;

    private RectTransform rect;

    private bool isBlink;

    private Vector3 deltaScale;
    private WaitForSeconds wait;

    public void Init()
    {
        isBlink = false;
        deltaScale = new Vector3(delta, delta, delta);
        rect = gameObject.GetComponent<RectTransform>();
        wait = new WaitForSeconds(TimeWaitBlink);
    }

    private void OnEnable()
    {
        if(isBlink)
            Blink();
    }

    public void Blink()
    {
        isBlink = true;
        // The flag is set even while inactive, so OnEnable can start the blink later.
        if (!gameObject.activeInHierarchy)
            return;
        StopAllCoroutines();
        StartCoroutine(Blinking());
    }

    public void DisableBlink()
    {
        // Only clears the flag; a running Blinking loop finishes its current pulse and pause, then
        // exits.
        isBlink = false;
    }

    public void Appear()
    {
        if (!gameObject.activeInHierarchy)
            return;
        StopAllCoroutines();
        StartCoroutine(Appearing());   
    }

    private IEnumerator Blinking()
    {
        do
        {
            yield return StartCoroutine(Appearing());
            yield return wait;
        } while (isBlink);
    }

    private IEnumerator Appearing()
    {
        float t = 0;

        for (t = 0; t <= TimeGrow; t += Time.deltaTime)
        {
            // EaseOut rises from 0 toward 1, so the scale grows from 1 toward 1.35 over TimeGrow
            // seconds.
            rect.localScale = Easing.EaseOut((t) / TimeGrow, EasingType.Sine) * deltaScale + Vector3.one;
            yield return null;
        }

        for (t = 0; t <= TimeShrink; t += Time.deltaTime)
        {
            // The input runs from 1 down to 0, so the scale falls back toward 1 over TimeShrink
            // seconds.
            rect.localScale = Easing.EaseIn(1-(t) / TimeShrink, EasingType.Sine) * deltaScale + Vector3.one;
            yield return null;
        }

        // Frame steps can stop short of the loop end, so the scale is set exactly to one.
        rect.localScale = Vector3.one;
    }

    private void ResetScale()
    {
        rect.localScale = Vector3.one;
    }

    public void WhenShowScreen()
    {
        
    }

    public void WhenCloseScreen()
    {
        
    }
}
