/*
 * Projectile that uses snow explosion particles and sound.
 */
using UnityEngine;

public class ProjectileSnow3D : Projectile3D
{
    protected override void MakeExplosion(Vector3 pos)
    {
        Spawner.Instance.MakeParticles(Spawner.ParticleType.FireBallSnowExplosion, pos);
        AudioManager.Instance.Sounds.ShootSnow.Play(false);
    }
}
