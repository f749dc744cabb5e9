/*
 * Pooled text label that returns itself to the pool 20 seconds after each activation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MarkerLabel : BasePoolUnit3D
{
    public Text Label;

    protected override void WhenOnEnable()
    {
        StartCoroutine(Disapering());
    }

    private IEnumerator Disapering()
    {
        yield return new WaitForSeconds(20.0f);
        ReturnToPool();
    }

    public override void ReturnToPool()
    {
        // Cancels a pending timer so it cannot fire after the label has returned.
        StopAllCoroutines();
        base.ReturnToPool();
    }
}
