/*
 * Help icon image that blinks: it fades in while scaling from 0.8 to full size, holds, then fades
 * and shrinks back before deactivating. On each screen show it blinks after a delay, unless
 * control is Auto, in which case it stays hidden. Alpha is applied to the image's original colour
 * and scaled by its original alpha.
 */
using UnityEngine;
using System.Collections;

public class HelpIcon : MonoBehaviour, ILifeCycle
{
    public HeroInputDetector Inputor;
    /// <summary>
    /// Added to the easing input each frame and must be positive; 0.05 gives about twenty frames
    /// per fade.
    /// </summary>
    public float StepEasing;
    /// <summary>
    /// Hold time at full visibility; on screen show, a third of it is also waited before the
    /// fade-in.
    /// </summary>
    public float HelpWaitView;

    private UnityEngine.UI.Image _img;
    private RectTransform _rectTrans;
    private Vector3 _scale;
    private float _startAlpha;
    private Color _startColor;
    private float _easing;

    public virtual void Init()
    {
        _scale = Vector3.one;
        _rectTrans = GetComponent<RectTransform>();
        _img = GetComponent<UnityEngine.UI.Image>();

        // The original colour is cached so SetAlpha changes only the alpha.
        _startColor = _img.color;
        _startAlpha = _img.color.a;

        SetAlpha(0f);
        gameObject.SetActive(false);
    }

    public virtual void WhenShowScreen()
    {
        SetAlpha(0f);
        if (Inputor.Control == HeroInputDetector.ControlType.Auto)
            gameObject.SetActive(false);
        else
            Blink(HelpWaitView, true);
    }

    public virtual void WhenCloseScreen()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
    }


    protected void Blink(float waitTime, bool isStartWait = false)
    {
        SetAlpha(0f);
        gameObject.SetActive(true);
        StartCoroutine(AnimateBlink(waitTime, isStartWait));
    }

    private IEnumerator AnimateBlink (float waitTime, bool isStartWait) {
        if (isStartWait)
            yield return new WaitForSeconds(waitTime / 3f);

        yield return null;

        for (var i = 0f; i <= 1f; i += StepEasing)
        {
            _easing = Utils.Easing.EaseIn(i, Utils.EasingType.Sine);
            SetAlpha(_easing * _startAlpha);
            // As the easing goes from 0 to 1, the scale goes from 0.8 to 1.0.
            _scale.x = _scale.y = _scale.z = _easing * 0.2f + 0.8f;
            _rectTrans.localScale = _scale;
            yield return null;
        }

        yield return new WaitForSeconds(waitTime);

        for (var i = 0f; i <= 1f; i += StepEasing)
        {
            _easing = Utils.Easing.EaseOut(i, Utils.EasingType.Sine);
            // Shrinks from 1.0 back toward 0.8 while the alpha fades to zero.
            _scale.x = _scale.y = _scale.z = 1f - _easing * 0.2f;
            _rectTrans.localScale = _scale;
            SetAlpha(_startAlpha - _easing * _startAlpha);
            yield return null;
        }

        gameObject.SetActive(false);
    }

    private void SetAlpha(float value)
    {
        _startColor.a = value;
        _img.color = _startColor;
    }
}
