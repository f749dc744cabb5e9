/*
 * Base for on-screen control highlights: an Image whose alpha rests at a minimum and pulses to a
 * maximum when OnHighlight is called. Positions use anchors given as fractions of
 * ScreensUI.ScreenRect. Init must run first to cache the RectTransform and Image. Subclasses set
 * anchors, sizes and alpha limits after Init.
 */
using System.Collections;
using UnityEngine;
using Utils;

[RequireComponent(typeof(UnityEngine.UI.Image))]
public class PressBtn : MonoBehaviour, ILifeCycle
{
    protected float MaxAlphaHighlight = 1f;
    protected float MinAlphaHighlight = 0.2f;
    private float TimeInHighlight = 0.25f;
    protected float TimeOutHighlight = 0.25f;
    private float TimeWaitHighlight = 0.1f;

    protected RectTransform _rectTrans;
    protected UnityEngine.UI.Image _img;
    private Color _fadeColor;
    private IEnumerator _corotineHighlighting;

    protected void SetPositionFromAnchor(Vector2 anchor)
    {
        var pos = _rectTrans.localPosition;
        // Example: anchor x 0.165 on a rect 1000 wide starting at -500 gives -335.
        pos.x = anchor.x * ScreensUI.ScreenRect.width + ScreensUI.ScreenRect.x;
        pos.y = anchor.y * ScreensUI.ScreenRect.height + ScreensUI.ScreenRect.y;
        _rectTrans.localPosition = pos;
    }

    public virtual void Init()
    {
        _fadeColor = Color.white;
        _rectTrans = GetComponent<RectTransform>();
        _img = GetComponent<UnityEngine.UI.Image>();
    }

    public virtual void WhenShowScreen()
    {
        StopAllCoroutines();
        // Showing the screen cancels any pulse and resets the image to the resting alpha.
        Alpha = MinAlphaHighlight;
        _img.enabled = true;
    }

    public virtual void WhenCloseScreen()
    {
        StopAllCoroutines();
        _img.enabled = false;
    }

    protected virtual void OnHighlight()
    {
        if (!gameObject.activeInHierarchy)
            return;
        // Only the previous pulse is stopped, so a new press restarts it while other coroutines,
        // such as SmartMoveBtn moves, keep running.
        if (_corotineHighlighting != null)
            StopCoroutine(_corotineHighlighting);
        _corotineHighlighting = Highlighting();
        StartCoroutine(_corotineHighlighting);
    }

    protected float Alpha
    {
        get
        {
            return _img.color.a;
        }
        set
        {
            // The colour is white with only alpha changed, so any tint set on the image is
            // replaced.
            _fadeColor.a = value;
            _img.color = _fadeColor;
        }
    }

    private IEnumerator Highlighting()
    {
        // With the defaults of 0.2 and 1, the delta is 0.8: alpha rises over 0.25 seconds, holds
        // for 0.1 seconds, then falls over 0.25 seconds.
        float deltaAlpha = MaxAlphaHighlight - MinAlphaHighlight;

        for (var i = 0f; i <= TimeInHighlight; i += Time.deltaTime)
        {
            Alpha = MinAlphaHighlight + deltaAlpha * Easing.EaseIn((i) / TimeInHighlight, EasingType.Sine);
            yield return null;
        }

        Alpha = MaxAlphaHighlight;

        yield return new WaitForSeconds(TimeWaitHighlight);

        for (var i = 0f; i <= TimeOutHighlight; i += Time.deltaTime)
        {
            // Falls from the maximum back toward the minimum as EaseOut goes from 0 to 1.
            Alpha = MinAlphaHighlight + deltaAlpha - deltaAlpha * Easing.EaseOut((i) / TimeOutHighlight, EasingType.Sine);
            yield return null;
        }
    }
}
