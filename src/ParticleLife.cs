/*
 * Pooled particle effect that plays and then returns itself to the pool after its system's
 * duration.
 */
using System.Collections;
using UnityEngine;

public class ParticleLife : BasePoolUnit3D
{
    private ParticleSystem _particleSys;
    private WaitForSeconds wait;

    protected override void InitInPool()
    {
        base.InitInPool();
        _particleSys = gameObject.GetComponent<ParticleSystem>();
        wait = new WaitForSeconds(_particleSys.duration);
        // Plays once as soon as it is created in the pool.
        EmitParticles();
    }

    public override void ReturnToPool()
    {
        // Stops a pending Finishing so it cannot return the unit a second time.
        StopAllCoroutines();
        base.ReturnToPool();
    }

    public void EmitParticles()
    {
        _particleSys.Play();
        StartCoroutine(Finishing());
    }

    private IEnumerator Finishing()
    {
        yield return wait;
        ReturnToPool();
    }
}
