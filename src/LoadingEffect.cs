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
    /// Turns in steps of 45 degrees rather than smoothly. At a TimeScale of 0.25, one step takes 4
    /// frames and a full turn takes 32.
    /// </summary>
    private void Update()
    {
        var raz = Time.frameCount * TimeScale;
        raz = (int)Math.Round(raz);
        raz = (float)(raz % 8);
        raz *= -45; // 360/8 == 45
        _rotation.z = raz;
        _rectTrans.localEulerAngles = _rotation;
    }

    public void WhenShowScreen()
    {
    }
    public void WhenCloseScreen()
    {
    }
}
