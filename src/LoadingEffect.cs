/*
 * Spinner that rotates its RectTransform in 45-degree steps, advancing with the frame count at the
 * TimeScale rate.
 */
using System;
using UnityEngine;

public class LoadingEffect : MonoBehaviour, ILifeCycle
{
    private RectTransform _rectTrans;
    private Vector3 _rotation;

    [Range(0f, 2f)]
    public float TimeScale = 0.25f;

    public void Init()
    {
        _rectTrans = GetComponent<RectTransform>();
        _rotation = new Vector3();
        
    }

    /// <summary>
    /// Init must run first, since _rectTrans is set there.
    /// </summary>
    private void Update()
    {
        var angle = Time.frameCount * TimeScale;
        // With TimeScale 0.25 at frame 10 the value is 2.5, which Math.Round takes to the even 2,
        // so the angle becomes -90.
        angle = (int)Math.Round(angle);
        angle = angle % 8;
        angle *= -45; // 360/8 == 45
        _rotation.z = angle;
        _rectTrans.localEulerAngles = _rotation;
    }

    public void WhenShowScreen()
    {
    }
    public void WhenCloseScreen()
    {
    }
}
