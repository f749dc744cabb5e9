/*
 * Spins the attached RectTransform every frame by Velocity degrees per second around each axis. It
 * uses unscaled time, so the rotation continues even when the time scale is zero.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class RotateRectTransform : MonoBehaviour
{
    #region Fields (2) 

    private RectTransform _transform;
    public Vector3 Velocity;

    #endregion Fields 

    #region Methods (2) 


    // Private Methods (2) 

    void Awake()
    {
        _transform = GetComponent<RectTransform>();
    }

    void Update()
    {
        _transform.Rotate(Velocity * Time.unscaledDeltaTime);
    }

    #endregion Methods 
}
