/*
 * Blows on every CircularGravity child, starting at MaxForce and easing down to MinForce over
 * TimeBlow seconds. Init must run first to collect the children, and each Begin restarts the blow
 * from full force.
 */
using UnityEngine;
using System.Collections;
using CircularGravityForce;

public class WindStart : MonoBehaviour
{
    public float TimeBlow;
    public float MinForce = 2f;
    public float MaxForce = 8f;

    private CircularGravity[] _gravities;

    public void Init()
    {
        _gravities = GetComponentsInChildren<CircularGravity>();
    }

    public void Begin()
    {
        StopAllCoroutines();
        StartCoroutine(Blow());
    }

    private void SetForceAll(float force)
    {
        for (int i = 0; i < _gravities.Length; i++)
            _gravities[i].ForcePower = force;
    }
    

    private IEnumerator Blow()
    {
        SetForceAll(MaxForce);
        float delta = MaxForce - MinForce;

        // The time step comes from frame time, so the last step may stop short of TimeBlow. The
        // line after the loop sets MinForce exactly.
        for (float i = 0f; i <= TimeBlow; i += Time.deltaTime)
        {
            // The force goes from MaxForce towards MaxForce - delta, which is MinForce; with the
            // defaults 8 and 2, delta is 6.
            SetForceAll(MaxForce - delta * Utils.Easing.EaseIn(i / TimeBlow, Utils.EasingType.Sine));
            yield return null;
        }

        SetForceAll(MinForce);
    }
}
