/*
 * Base for a help group faded through a CanvasGroup. StartView fades it in over one second, holds
 * for two seconds, fades out over half a second, then closes it. Init adds the CanvasGroup, so it
 * must run before any show.
 */
using UnityEngine;
using System.Collections;
using Utils;

public class HelpGroup : LifeCycleContainer
{
    private const float TimeShow = 2f;
    private const float TimeIn = 1f;
    private const float TimeOut = 0.5f;

    protected CanvasGroup _canvasGroup; 
    private WaitForSeconds wait;

    public override void Init()
    {
        base.Init();
        _canvasGroup = gameObject.AddComponent<CanvasGroup>();
        _canvasGroup.interactable = false;
        // Not blocking raycasts lets touches reach the controls underneath the help.
        _canvasGroup.blocksRaycasts = false;
        wait = new WaitForSeconds(TimeShow);
    }

    public override void WhenShowScreen()
    {
        // Starts hidden, so nothing appears until StartView fades it in.
        _canvasGroup.alpha = 0f;
        base.WhenShowScreen();
    }

    public override void WhenCloseScreen()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
        base.WhenCloseScreen();
    }

    public virtual void StartView(bool isViewFire)
    {
        // Coroutines cannot run on an inactive object, so an inactive group stays hidden.
        if (!gameObject.activeInHierarchy)
            return;
        StopAllCoroutines();
        StartCoroutine(WaitAndClose());
    }

    private IEnumerator WaitAndClose()
    {
        _canvasGroup.alpha = 0f;

        for (var i = 0f; i <= TimeIn; i += Time.deltaTime)
        {
            _canvasGroup.alpha = Easing.EaseIn((i) / TimeIn, EasingType.Sine);
            yield return null;
        }
        
        _canvasGroup.alpha = 1f;

        yield return wait;

        for (var i = 0f; i <= TimeOut; i += Time.deltaTime)
        {
            _canvasGroup.alpha = 1f - Easing.EaseOut((i) / TimeOut, EasingType.Sine);
            yield return null;
        }

        // Closing stops coroutines and deactivates the object.
        WhenCloseScreen();
    }
}
